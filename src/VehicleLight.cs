/*
 * Shows a light as on or off by swapping its mesh's material between two assigned materials.
 */
using UnityEngine;

public class VehicleLight : MonoBehaviour {

	public Material matOn;
	public Material matOff;

	public void On () {
		GetComponent<MeshRenderer>().material = matOn;
	}

	public void Off () {
		GetComponent<MeshRenderer>().material = matOff;
	}
}
