using UnityEngine;

/// <summary>
/// One item slot (drop target) of the backpack, inventory or blacksmith. The logic that gathered it
/// is its logicParent.
/// </summary>
public class BackpackDragAndDropContainer : MonoBehaviour {

	public enum CONTAINER_TYPE {
		BACKPACK,
		INVENTORY,
		BLACKSMITH,
		BLACKSMITH_UPGRADE
	}

	public CONTAINER_TYPE containerType;
	public MonoBehaviour logicParent;

	/// <summary>
	/// Writes this slot's container back to the save data.
	/// </summary>
	public void SaveContainer () {
		if (logicParent is BackpackLogic) {
			((BackpackLogic)logicParent).SaveBackpack (false);
		} else if (logicParent is BlacksmithLogic) {
			((BlacksmithLogic)logicParent).SaveBlacksmith ();
		} else if (logicParent is BlacksmithUpgradeLogic) {
			((BlacksmithUpgradeLogic)logicParent).SaveBlacksmithUpgrade ();
		}
	}
}
