/*
 * Shows a spinner once Go is called; it turns 3 degrees about z each frame and hides itself at 350
 * degrees, which from 0 takes 117 frames (117 × 3 = 351).
 */
using UnityEngine;

public class SaveCircle : MonoBehaviour {
	bool go;

	public void Go(){
		go = true;
		gameObject.SetActive(true);
	}

	void LateUpdate(){
		if(go==true){
			transform.localEulerAngles = new Vector3(0,0,transform.localEulerAngles.z+3f);
			if(transform.localEulerAngles.z>=350f){
				transform.localEulerAngles = new Vector3(0,0,0);
				gameObject.SetActive(false);
				go=true;
			}
		}
	}
}
