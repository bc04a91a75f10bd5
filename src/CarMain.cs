using UnityEngine;

/// <summary>
/// Controller of the driving scene, on the object "Main": hands the touch and pad input to the truck,
/// brings the saved truck back and saves it, runs pause, lights, signals, horn and cruise control, and
/// sets out the trailer yard or the hitched trailer and delivery point of the active job.
/// </summary>
public class CarMain : MonoBehaviour {
	public static float forwardValue;
	public static float reverseValue;
	public static float steerValue;
	/// <summary>
	/// 1 drive, -1 reverse.
	/// </summary>
	public static int gear = 1;
	public static bool mogaConnected;
	public static bool mogaPro;

	public CarControl car;
	public Popup popup;
	public UISprite orangeLightFuel;
	public GameObject RescuePanel;
	public GameObject MainPanel;
	public GameObject pauseMenu;
	public StatsPause statsPause;
	public SaveCircle saveCircle;
	public GameObject mogaHelp;
	public GameObject[] steeringButtons;
	public GameObject steeringWheel;
	public UILabel speedLabel;
	public AudioSource horn;
	public CameraControl MainCamera;
	public Transform[] yardSpots;
	public string[] yardTrailers;
	/// <summary>
	/// Named "Unload" + city + "_" + dock; only the one of the active job shows.
	/// </summary>
	public GameObject[] unloadPoints;

	public bool cruise;
	public bool pause;
	public bool tutActive;
	int cruiseSpeed;
	int drivingMode;
	int speedUnit;

	void Awake(){
		forwardValue = 0;
		reverseValue = 0;
		steerValue = 0;
		gear = 1;

		// The saved truck comes back before CarControl.Start reads it. A saved rotation is never all
		// zero, so an all-zero one means no position was saved.
		Quaternion rot = Level.GetTruckRot();
		if(rot.x != 0 || rot.y != 0 || rot.z != 0 || rot.w != 0){
			car.transform.position = Level.GetTruckCoords();
			car.transform.rotation = rot;
		}
		car.fuel = Level.GetTruckFuel();
		car.restFuel = car.fuel * CarControl.INIT_FUEL / 100;
		car.damageLevel = (int)Level.GetTruckDamage();
		car.fatigueSeconds = Level.GetTruckFatigue();
	}

	void Start(){
		drivingMode = Level.GetDrivingMode();
		speedUnit = Level.GetSpeed();
		for(int i = 0; i < steeringButtons.Length; i++){
			steeringButtons[i].SetActive(drivingMode == 1);
		}
		steeringWheel.SetActive(drivingMode == 2);

		tutActive = mogaConnected;
		mogaHelp.SetActive(tutActive);

		if(Level.GetTrailerID() == "none"){
			SpawnYard();
		}else{
			HitchSavedTrailer();
		}
	}

	void SpawnYard(){
		int first = Random.Range(0, yardTrailers.Length);
		for(int i = 0; i < yardSpots.Length; i++){
			GameObject t = (GameObject)Instantiate(Resources.Load("Trailers/" + yardTrailers[(first + i) % yardTrailers.Length]), yardSpots[i].position, yardSpots[i].rotation);
			t.GetComponentInChildren<Trailer>().Initiate(Level.GetMap(), MainCamera.transform);
		}
	}

	/// <summary>
	/// The trailer of the saved job comes back hitched, and its delivery point shows.
	/// </summary>
	void HitchSavedTrailer(){
		GameObject t = (GameObject)Instantiate(Resources.Load("Trailers/" + Level.GetTrailerID()), car.transform.position, car.transform.rotation);
		Trailer trailer = t.GetComponentInChildren<Trailer>();
		trailer.Initiate2();
		car.gameObject.SendMessage("OnTriggerEnter", trailer.collider);
	}

	void Update(){
		if(speedUnit == 0){
			speedLabel.text = car.speed + " km/h";
		}else{
			speedLabel.text = (int)(car.speed * 0.6214f) + " mph";
		}
	}

	/// <summary>
	/// Hands the input to the car each frame. The returned flag is true once the throttle has released
	/// the parking brake; it holds the truck again when it stands with no throttle.
	/// </summary>
	public static bool SendInput(CarControl car, bool brakeRelease){
		CarMain main = car.carMain;
		float forward = forwardValue;
		if(main.cruise && forward == 0){
			forward = car.speed < main.cruiseSpeed ? 1 : 0;
		}
		car.motorInput = forward;
		car.brakeInput = reverseValue;
		car.gearInput = gear;
		if(main.drivingMode == 0 && !mogaConnected){
			car.steerInput = Input.acceleration.x * Level.GetSensitivity();
		}else{
			car.steerInput = steerValue;
		}

		if(forward > 0){
			brakeRelease = true;
		}else if(car.speed == 0){
			brakeRelease = false;
		}
		car.handbrakeInput = brakeRelease ? 0 : 1;
		return brakeRelease;
	}

	/// <summary>
	/// The cc button (off false) switches cruise on at the current speed or off again; the accelerator
	/// and the brake (off true) end it.
	/// </summary>
	public void ChangeCruise(bool off){
		cruise = !off && !cruise;
		cruiseSpeed = car.speed;
	}

	public void ReverseLights(bool on){
		car.ReverseLights(on);
	}

	public void Pause(bool on){
		pause = on;
		Time.timeScale = on ? 0 : 1;
		pauseMenu.SetActive(on);
		MainPanel.SetActive(!on);
		if(on){
			statsPause.Refresh();
		}
	}

	/// <summary>
	/// A second press of the side that blinks stops it.
	/// </summary>
	public void TurnSignals(int dir){
		if((dir == -1 && car.leftBlinkers) || (dir == 1 && car.rightBlinkers)){
			dir = 0;
		}
		car.TurnSignals(dir);
	}

	public int HeadlightSwitch(){
		car.Headlights((car.headlight_phase + 1) % 3);
		return car.headlight_phase;
	}

	public void Horn(bool on){
		if(on){
			horn.Play();
		}else{
			horn.Stop();
		}
	}

	public void CloseMoga(){
		tutActive = false;
		mogaHelp.SetActive(false);
	}

	public void SaveGame(){
		Vector3 p = car.transform.position;
		Quaternion r = car.transform.rotation;
		Level.SetTruckCoords(p.x, p.y, p.z);
		Level.SetTruckRot(r.x, r.y, r.z, r.w);
		Level.SetTruckFuel(car.fuel);
		Level.SetTruckDamage(car.damageLevel);
		Level.SetTruckFatigue(car.fatigueSeconds);
		Level.SetDistance(car.distance / 1000);
		saveCircle.Go();
	}

	public void PlaceDeliveryPoints(){
		string point = "Unload" + Level.GetDestCity() + "_" + Level.GetDestDock();
		for(int i = 0; i < unloadPoints.Length; i++){
			if(unloadPoints[i] != null){
				unloadPoints[i].SetActive(unloadPoints[i].name == point);
			}
		}
	}

	public void DetachTrailer(){
		car.DetachTrailer();
	}
}
