/*
 * Turns touch events on one UI control into driving input. Inspector flags choose the branch
 * OnPress takes, and in the else-if chain the first true flag wins. Results go to static values on
 * CarMain and to calls on the carMain instance. Update then eases steering and slides the gear
 * knob, using goLeft, goRight, returnToNull and direction set by the handlers. The static *Pressed
 * flags are shared by all instances and read through CheckSomethingPressed.
 */
using UnityEngine;


public class InputController : MonoBehaviour {

	public bool accelerate;
	public bool brake;
	public bool left;
	public bool right;
	public bool cam;
	public bool pause;
	public bool gear;
	public bool steering;
	public bool signalLeft;
	public bool signalRight;
	public bool lights_switch;
	public bool gps_zoom;
	public bool horn;
	public bool cc;

	public CarMain carMain;
	public GpsFollowCamera gpsFollow;
	public Transform gearKnob;

	/// <summary>
	/// Knob target: 1 moves it up, -1 down, 0 means idle; Update clears it when the knob arrives.
	/// </summary>
	int direction;
	int gearBox = 1;
	bool goLeft;
	bool goRight;

	public static bool gasPressed=false;

	public Camera Cam;
	public Transform swImage;

	bool returnToNull;

	public Transform switcher;

	/// <summary>
	/// Touch IDs claimed by a press; 1000 and 1001 mean unclaimed, and only the claiming finger's
	/// release resets them. tId is used by both the left and the steering branches.
	/// </summary>
	int tId = 1000;
	int tId2 = 1001;

	public static bool brakePressed;
	public static bool leftPressed;
	public static bool rightPressed;
	public static bool sWheelPressed;
	public static bool gearPressed;
	public static bool hornPressed;

	void OnPress(bool isDown){

		if(accelerate){
			if(isDown){
				CarMain.forwardValue = 1;
				// Gas with cruise active calls ChangeCruise(true); the brake branch calls it
				// unconditionally.
				if(carMain.cruise){
					carMain.ChangeCruise(true);
				}
				gasPressed = true;
			}else{
				CarMain.forwardValue = 0;
				gasPressed = false;
			}
		}else if(brake){
			if(isDown){
				CarMain.reverseValue = 1;
				carMain.ChangeCruise(true);
				brakePressed = true;
			}else{
				CarMain.reverseValue = 0;
				brakePressed = false;
			}
		}else if(left){
			if(tId == 1000) {
				tId = UICamera.currentTouchID;
			}


			if(isDown && tId == UICamera.currentTouchID){
				goLeft =  true;
				leftPressed = true;
			}
			else if(!isDown && tId== UICamera.currentTouchID)
			{
				tId=1000;
				goLeft = false;
				CarMain.steerValue = 0;
				leftPressed = false;
			}
		}else if(right){

			if(tId2 == 1001){
				tId2 = UICamera.currentTouchID;
			}


			if(isDown && tId2 == UICamera.currentTouchID){
				goRight =  true;
				rightPressed = true;
			}
			else if(!isDown && tId2== UICamera.currentTouchID)
			{
				tId2=1001;
				goRight = false;
				CarMain.steerValue = 0;
				rightPressed = false;
			}
		}else if(gear){

			if(isDown){
			
				gearPressed = true;

				// Each press flips the gear, e.g. 1 becomes -1, which turns the reverse lights on
				// and starts the knob animation in Update.
				if(gearBox == 1){
					gearBox = -1;
				}else{
					gearBox = 1;
				}

				direction = gearBox;

				CarMain.gear = gearBox;

				if(gearBox == -1){
					carMain.ReverseLights(true);
				}else{
					carMain.ReverseLights(false);
				}
			}else{
				gearPressed = false;
			}

		}else if(pause){

			if(isDown) {
				// Time.deltaTime reads 0 while timeScale is 0, so the lerps in Update freeze as
				// well.
				Time.timeScale = 0;
				carMain.Pause(true);
			}

		}else if(cam){

			if(isDown) {
				carMain.MainCamera.Next();
			}

		}else if(steering){

			if(isDown){
				returnToNull = false;
				
				// Only the touch that pressed the wheel may steer it in OnDrag; only its release
				// resets the claim.
				if(tId == 1000) {
					tId = UICamera.currentTouchID;
				}
				

				// The wheel's screen x is the pivot, and only touches between 0 and twice the
				// pivot steer. Example: pivot 200 and touch 300 give calc 100 and of 200, so
				// steerValue is (100/200*40)/100 = 0.2 and the image angle is -45. A touch at 50
				// gives calc 150, steerValue -0.3 and angle 67.5.
				float max = Cam.WorldToScreenPoint(transform.position).x;
				float of = max*2;
				
				if(UICamera.lastTouchPosition.x > max && UICamera.lastTouchPosition.x < of){
					
					float calc = UICamera.lastTouchPosition.x - max;
					
					max = 0;
					of = of/2;
					
					CarMain.steerValue = (calc/of * 40)/100;
					
					
					swImage.eulerAngles = new Vector3(0,0,calc/of*-90);
					
					
				}else if(UICamera.lastTouchPosition.x > 0 && UICamera.lastTouchPosition.x < max){
					
					float calc = max - UICamera.lastTouchPosition.x;

					of = of/2;
					
					CarMain.steerValue = -(calc/of * 40)/100;
					
					
					swImage.eulerAngles = new Vector3(0,0,calc/of*90);
				}
			}else if(tId == UICamera.currentTouchID){

				tId = 1000;

				returnToNull = true;

				swImage.eulerAngles = new Vector3(0,0,0);
			}
		}else if(signalLeft){

			if(isDown){
				carMain.TurnSignals(-1);
			}

		}else if(signalRight){
			if(isDown){
				carMain.TurnSignals(1);
			}
		}else if(lights_switch){
			if(isDown){
				// A result of 0, 1 or 2 sets the switch graphic to 35, 0 or -35 degrees; any other
				// value leaves it unchanged.
				int i = carMain.HeadlightSwitch();
				if(i==0){
					switcher.localEulerAngles = new Vector3(0,0,35);
				}
				if(i==1){
					switcher.localEulerAngles = new Vector3(0,0,0);
				}
				if(i==2){
					switcher.localEulerAngles = new Vector3(0,0,-35);
				}
			}
		}else if(gps_zoom){
			if(isDown){
				gpsFollow.NextZoom();
			}
		}else if(horn){
			if(isDown){
				carMain.Horn(true);
				hornPressed = true;
			}else{
				carMain.Horn(false);
				hornPressed = false;
			}
		}else if(cc){
			if(isDown){
				carMain.ChangeCruise(false);
			}
		}
	}



	/// <summary>
	/// Only the touch that claimed the wheel steers here. It uses OnPress's mapping at scale 60, so
	/// the touch at 300 in that example gives 0.3 rather than 0.2.
	/// </summary>
	void OnDrag(){
		if(steering && UICamera.currentTouchID == tId){
			
			float max = Cam.WorldToScreenPoint(transform.position).x;
			float of = max*2;
			
			if(UICamera.lastTouchPosition.x > max && UICamera.lastTouchPosition.x < of){
				
				float calc = UICamera.lastTouchPosition.x - max;
				
				max = 0;
				of = of/2;
				
				CarMain.steerValue = (calc/of * 60)/100;
				
				
				swImage.eulerAngles = new Vector3(0,0,calc/of*-90);

			}else if(UICamera.lastTouchPosition.x > 0 && UICamera.lastTouchPosition.x < max){
				
				float calc = max - UICamera.lastTouchPosition.x;
				
				of = of/2;
				
				CarMain.steerValue = -(calc/of * 60)/100;
				
				
				swImage.eulerAngles = new Vector3(0,0,calc/of*90);
			}
			
		}
	}

	// Update is called once per frame
	void Update () {

		// Each frame closes deltaTime*0.3 of the remaining gap toward full lock, so steering
		// builds slowly while the button is held.
		if(goLeft){
			CarMain.steerValue = Mathf.Lerp(CarMain.steerValue,-1,Time.deltaTime*0.3f);
			if(CarMain.steerValue == -1){
				goLeft = false;
			}
		}
		if(goRight){
			CarMain.steerValue = Mathf.Lerp(CarMain.steerValue,1,Time.deltaTime*0.3f);
			if(CarMain.steerValue == 1){
				goRight = false;
			}
		}

		// Recentring after release uses factor 1.5, five times the rate used to steer in.
		if(returnToNull){
			CarMain.steerValue = Mathf.Lerp(CarMain.steerValue,0,Time.deltaTime*1.5f);
			if(CarMain.steerValue == 0){
				returnToNull = false;
			}
			
		}



		// Moves the knob's world y toward 0.37 for forward or 0.12 for reverse, stopping once it
		// is within the thresholds below.
		if(direction!= 0){
				if(direction == 1){
						gearKnob.position = new Vector3(gearKnob.position.x,Mathf.Lerp(gearKnob.position.y,0.37f,Time.deltaTime*2),gearKnob.position.z);
						if(gearKnob.position.y > 0.365){
								direction = 0;
						}
				}else if(direction == -1){
						gearKnob.position = new Vector3(gearKnob.position.x,Mathf.Lerp(gearKnob.position.y,0.12f,Time.deltaTime*2),gearKnob.position.z);
						if(gearKnob.position.y < 0.121){
								direction = 0;
						}
				}
		}


	}

	/// <summary>
	/// Returns true if any static press flag shared by all controls is set.
	/// </summary>
	public static bool CheckSomethingPressed(){
		if(gasPressed){
			return true;
		}
		if(brakePressed){
			return true;
		}
		if(leftPressed){
			return true;
		}
		if(rightPressed){
			return true;
		}
		if(sWheelPressed){
			return true;
		}
		if(gearPressed){
			return true;
		}
		if(hornPressed){
			return true;
		}

		return false;
	}
}
