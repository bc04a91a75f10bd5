/*
 * At menu start, finds the Moga manager and registers the controller. If one is connected, A
 * becomes both UI submit keys, and CarMain's static flags record the connection and Pro type.
 */
using UnityEngine;

public class InputMogaMenu : MonoBehaviour {
	GameObject mogaManagerObject;
	Moga_ControllerManager mogaControllerManager;

	/// <summary>
	/// Static, so the detection result can be read without this instance.
	/// </summary>
	public static bool mogaFound = false;

	private KeyCode aButtonKeyCode;

	public UICamera uiCam;
	
	void Start () {
		mogaManagerObject = GameObject.Find("MogaControllerManager");

		if(mogaManagerObject != null){
			mogaControllerManager = mogaManagerObject.GetComponent<Moga_ControllerManager>();

			if(mogaControllerManager != null){
				Moga_Input.RegisterMogaController();

				mogaFound = mogaControllerManager.isControllerConnected();

				if(mogaFound){
					uiCam.submitKey0 = mogaControllerManager.p1ButtonA;
					uiCam.submitKey1 = mogaControllerManager.p1ButtonA;

					CarMain.mogaConnected = true;
					if(mogaControllerManager.isControllerMogaPro())
					{
						// Only ever set to true here and never cleared.
						CarMain.mogaPro = true;
					}
				}
			}
		}
	}
}
