/*
 * Shows or hides the preview truck's bullbar and lights from the saved flags, and holds the
 * materials that TruckPause tints.
 */
using UnityEngine;

public class ShowroomTruck : MonoBehaviour {
	public Material[] materials;
	public GameObject bullbar;
	public GameObject lights;

	public void Reset(){
		if(Level.GetTruckBullbar()==1){
			bullbar.SetActive(true);
		}else{
			bullbar.SetActive(false);
		}

		if(Level.GetTruckLights()==1){
			lights.SetActive(true);
		}else{
			lights.SetActive(false);
		}
	}
}
