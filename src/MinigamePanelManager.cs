/*
 * Keeps a list of panel objects and activates a given panel only if it is one of the listed
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinigamePanelManager : MonoBehaviour {

	public List<GameObject> panels;

	void Awake () 
	{
		// Panels assigned in the inspector are kept.
		if(panels == null) panels = new List<GameObject>();
	}

	public void ShowPanel (GameObject panel)
	{
		for(int i = 0; i < panels.Count; i++)
		{
			// Only activation happens here; every other listed panel keeps its current active
			// state.
			if(panel == panels[i]) panels[i].SetActive(true);
		}
	}
}
