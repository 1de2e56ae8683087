/// <summary>
/// A separate type with the same members and values 0 to 4 as CharacterState.
/// </summary>
public enum PickupCharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4
}
