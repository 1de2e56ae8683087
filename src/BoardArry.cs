/*
 * Fills the BOARD grid with one BData per cell. When GameLogic has level info, cells are copied
 * from it. Otherwise a test level is loaded from a CSV whose cells use colon-separated fields.
 */
using UnityEngine;
using System.Collections.Generic;
public class BoardArry : MonoBehaviourSingleton<BoardArry> 
{
	public BData[,] BOARD;
	public string[,] BoardString;	

	private void Awake() 
	{	
	}
	
	public void LoadLevel()
	{
		if(MonoBehaviourSingleton<GameLogic>.Instance.levelInfo != null)
		{
			LevelInfo levelInfo = MonoBehaviourSingleton<GameLogic>.Instance.levelInfo;

			
			BOARD = new BData[levelInfo.width, levelInfo.height];
			
			for (int x = 0; x < levelInfo.width; x++) 
			{
				for (int y = 0; y < levelInfo.height; y++) 
				{
					BOARD[x, y] = levelInfo.GetCell(x, y);
				}
			}
		}
		else // load a test level
		{	
			BoardString = CellLevelEditorHelper.loadCSV("level_test_1", ",");
			// GetUpperBound returns the last index, so adding 1 gives each dimension's length.
			BOARD = new BData[BoardString.GetUpperBound(0) + 1, BoardString.GetUpperBound(1) + 1];

			for (int x = 0; x <= BoardString.GetUpperBound(0); x++) 
			{
				for (int y = 0; y <= BoardString.GetUpperBound(1); y++) 
				{
					// Field order is type:id:enviroId:rotation:customEnviro:secret:effects. "3:7"
					// gives type 3, id 7, enviroId -1, rotation 0, false, secret 0 and no effects.
					// A field that is present but fails to parse becomes 0 through TryParse, not
					// -1.
					string[] data = BoardString[x, y].Trim().Split(':');
					
					int typeData = -1;
					int.TryParse(data[0], out typeData);

					int idData = -1;
					if (data.Length > 1) 
					{
						int.TryParse(data[1], out idData);
					}

					int enviroId = -1;
					if (data.Length > 2) 
					{
						int.TryParse(data[2], out enviroId);
					}

					int rotationData = 0;
					if (data.Length > 3) 
					{
						int.TryParse(data[3], out rotationData);
					}

					bool useCustomEnviroData = false;
					if (data.Length > 4) 
					{
						bool.TryParse(data[4], out useCustomEnviroData);
					}

					int itemSecret = 0;
					if (data.Length > 5) 
					{
						int.TryParse(data[5], out itemSecret);
					}

					List<CellEffectType> effects = new List<CellEffectType>();
					if(data.Length > 6)
					{
						// Effects are '#'-separated ints. Empty pieces from doubled or trailing
						// '#' are skipped, and None values are dropped.
						string[] effectStrings = data[6].Split('#');

						for(int i = 0; i < effectStrings.Length; ++i)
						{
							if(string.IsNullOrEmpty(effectStrings[i]))continue;

							CellEffectType cellEffectType = (CellEffectType)int.Parse(effectStrings[i]);
							if(cellEffectType != CellEffectType.None)
							{
								effects.Add(cellEffectType);
							}
						}
					}

					BOARD[x, y] = new BData(typeData, idData, enviroId, rotationData, useCustomEnviroData, effects, (CellGameItem.SECRETTYPE)itemSecret);


				}
			}
		}
	}


}

/// <summary>
/// Describes one cell. The constructor replaces a null effects list with an empty one, so effects
/// is non-null after construction.
/// </summary>
[System.Serializable]
public class BData
{
	public int Type;
	public int Id;
	public int EnviroId;
	public float Rotation;
	public bool UseCustomEnviro;
    public CellGameItem.SECRETTYPE Secret;

	public List<CellEffectType> effects = new List<CellEffectType>();
	
	public BData ( int type, int id, int enviroId, float rotation, bool useCustomEnviro, List<CellEffectType> effects, CellGameItem.SECRETTYPE secret)
	{
		Type = type;
		Id = id;
		EnviroId = enviroId;
		Rotation = rotation;
		UseCustomEnviro = useCustomEnviro;
		Secret = secret;

		if(effects == null)
		{
			this.effects = new List<CellEffectType>();
		}
		else
		{
			this.effects = effects;
		}
	}

	/// <summary>
	/// Adds type and id to the default type name for logging.
	/// </summary>
	public override string ToString ()
	{
		return base.ToString () + " | T:" + Type + " id:" + Id;
	}
}
