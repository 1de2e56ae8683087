using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
	[Fact]
	public void AStarGoesRoundAWallOnABoardBuiltWithAddCell()
	{
		Make<PlayerLogic>();
		GameLogic gameLogic = Make<GameLogic>();
		gameLogic.BoardArr = new Cell[5, 5];
		for (int y = 0; y < 4; y++)
			gameLogic.AddCell(2, y, Cell.TYPE.T_WALL, -1);
		gameLogic.AddCell(0, 0, Cell.TYPE.T_PLAYER, -1);

		AStar aStar = Make<AStar>();
		aStar.Init(gameLogic);
		aStar.ClearData();
		List<ANode> path = aStar.CalcPath(0, 0, 4, 0);

		Assert.Equal((4, 0), (path[0].LocX, path[0].LocY));
		Assert.Contains(path, n => n.LocX == 2 && n.LocY == 4);
		Assert.DoesNotContain(path, n => n.LocX == 2 && n.LocY < 4);
	}

	[Fact]
	public void BlacksmithGathersItsSlotsInAwakeAndLoadsTheSavedItemInStart()
	{
		Make<PersistenceData>().SaveData.PlyPack.Blacksmith[0] = 100010001;
		GameObject itemPrefab = Host.CreatePrefab("ItemPrefab");
		itemPrefab.AddComponent<UI2DSprite>();
		itemPrefab.AddComponent<GameItem>();

		BlacksmithLogic logic = null;
		BackpackDragAndDropContainer[] slots = new BackpackDragAndDropContainer[3];
		Host.Build(() => {
			GameObject root = new GameObject("Blacksmith");
			for (int i = 0; i < slots.Length; i++)
				slots[i] = NGUITools.AddChild(root, new GameObject("Slot" + i)).AddComponent<BackpackDragAndDropContainer>();
			logic = root.AddComponent<BlacksmithLogic>();
			logic.ItemPrefab = itemPrefab;
		});
		Assert.All(slots, slot => Assert.Same(logic, slot.logicParent));
		Host.Step();

		Assert.Equal(100010001, slots[0].GetComponentInChildren<GameItem>(true).item.Id);
		Assert.Equal(1, logic.GetEmptySlotId());
	}
}
