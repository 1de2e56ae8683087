/// <summary>
/// Boss states, from None and Idle through attack, skill and all-done steps.
/// </summary>
public enum BossState
{
    None,
    Idle,
    Attacking,
    AttackDone,
    UsingSkill,
    UsingSkillDone,
    AllLogicDone
}
