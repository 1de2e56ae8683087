// Stands in for NGUI's UILabel: a widget that shows a text.
/// <summary>
/// A widget showing text (drawn by nothing here; the text is kept for the game and tests to read).
/// </summary>
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
