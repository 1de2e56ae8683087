/*
 * Serializable transform entry with a label and target zoom, default 1.85.
 */
using System;
using UnityEngine;

[Serializable]
public class TownElemPosZoom
{
	public Transform transf;
	public string name = "townElem";
	public float destZoom = 1.85f;
}
