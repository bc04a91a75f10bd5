/*
 * Hooks a Moga gamepad into car driving. Start finds the scene object named
 * "MogaControllerManager" and registers the controller. If one is connected, it hides the
 * on-screen touch controls and copies player-one key codes into fields; Pro controllers get the
 * D-pad and L3 as well. Each frame, Update turns those keys and axes into static CarMain values,
 * CarMain method calls and camera look axes. If there is no manager or controller, mogaFound stays
 * false and Update does nothing.
 */
using UnityEngine;

public class InputMogaGameplay : MonoBehaviour {
	GameObject mogaManagerObject;
	Moga_ControllerManager mogaControllerManager;

	private bool mogaFound;
	/// <summary>
	/// Chooses which mapping Update runs; it only matters when mogaFound is true.
	/// </summary>
	private bool mogaPro;

	private KeyCode btnA;
	private KeyCode btnB;
	private KeyCode btnX;
	private KeyCode btnY;
	private KeyCode btnLeft;
	private KeyCode btnRight;
	private KeyCode btnUp;
	private KeyCode btnDown;
	private KeyCode btnL1;
	private KeyCode btnL2;
	private KeyCode btnL3;
	private KeyCode btnR1;
	private KeyCode btnR2;
	private KeyCode btnStart;
	private KeyCode btnSelect;

	public CarMain carMain;
	public CamMouseOrbit camMouseOrbit;
	public CamInterior camInt;

	public GameObject gas;
	public GameObject brake;
	public GameObject cam;
	public GameObject pause;
	public GameObject gear;
	public GameObject lights;
	public GameObject sLeft;
	public GameObject sRight;

	/// <summary>
	/// Current gear, mirrored into CarMain.gear: 1 is forward and -1 is reverse. It starts at 1, so
	/// the first Y press in the older mapping selects reverse.
	/// </summary>
	int gearBox = 1;

	void Start () {
		mogaManagerObject = GameObject.Find("MogaControllerManager");
		
		if(mogaManagerObject != null){
			mogaControllerManager = mogaManagerObject.GetComponent<Moga_ControllerManager>();

			if(mogaControllerManager != null){
				Moga_Input.RegisterMogaController();

				// With no controller connected, no keys are copied and the touch controls stay
				// visible.
				mogaFound = mogaControllerManager.isControllerConnected();

				if(mogaFound){
					HideControls();

					if(mogaControllerManager.isControllerMogaPro()){
						mogaPro = true;

						btnA = mogaControllerManager.p1ButtonA;
						btnB = mogaControllerManager.p1ButtonB;
						btnX = mogaControllerManager.p1ButtonX;
						btnY = mogaControllerManager.p1ButtonY;
						
						btnLeft = mogaControllerManager.p1ButtonDPadLeft;
						btnRight = mogaControllerManager.p1ButtonDPadRight;
						btnUp = mogaControllerManager.p1ButtonDPadUp;
						btnDown = mogaControllerManager.p1ButtonDPadDown;
						
						btnL1 = mogaControllerManager.p1ButtonL1;
						btnR1 = mogaControllerManager.p1ButtonR1;
						
						btnStart = mogaControllerManager.p1ButtonStart;
						btnSelect = mogaControllerManager.p1ButtonSelect;
						btnL3 = mogaControllerManager.p1ButtonL3;
					
					} else {
						mogaPro = false;

						btnA = mogaControllerManager.p1ButtonA;
						btnB = mogaControllerManager.p1ButtonB;
						btnX = mogaControllerManager.p1ButtonX;
						btnY = mogaControllerManager.p1ButtonY;

						btnL1 = mogaControllerManager.p1ButtonL1;
						btnR1 = mogaControllerManager.p1ButtonR1;
						
						btnStart = mogaControllerManager.p1ButtonStart;
						btnSelect = mogaControllerManager.p1ButtonSelect;
					}
				}

				// Written whether or not a controller was found, but only when the manager
				// component exists.
				CarMain.mogaConnected = mogaFound;
			}
		}
	}

	/// <summary>
	/// Every referenced touch-control object must be assigned, or SetActive throws.
	/// </summary>
	void HideControls(){
		gas.SetActive(false);
		brake.SetActive(false);
		cam.SetActive(false);
		gear.SetActive(false);
		pause.SetActive(false);
		lights.SetActive(false);
		sLeft.SetActive(false);
		sRight.SetActive(false);
	}

	void Update () {
		if(mogaFound){
			// In the Pro mapping, the D-pad sets the gear directly rather than toggling it, and
			// the analog triggers drive throttle and brake.
			if(mogaPro){
				//MOGA PRO INPUT
				if(Moga_Input.GetKeyDown(btnUp)){
					gearBox = 1;
					CarMain.gear = gearBox;
					carMain.ReverseLights(false);
				}

				if(Moga_Input.GetKeyDown(btnDown)){
					gearBox = -1;
					CarMain.gear = gearBox;
					carMain.ReverseLights(true);
				}

				if(Moga_Input.GetKeyDown(btnLeft)){
					carMain.TurnSignals(-1);
				}

				if(Moga_Input.GetKeyDown(btnRight)){
					carMain.TurnSignals(1);
				}

				// Trigger axes are read every frame, so releasing a trigger returns the value to
				// whatever the axis reports.
				CarMain.reverseValue = Moga_Input.GetAxis("L2");
				CarMain.forwardValue = Moga_Input.GetAxis("R2");
				CarMain.steerValue = Moga_Input.GetAxis("Horizontal");

				// A single A press both dismisses an active tutorial and toggles the headlights.
				if(Moga_Input.GetKeyDown(btnA)){
					if(carMain.tutActive){
						carMain.CloseMoga();
					}

					carMain.HeadlightSwitch();
				}

				if(Moga_Input.GetKeyDown(btnStart)){
					if(carMain.pause){
						carMain.Pause(false);
					} else {
						carMain.Pause(true);
					}
				}

				if(Moga_Input.GetKeyDown(btnSelect)){
					carMain.MainCamera.Next();
				}

				// The horn sounds while L3 is held. Because of the else-if, a press and a release
				// in the same frame leave it on.
				if(Moga_Input.GetKeyDown(btnL3)){
					carMain.Horn(true);
				} else if(Moga_Input.GetKeyUp(btnL3)){
					carMain.Horn(false);
				}

				camMouseOrbit.moga_hAxis = Moga_Input.GetAxis("LookHorizontal");
				camMouseOrbit.moga_vAxis = Moga_Input.GetAxis("LookVertical");

				// The interior camera takes only the horizontal look axis.
				camInt.moga_hAxis = Moga_Input.GetAxis("LookHorizontal");

			} else {
				//MOGA OLD INPUT
				if(Moga_Input.GetKeyDown(btnY)){
					// Y flips between forward and reverse: 1 becomes -1, and any other value
					// becomes 1.
					if(gearBox == 1){
						gearBox = -1;
						CarMain.gear = gearBox;
						carMain.ReverseLights(true);
					} else {
						gearBox = 1;
						CarMain.gear = gearBox;
						carMain.ReverseLights(false);
					}
				}

				if(Moga_Input.GetKeyDown(btnA)){
					if(carMain.tutActive){
						carMain.CloseMoga();
					}

					carMain.HeadlightSwitch();
				}

				if(Moga_Input.GetKeyDown(btnX)){
					carMain.TurnSignals(-1);
				}

				if(Moga_Input.GetKeyDown(btnB)){
					carMain.TurnSignals(1);
				}

				// Shoulder buttons give digital throttle. They write only on press (1) and release
				// (0), so the value holds between frames.
				if(Moga_Input.GetKeyDown(btnL1)){
					CarMain.reverseValue = 1.0f;
				} else if(Moga_Input.GetKeyUp(btnL1)){
					CarMain.reverseValue = 0.0f;
				}

				if(Moga_Input.GetKeyDown(btnR1)){
					CarMain.forwardValue = 1.0f;
				} else if(Moga_Input.GetKeyUp(btnR1)){
					CarMain.forwardValue = 0.0f;
				}

				CarMain.steerValue = Moga_Input.GetAxis("Horizontal");

				if(Moga_Input.GetKeyDown(btnStart)){
					if(carMain.pause){
						carMain.Pause(false);
					} else {
						carMain.Pause(true);
					}
				}

				if(Moga_Input.GetKeyDown(btnSelect)){
					carMain.MainCamera.Next();
				}

				camMouseOrbit.moga_hAxis = Moga_Input.GetAxis("LookHorizontal");
				camMouseOrbit.moga_vAxis = Moga_Input.GetAxis("LookVertical");

				camInt.moga_hAxis = Moga_Input.GetAxis("LookHorizontal");
			}
		}
	}
}
