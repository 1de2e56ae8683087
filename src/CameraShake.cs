using UnityEngine;

/// <summary>
/// Shakes its transform (the camera's parent) around its rest position; a higher level shakes harder.
/// Each StartShake restarts the fading shake.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float amountPerLevel = 0.05f;
    public float shakeTime = 0.3f;

    private float timer;
    private float amount;
    private Vector3 restPos;
    private bool shaking;

    public void StartShake(int level)
    {
        if (!shaking)
            restPos = transform.localPosition;

        shaking = true;
        amount = level * amountPerLevel;
        timer = shakeTime;
    }

    void Update()
    {
        if (!shaking)
            return;

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            shaking = false;
            transform.localPosition = restPos;
            return;
        }

        float a = amount * timer / shakeTime;
        transform.localPosition = restPos + new Vector3(Random.Range(-a, a), Random.Range(-a, a), 0f);
    }
}
