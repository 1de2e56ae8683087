/// <summary>
/// One element of a bonus damage: its damage type and the amount it adds.
/// </summary>
[System.Serializable]
public class DamageTypeInfo
{
    public DamageType type;
    public int value;
}
