/// <summary>
/// Elemental damage kinds valued 1 to 4, with None as 0.
/// </summary>
public enum DamageType
{
    None = 0,
    Ice = 1,
    Poison = 2,
    Lighting = 3,
    Fire = 4
}
