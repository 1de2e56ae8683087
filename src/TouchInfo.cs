/*
 * Pairs a touch's Vector2 position with its finger id in a value type.
 */
using UnityEngine;


public struct TouchInfo
{
    public Vector2 Position;
    public int FingerID;
}
