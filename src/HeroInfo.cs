/// <summary>
/// Tavern data of one hero: its id and diamond price.
/// </summary>
[System.Serializable]
public class HeroInfo {

	public int heroId;
	public int price;
}
