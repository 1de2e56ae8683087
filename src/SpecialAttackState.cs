/// <summary>
/// Special attack states in declaration order, from None at 0 to FinishedAll at 4.
/// </summary>
public enum SpecialAttackState
{
    None,

    Idle,
    Working,
    FinishedStep,
    FinishedAll
}
