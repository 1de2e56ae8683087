// Stands in for NGUI's UIToggle: an on/off checkbox, exclusive within its group.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switching a toggle on switches off the other enabled toggles of the same non-zero group.
/// </summary>
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public int group;
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (value && group != 0)
			{
				foreach (UIToggle other in list.ToArray())
				{
					if (other != this && other != null && other.group == group) other.mValue = false;
				}
			}
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }
}
