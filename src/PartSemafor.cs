/*
 * Switches between a red and a green state by toggling both lamp pairs, setting isOn, and
 * retagging the collider: semaforOn when red, semaforOff when green.
 */
using UnityEngine;

public class PartSemafor : MonoBehaviour {

	public GameObject green1;
	public GameObject green2;

	public GameObject red1;
	public GameObject red2;

	public bool isOn;

	public void SetRed(){
		isOn = false;
		green1.SetActive(false);
		green2.SetActive(false);
		red1.SetActive(true);
		red2.SetActive(true);
		collider.tag = "semaforOn";
	}

	public void SetGreen(){
		isOn = true;
		green1.SetActive(true);
		green2.SetActive(true);
		red1.SetActive(false);
		red2.SetActive(false);
		collider.tag = "semaforOff";
	}
}
