/*
 * Raises a barrier arm when a truck or traffic vehicle enters the trigger and lowers it when it
 * leaves. The trigger callbacks only set flags; LateUpdate then eases the arm's local X angle
 * toward 80 or 0 degrees each frame.
 */
using UnityEngine;

public class Bariera : MonoBehaviour {
	
	bool open, close, done_opening, done_closing, wait_trailer;
	public Transform brat;
	
	void OnTriggerEnter(Collider col){
		if (col.tag == "Truck" || col.tag == "Traffic") {
			if(!open)
			{
				open = true;
				close = false;
				done_opening = false;
			}
		}
		if (col.tag == "Trailer"){
			wait_trailer = true;
		}
	}
	
	void OnTriggerExit(Collider col){
				if (col.tag == "Truck" || col.tag == "Traffic") {
			// While a trailer is still inside, the arm stays up.
			if(!close && !wait_trailer)
			{
				open = false;
				close = true;
				done_closing = false;
			}
		}
		
		// The trailer leaves after its truck, so its exit starts the close that the truck left.
		if (col.tag == "Trailer"){
			wait_trailer = false;
			open = false;
			close = true;
			done_closing = false;
		}
	}

	
	void LateUpdate () {
		if(open && !done_opening) {
			brat.localEulerAngles = new Vector3(Mathf.Lerp(brat.localEulerAngles.x,80,Time.deltaTime*2),brat.localEulerAngles.y, brat.localEulerAngles.z);
			// Lerp only approaches 80, so the motion stops once the arm passes 75.
			if(brat.localEulerAngles.x > 75)
			{
				done_opening = true;
				open = false;
			}
		}
		
		
		if(close && !done_closing) {
			Debug.Log(brat.localEulerAngles.x);
			brat.localEulerAngles = new Vector3(Mathf.Lerp(brat.localEulerAngles.x,0,Time.deltaTime*2),brat.localEulerAngles.y, brat.localEulerAngles.z);
			// Closing likewise stops below 5 rather than at exactly 0.
			if(brat.localEulerAngles.x < 5)
			{
				done_closing = true;
				close = false;
			}
		}
	}
}
