using UnityEngine;

/// <summary>
/// Brightness, saturation, contrast and tint over the camera image. The shown values blend between normal
/// (1, 1, 1, white) and the properties last set, and the blend plays over time.
/// </summary>
public class BSC_ImageEffect : MonoBehaviour
{
    public float brightness = 1f;
    public float saturation = 1f;
    public float contrast = 1f;
    public Color color = Color.white;

    private float setBrightness = 1f, setSaturation = 1f, setContrast = 1f;
    private Color setColor = Color.white;

    // 0 shows normal, 1 shows the set properties.
    private float blend;
    private float target;
    private float speed;

    /// <summary>
    /// The properties show at once.
    /// </summary>
    public void SetProperties(float brightnessAmount, float saturationAmount, float contrastAmount, Color tint)
    {
        setBrightness = brightnessAmount;
        setSaturation = saturationAmount;
        setContrast = contrastAmount;
        setColor = tint;
        blend = target = 1f;
        apply();
    }

    /// <summary>
    /// Blends from normal to the set properties in time seconds.
    /// </summary>
    public void PlayBackToColor(float time)
    {
        blend = 0f;
        target = 1f;
        speed = 1f / time;
        apply();
    }

    /// <summary>
    /// Blends from what shows now back to normal in time seconds.
    /// </summary>
    public void PlayBackToNormal(float time)
    {
        target = 0f;
        speed = 1f / time;
    }

    void Update()
    {
        if (blend == target)
            return;

        blend = Mathf.Clamp01(blend + (target > blend ? 1f : -1f) * Time.deltaTime * speed);
        apply();
    }

    void apply()
    {
        brightness = Mathf.Lerp(1f, setBrightness, blend);
        saturation = Mathf.Lerp(1f, setSaturation, blend);
        contrast = Mathf.Lerp(1f, setContrast, blend);
        color = new Color(Mathf.Lerp(1f, setColor.r, blend), Mathf.Lerp(1f, setColor.g, blend), Mathf.Lerp(1f, setColor.b, blend), Mathf.Lerp(1f, setColor.a, blend));
    }
}
