/*
 * Component that sits on a cell: Init records the cell and its type, parents itself there at zero
 * offset and activates; subclasses override the empty hooks.
 */
using UnityEngine;

public class CellEffect : MonoBehaviour {
	public CellEffectType effectType;
	
	public Cell addedOnCell;
	
	public Cell.TYPE addedOnType;
	
	// indicate the effect start checking whether to effect current cell next turn
	[System.NonSerialized]
	public bool startCheckNextTurn = false;
	
	public System.Action onRemove;
	
	public virtual void Init (Cell addOn)
	{
		addedOnType = addOn.Type;
		addedOnCell = addOn;
		transform.parent = addOn.transform;
		transform.localPosition = Vector3.zero;
		
		this.gameObject.SetActive(true);
	}
	
	protected bool dontDestroyOnRemove = false;
	public virtual void Remove ()
	{
		if(onRemove != null) {
			onRemove();
		}
		
		// Subclasses set this flag to keep the object alive after onRemove has run.
		if(!dontDestroyOnRemove) {
			Destroy(this.gameObject);
		}
	}
	
	public virtual void PlaAddEffect ()
	{
		
	}
	
	public virtual void PlayRemoveEffect ()
	{
		
	}
	
	public virtual void Use ()
	{
		
	}
	
	public virtual void OnEndTurn ()
	{
		
	}
	
}
