using UnityEngine;

/// <summary>
/// Rain over the storm board. Thunder flashes the screen and shakes the camera; generatorTurns counts the turns
/// since the generators last blew.
/// </summary>
public class RainManager : MonoBehaviour
{
    public SpriteRenderer thunderFlash;
    public float flashTime = 0.4f;
    public int generatorTurns;

    private float flash;

    public void PlayThunder()
    {
        flash = 1f;
        thunderFlash.gameObject.SetActive(true);
        setFlashAlpha(1f);
        Camera.main.GetComponent<CamareLogic>().Shake(3);
    }

    public void ResetGeneratorTurns()
    {
        generatorTurns = 0;
    }

    void Update()
    {
        if (flash <= 0)
            return;

        flash -= Time.deltaTime / flashTime;
        setFlashAlpha(Mathf.Clamp01(flash));
        if (flash <= 0)
            thunderFlash.gameObject.SetActive(false);
    }

    void setFlashAlpha(float a)
    {
        Color col = thunderFlash.color;
        col.a = a;
        thunderFlash.color = col;
    }
}
