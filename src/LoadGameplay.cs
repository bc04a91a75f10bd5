/*
 * Frees unused assets and memory, then loads Gameplay when Level.loadGame is 1, otherwise MainMenu
 * with showads set.
 */
using UnityEngine;

public class LoadGameplay : MonoBehaviour {

	// Use this for initialization
	void Start()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		if(Level.loadGame == 1)
			Application.LoadLevel("Gameplay");
		else
		{
			Application.LoadLevel("MainMenu");
			Level.showads = 1;
		}
	}
}
