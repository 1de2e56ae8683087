/// <summary>
/// The board's touch input. Turning the component off (enabled = false) is how the game shuts player input
/// while scripted sequences, fades and summaries run.
/// </summary>
public class InputController : MonoBehaviourSingleton<InputController>
{
}
