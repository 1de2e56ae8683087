/*
 * Editor-creatable asset holding a list of dialog entries.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class CharacterDialogs :
ScriptableObject
{
		public List<DialogInfo> dialogs = new List<DialogInfo> (); 
}
