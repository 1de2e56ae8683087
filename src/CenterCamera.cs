using UnityEngine;
using System;

/// <summary>
/// Eases the main camera to the player's follow point and runs scripted camera moves that call back when
/// they end. A scripted move stops the following until the next follow point is set. It moves the camera's
/// local position, so the parent's CameraShake still shows.
/// </summary>
public class CenterCamera : MonoBehaviourSingleton<CenterCamera>
{
    public float fallowSpeed = 5f;

    private Vector3 fallowPoint;
    private bool fallow;
    private bool moving;

    private bool customMove;
    private bool byTime;
    private Vector3 moveFrom;
    private Vector3 moveTo;
    private float moveSpeed;
    private float moveTime;
    private float timer;
    private Action onMoveEnd;

    public bool IsMoving()
    {
        return moving;
    }

    public Vector3 GetFallowPoint()
    {
        return fallowPoint;
    }

    /// <summary>
    /// The camera follows this point, at its own depth, until it arrives there.
    /// </summary>
    public void SetFallowPoint(Vector3 pos)
    {
        fallowPoint = pos;
        fallowPoint.z = transform.localPosition.z;
        fallow = true;
    }

    /// <summary>
    /// Eases to pos, faster with a higher speed, and calls onEnd on arrival. A move to where the camera
    /// already is ends on the next frame.
    /// </summary>
    public void CustomMove(Vector3 pos, float speed, Action onEnd)
    {
        startMove(pos, onEnd);
        byTime = false;
        moveSpeed = speed;
    }

    /// <summary>
    /// Moves to pos in exactly time seconds and calls onEnd, so a move to the camera's own position holds it still.
    /// </summary>
    public void CustomMoveByTime(Vector3 pos, float time, Action onEnd)
    {
        startMove(pos, onEnd);
        byTime = true;
        moveTime = time;
    }

    void startMove(Vector3 pos, Action onEnd)
    {
        customMove = true;
        fallow = false;
        moving = true;
        moveFrom = transform.localPosition;
        moveTo = pos;
        moveTo.z = moveFrom.z;
        timer = 0;
        onMoveEnd = onEnd;
    }

    void LateUpdate()
    {
        if (customMove)
        {
            bool arrived;
            if (byTime)
            {
                timer += Time.deltaTime / moveTime;
                transform.localPosition = Vector3.Lerp(moveFrom, moveTo, Mathf.Clamp01(timer));
                arrived = timer >= 1f;
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, moveTo, Mathf.Clamp01(Time.deltaTime * moveSpeed * 3f));
                arrived = (transform.localPosition - moveTo).sqrMagnitude < 0.0025f;
            }

            if (arrived)
            {
                transform.localPosition = moveTo;
                customMove = false;
                moving = false;
                // The callback may start the next move at once.
                Action onEnd = onMoveEnd;
                onMoveEnd = null;
                if (onEnd != null) onEnd();
            }
            return;
        }

        if (!fallow)
            return;

        moving = (transform.localPosition - fallowPoint).sqrMagnitude > 0.0025f;
        if (moving)
            transform.localPosition = Vector3.Lerp(transform.localPosition, fallowPoint, Mathf.Clamp01(Time.deltaTime * fallowSpeed));
        else
        {
            // Arrived: scripted camera work may move the camera freely until the next follow point.
            transform.localPosition = fallowPoint;
            fallow = false;
        }
    }
}
