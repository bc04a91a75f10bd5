// The game's scenes and placeholder prefabs, built in code as the engine would load them. There is no
// art: each object holds only what the scripts look up and wire.
using System;
using UnityEngine;

/// <summary>
/// Builds each scene and prefab from code when the game asks for it by name, wiring every script
/// field its code reads.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each name is registered as the prefab "Trailers/" + name and is also the yard list. CarMain
	/// takes three names in a row from a random start, wrapping at the end.
	/// </summary>
	public static readonly string[] TrailerNames = {
		"trailer0a", "trailer0b", "trailer0c", "trailer1a", "trailer2a", "trailer2b", "trailer2c", "trailer3a",
		"trailer3b", "trailer4a", "trailer4b", "trailer4c", "trailer5a", "trailer6a", "trailer7a", "trailer7b",
		"trailer8a", "trailer9", "trailer10", "trailer11", "trailer12", "trailer13" };
	/// <summary>
	/// City numbers of the delivery points. Each city gets docks 0 and 1, so the 14 numbers give 28
	/// points.
	/// </summary>
	public static readonly int[] Cities = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 23, 26, 28 };
	/// <summary>
	/// Each name is used both as a control object's name and as a public bool field of
	/// InputController, which is set on that object. A name with no such field fails in Gameplay.
	/// </summary>
	public static readonly string[] Controls = {
		"accelerate", "brake", "left", "right", "cam", "pause", "gear", "steering", "signalLeft", "signalRight",
		"lights_switch", "gps_zoom", "horn", "cc" };
	/// <summary>
	/// Shared by every light. Lights start with lightOff on their renderer, and matOn and matOff
	/// name the two to swap between.
	/// </summary>
	static readonly Material lightOn = new Material("light on"), lightOff = new Material("light off");

	public static void Register()
	{
		// The two loader scenes hold only one script each; MainMenu and Gameplay are built in
		// full.
		Host.AddScene("LoadGameplay", () => Obj("LoadGameplay").AddComponent<LoadGameplay>());
		Host.AddScene("LoadMap", () => Obj("LoadMap").AddComponent<LoadMap>());
		Host.AddScene("MainMenu", MainMenu);
		Host.AddScene("Gameplay", Gameplay);
		// Paths truck0 to truck14 all build the same showroom truck.
		for (int t = 0; t < 15; t++) { Resources.Register("Vehicles/showroom/truck" + t, ShowroomTruckPrefab); }
		foreach (string name in TrailerNames) { Resources.Register("Trailers/" + name, TrailerPrefab); }
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent. An
	/// inactive object is skipped by GameObject.Find, so such objects are reached only through the
	/// fields that hold them.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent.transform; }
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent) { return Obj(name, parent).AddComponent<UILabel>(); }

	static UISprite Sprite(string name, GameObject parent) { return Obj(name, parent).AddComponent<UISprite>(); }

	static VehicleLight Light(string name, GameObject parent, float x = 0, float y = 1, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>().material = lightOff;
		VehicleLight light = go.AddComponent<VehicleLight>();
		light.matOn = lightOn;
		light.matOff = lightOff;
		return light;
	}

	/// <summary>
	/// Adds a collider of the given size to an existing object and returns it.
	/// </summary>
	static Collider Box(GameObject go, float x, float y, float z)
	{
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		return c;
	}

	static UIButton Button(string name, GameObject parent, Action onClick)
	{
		UIButton b = Obj(name, parent).AddComponent<UIButton>();
		b.onClick = onClick;
		return b;
	}

	static void MainMenu()
	{
		Obj("MogaControllerManager").AddComponent<Moga_ControllerManager>();
		GameObject uiCam = Obj("UI Camera");
		uiCam.AddComponent<Camera>();
		Options options = Obj("Options").AddComponent<Options>();
		options.steering = Label("SteeringLabel", options.gameObject);
		options.metrics = Label("MetricsLabel", options.gameObject);
		GameObject slider = Obj("Slider");
		slider.AddComponent<SliderSensitivity>().slider = slider.AddComponent<UISlider>();
		Obj("PrivacyPolicy").AddComponent<PrivacyPolicy>();
		// The menu input reads the UICamera on the same "UI Camera" object that has the Camera.
		Obj("InputMogaMenu").AddComponent<InputMogaMenu>().uiCam = uiCam.AddComponent<UICamera>();
		Button("NewGame", null, () => { Level.NewGame(); Application.LoadLevel("LoadMap"); });
		// Continue sets Level.loadGame to 1 before loading LoadGameplay, while NewGame resets the
		// level and goes through LoadMap.
		Button("Continue", null, () => { Level.loadGame = 1; Application.LoadLevel("LoadGameplay"); });
	}

	static void Gameplay()
	{
		Obj("MogaControllerManager").AddComponent<Moga_ControllerManager>();
		InputMogaGameplay moga = Obj("InputMogaGameplay").AddComponent<InputMogaGameplay>();
		CarControl car = Truck();
		GameObject truck = car.gameObject;

		GameObject mainGo = Obj("Main");
		CarMain main = mainGo.AddComponent<CarMain>();
		Popup popup = mainGo.AddComponent<Popup>();
		main.car = car;
		// The car and CarMain point at each other, because CarMain.SendInput reaches CarMain
		// through car.carMain.
		car.carMain = main;
		main.popup = popup;
		popup.label = Label("popup", mainGo);
		// Starts hidden; Program reports the popup only while this label is active.
		popup.label.gameObject.SetActive(false);
		main.horn = Obj("horn_sound", truck).AddComponent<AudioSource>();
		GameObject panel = Obj("MainPanel", mainGo);
		main.MainPanel = panel;
		main.RescuePanel = Obj("RescuePanel", mainGo, active: false);
		// The rescue refills the truck, starts its engine and swaps the rescue panel back for the
		// main panel.
		Button("Rescue", main.RescuePanel, () => { car.Refill(); car.TurnEngine(true); main.RescuePanel.SetActive(false); panel.SetActive(true); });
		main.mogaHelp = Obj("MogaHelp", mainGo, active: false);
		main.saveCircle = Obj("SaveCircle", mainGo, active: false).AddComponent<SaveCircle>();
		main.orangeLightFuel = Sprite("fuel_light", panel);
		main.orangeLightFuel.color = new Color(0.1f, 0.1f, 0.1f);
		main.speedLabel = Label("speed", panel);
		car.damageSprite = Sprite("damage", panel);
		car.fatigueSprite = Sprite("fatigue", panel);
		car.speedIndicator = Obj("speed_needle", panel).transform;
		Obj("fuel_indicator", panel);
		PauseMenu(main);

		// A name with a space; Program's Words keeps it as one word.
		GameObject camGo = Obj("Main Camera");
		camGo.AddComponent<Camera>();
		CameraControl cam = camGo.AddComponent<CameraControl>();
		cam.orbit = camGo.AddComponent<CamMouseOrbit>();
		cam.interior = camGo.AddComponent<CamInterior>();
		// The chase and orbit views both follow the truck.
		cam.target = cam.orbit.target = truck.transform;
		cam.interior.seat = Obj("Seat", truck, -0.6f, 2.5f, 2.5f).transform;
		main.MainCamera = cam;
		GpsFollowCamera gps = Obj("GPS Camera").AddComponent<GpsFollowCamera>();
		gps.gameObject.AddComponent<Camera>();
		gps.target = truck.transform;
		GameObject uiCam = Obj("UI Camera");
		uiCam.AddComponent<UICamera>();
		Camera uiCamera = uiCam.AddComponent<Camera>();

		// The touch controls, each named after its InputController flag. The steering wheel's centre
		// is at screen x 220.
		Transform knob = Obj("gear_knob", panel, 0.9f, 0.37f, 0).transform;
		Transform wheelImage = Obj("wheel_image", panel).transform;
		Transform switcher = Obj("light_switcher", panel).transform;
		foreach (string name in Controls)
		{
			// Only the steering control sits at x -0.75; all controls sit at y -0.5 under the
			// active panel.
			InputController c = Obj(name, panel, name == "steering" ? -0.75f : 0, -0.5f).AddComponent<InputController>();
			typeof(InputController).GetField(name).SetValue(c, true);
			c.carMain = main;
			c.gpsFollow = gps;
			c.gearKnob = knob;
			c.Cam = uiCamera;
			c.swImage = wheelImage;
			c.switcher = switcher;
		}
		// The controls are found by name, which works because they and MainPanel are active at
		// this point.
		main.steeringButtons = new[] { GameObject.Find("left"), GameObject.Find("right") };
		main.steeringWheel = GameObject.Find("steering");
		moga.carMain = main;
		moga.camMouseOrbit = cam.orbit;
		moga.camInt = cam.interior;
		moga.gas = GameObject.Find("accelerate");
		moga.brake = GameObject.Find("brake");
		moga.cam = GameObject.Find("cam");
		moga.pause = GameObject.Find("pause");
		moga.gear = GameObject.Find("gear");
		moga.lights = GameObject.Find("lights_switch");
		moga.sLeft = GameObject.Find("signalLeft");
		moga.sRight = GameObject.Find("signalRight");

		// The trailer yard, and two delivery points per city (docks 0 and 1), shown only for the active job.
		main.yardTrailers = TrailerNames;
		main.yardSpots = new Transform[3];
		// Three spots at x 20, with z at 0, 15 and 30.
		for (int i = 0; i < 3; i++) { main.yardSpots[i] = Obj("YardSpot" + i, null, 20, 0, 15 * i).transform; }
		main.unloadPoints = new GameObject[2 * Cities.Length];
		// i / 2 picks the city and i % 2 the dock. For example, i = 5 gives Cities[2] = 3 and dock
		// 1, so the point is "Unload3_1" at (300, 0, 550). All start inactive, and
		// CarMain.PlaceDeliveryPoints shows the one whose name matches the job.
		for (int i = 0; i < 2 * Cities.Length; i++)
		{
			GameObject point = Obj("Unload" + Cities[i / 2] + "_" + i % 2, null, 100 * Cities[i / 2], 0, 500 + 50 * (i % 2), false);
			point.tag = "Unload";
			Box(point, 20, 10, 30);
			main.unloadPoints[i] = point;
		}

		// A barrier at z 60 with its arm as a child, and the lights at z 80.
		Bariera barrier = Obj("Barrier", null, 0, 0, 60).AddComponent<Bariera>();
		Box(barrier.gameObject, 10, 5, 4);
		barrier.brat = Obj("arm", barrier.gameObject, 0, 1, 0).transform;
		PartSemafor semafor = Obj("Semafor", null, 10, 0, 80).AddComponent<PartSemafor>();
		Box(semafor.gameObject, 4, 5, 4);
		semafor.green1 = Obj("green1", semafor.gameObject);
		semafor.green2 = Obj("green2", semafor.gameObject);
		semafor.red1 = Obj("red1", semafor.gameObject);
		semafor.red2 = Obj("red2", semafor.gameObject);
		// A traffic vehicle tagged "Traffic" with a small collider.
		GameObject traffic = Obj("Traffic", null, -20, 0, 100);
		traffic.tag = "Traffic";
		Box(traffic, 2, 2, 5);
		// One trailer built straight into the scene, not through Resources, and renamed so that it
		// does not share the prefab's name "trailer".
		TrailerPrefab().name = "TrafficTrailer";
	}

	static CarControl Truck()
	{
		GameObject truck = Obj("Truck");
		truck.tag = "Truck";
		// Tagged "Truck" with a mass of 7000 and a 2.5 × 3.5 × 7 collider.
		truck.AddComponent<Rigidbody>().mass = 7000;
		Box(truck, 2.5f, 3.5f, 7);
		CarControl car = truck.AddComponent<CarControl>();
		car.readUserInput = true;
		// Both friction curves keep their default values.
		car.ForwardWheelFriction = new CarFrictionCurve();
		car.SidewaysWheelFriction = new CarFrictionCurve();
		// Front wheels at z 2 and rear wheels at z -2.5, each at x ±1 and height 0.5.
		car.WheelFL = Wheel("WheelFL", truck, -1, 2);
		car.WheelFR = Wheel("WheelFR", truck, 1, 2);
		car.WheelRL = Wheel("WheelRL", truck, -1, -2.5f);
		car.WheelRR = Wheel("WheelRR", truck, 1, -2.5f);
		car.CenterOfMass = Obj("CenterOfMass", truck, 0, 1, 0).transform;
		car.oneShotSound = truck.AddComponent<AudioSource>();
		car.brakeAir = new AudioClip("brake air");
		car.turnOnEngine = new AudioClip("engine on");
		car.turnOffEngine = new AudioClip("engine off");
		car.gas_flow = new AudioClip("gas flow");
		car.crashSound = new AudioClip("crash");
		SoundController sounds = truck.AddComponent<SoundController>();
		sounds.engineSounds = new[] { Obj("engine_sound", truck).AddComponent<AudioSource>() };
		truck.AddComponent<CarDamage>();
		// Rear lights at z -3.5 and head and front signal lights at z 3.5, with signals further
		// out at x ±1.2.
		car.stop1 = Light("stop1", truck, -1, 1, -3.5f);
		car.stop2 = Light("stop2", truck, 1, 1, -3.5f);
		car.reverse1 = Light("reverse1", truck, -0.8f, 1, -3.5f);
		car.reverse2 = Light("reverse2", truck, 0.8f, 1, -3.5f);
		car.headlight1 = Light("headlight1", truck, -1, 1, 3.5f);
		car.headlight2 = Light("headlight2", truck, 1, 1, 3.5f);
		car.interiorLights = Light("interior_light", truck, 0, 2.5f, 2);
		car.signalsLeft = new[] { Light("signalL1", truck, -1.2f, 1, 3.5f), Light("signalL2", truck, -1.2f, 1, -3.5f) };
		car.signalsRight = new[] { Light("signalR1", truck, 1.2f, 1, 3.5f), Light("signalR2", truck, 1.2f, 1, -3.5f) };
		car.projection_light = Obj("projection_light", truck, 0, 1, 4);
		car.smoke1 = Obj("smoke1", truck, -0.5f, 3, 1).AddComponent<ParticleSystem>();
		car.smoke2 = Obj("smoke2", truck, 0.5f, 3, 1).AddComponent<ParticleSystem>();
		car.tBullbar = Obj("bullbar", truck, 0, 0.8f, 3.6f);
		car.tLights = Obj("tuning_lights", truck, 0, 3, 2.5f);
		// Made a child of tLights, so it is shown and hidden with the tuning lights.
		car.tuningLights = Light("tuning_light", car.tLights);
		car.bodyMaterials = new[] { new Material("truck body") };
		return car;
	}

	static CarWheel Wheel(string name, GameObject truck, float x, float z)
	{
		GameObject go = Obj(name, truck, x, 0.5f, z);
		go.AddComponent<WheelCollider>();
		return go.AddComponent<CarWheel>();
	}

	/// <summary>The pause menu: job stats, the garage (TruckPause) and the dealer (ChangeTruck).</summary>
	static void PauseMenu(CarMain main)
	{
		// Hidden under Main; CarMain.Pause shows it and hides MainPanel.
		GameObject menu = Obj("PauseMenu", main.gameObject, active: false);
		main.pauseMenu = menu;
		Button("Resume", menu, () => main.Pause(false));
		StatsPause stats = Obj("StatsPause", menu).AddComponent<StatsPause>();
		stats.trailerName = Label("trailer_name", stats.gameObject);
		stats.destinationName = Label("destination", stats.gameObject);
		stats.jobValue = Label("job_value", stats.gameObject);
		stats.cancelCost = Label("cancel_cost", stats.gameObject);
		main.statsPause = stats;

		TruckPause garage = Obj("TruckPause", menu).AddComponent<TruckPause>();
		ChangeTruck dealer = Obj("ChangeTruck", menu).AddComponent<ChangeTruck>();
		// The chained assignment gives the garage and the dealer the same spawn point, the same
		// light and the same panel.
		garage.pauseSpawn = dealer.pauseSpawn = Obj("pauseSpawn", menu, 0, 0, -200).transform;
		garage.pauseLight = dealer.pauseLight = Obj("pauseLight", menu, active: false);
		GameObject notEnough = Obj("NotEnoughPanel", menu, active: false);
		garage.NotEnoughPanel = dealer.NotEnoughPanel = notEnough;
		Button("NotEnoughOk", notEnough, () => notEnough.SetActive(false));
		garage.upgradeCostLabel = Label("upgrade_cost", menu);
		garage.appearenceCostLabel = Label("appearence_cost", menu);
		garage.panelInfo = Obj("InfoPanel", menu, active: false);
		garage.panelChange = Obj("ChangePanel", menu, active: false);
		garage.panelUpgrade = Obj("UpgradePanel", menu, active: false);
		garage.panelAppearence = Obj("AppearencePanel", menu, active: false);
		// Each tab first removes any showroom truck. Info then refreshes the dealer's data, Change
		// starts the dealer, and Upgrade and Appearance spawn the player's current truck.
		garage.btnInfo = Tab("InfoTab", garage, garage.panelInfo, () => { garage.DestroyTruck(); dealer.DestroyTruck(); dealer.RefreshInfo(); });
		garage.btnChange = Tab("ChangeTab", garage, garage.panelChange, () => { garage.DestroyTruck(); dealer.DestroyTruck(); dealer.Initiate(); });
		garage.btnUpgrade = Tab("UpgradeTab", garage, garage.panelUpgrade, () => { dealer.DestroyTruck(); garage.SpawnTruck(Level.GetTruck()); });
		garage.btnAppearence = Tab("AppearenceTab", garage, garage.panelAppearence, () => { dealer.DestroyTruck(); garage.SpawnTruck(Level.GetTruck()); });

		// The info labels sit under the info panel and the sale labels under the change panel.
		dealer.info_truck_name = Label("info_truck_name", garage.panelInfo);
		dealer.info_gears = Label("info_gears", garage.panelInfo);
		dealer.info_weight = Label("info_weight", garage.panelInfo);
		dealer.info_horsepower = Label("info_horsepower", garage.panelInfo);
		dealer.truck_name = Label("truck_name", garage.panelChange);
		dealer.gears = Label("gears", garage.panelChange);
		dealer.weight = Label("weight", garage.panelChange);
		dealer.horsepower = Label("horsepower", garage.panelChange);
		dealer.price = Label("price", garage.panelChange);
		Button("BuyTruck", garage.panelChange, dealer.BuyTruck);

		// Bars with IDs 0, 1 and 2: engine, transmission and tires.
		garage.engine = Bar("engineBar", 0, garage);
		garage.transmission = Bar("transmissionBar", 1, garage);
		garage.tires = Bar("tiresBar", 2, garage);
		Button("BuyUpgrades", garage.panelUpgrade, garage.BuyUpgrades);
		// Check boxes with ID 0 for the bullbar and 1 for the lights.
		garage.bullbar = Box("bullbarBox", 0, garage);
		garage.lights = Box("lightsBox", 1, garage);
		ColorBar paint = Obj("colorBar", garage.panelAppearence).AddComponent<ColorBar>();
		paint.truckPause = garage;
		paint.color = Sprite("paint", paint.gameObject);
		Button("BuyAppearence", garage.panelAppearence, garage.BuyAppearence);
	}

	/// <summary>A tab button: closes the other tabs, lights itself and opens its panel.</summary>
	static UIButtonColor Tab(string name, TruckPause garage, GameObject panel, Action open)
	{
		// Declared before the Button call so the click lambda captures the variable; clicks only
		// happen after the assignment, so tab is set by then. The panel opens after open() has
		// run.
		UIButton tab = null;
		tab = Button(name, garage.gameObject, () =>
		{
			garage.CloseTabsTruck();
			garage.DeactivateColors();
			tab.defaultColor = garage.activeColor;
			tab.OnHover(false);
			open();
			panel.SetActive(true);
		});
		// Returned as UIButtonColor, the type of the TruckPause tab fields, which UIButton
		// converts to.
		return tab;
	}

	static UpgradeBar Bar(string name, int id, TruckPause garage)
	{
		UpgradeBar bar = Obj(name, garage.panelUpgrade).AddComponent<UpgradeBar>();
		bar.ID = id;
		bar.truckPause = garage;
		bar.lvl1 = Sprite("lvl1", bar.gameObject);
		bar.lvl2 = Sprite("lvl2", bar.gameObject);
		bar.lvl3 = Sprite("lvl3", bar.gameObject);
		return bar;
	}

	static CheckBox Box(string name, int id, TruckPause garage)
	{
		GameObject go = Obj(name, garage.panelAppearence);
		CheckBox box = go.AddComponent<CheckBox>();
		box.ID = id;
		box.truckPause = garage;
		// The button goes into the field matching the ID, so each box fills only one of the two.
		if (id == 0) { box.bullbar = go.AddComponent<UIButton>(); } else { box.lights = go.AddComponent<UIButton>(); }
		return box;
	}

	/// <summary>
	/// A showroom truck, named "truck", whose bullbar and lights are separate children.
	/// </summary>
	static GameObject ShowroomTruckPrefab()
	{
		GameObject root = new GameObject("truck");
		ShowroomTruck s = root.AddComponent<ShowroomTruck>();
		s.materials = new[] { new Material("showroom body") };
		s.bullbar = Obj("bullbar", root);
		s.lights = Obj("lights", root);
		return root;
	}

	/// <summary>A trailer: its body (tag "Trailer") and the hitch trigger that holds the Trailer script.</summary>
	static GameObject TrailerPrefab()
	{
		// The root is tagged "Trailer". The hitch trigger, 6 ahead of the centre, holds the
		// Trailer script, and its collider is what CarMain sends as the trigger when a saved
		// trailer comes back.
		GameObject root = new GameObject("trailer");
		root.tag = "Trailer";
		root.AddComponent<Rigidbody>().mass = 8000;
		Box(root, 2.5f, 4, 13);
		GameObject hitch = Obj("hitch", root, 0, 1, 6);
		hitch.tag = "Trailer_Trigger";
		Box(hitch, 2, 2, 2);
		Trailer t = hitch.AddComponent<Trailer>();
		t.trailer = root;
		t.feet = Obj("feet", root, 0, 0.5f, 4).transform;
		t.shadow = Obj("shadow", root);
		GameObject info = Obj("infoPanel", root, 0, 6, 0);
		t.infoPanel = info.transform;
		t.txtValue = Obj("value", info).AddComponent<TextMesh>();
		t.txtDest = Obj("destination", info).AddComponent<TextMesh>();
		t.blinkerL = Light("blinkerL", root, -1.2f, 1, -6.5f);
		t.blinkerR = Light("blinkerR", root, 1.2f, 1, -6.5f);
		t.stop1 = Light("stop1", root, -1, 1, -6.5f);
		t.stop2 = Light("stop2", root, 1, 1, -6.5f);
		t.reverse1 = Light("reverse1", root, -0.8f, 1, -6.5f);
		t.reverse2 = Light("reverse2", root, 0.8f, 1, -6.5f);
		// A collider along the trailer's length, 4 behind the centre, handed to the Trailer script
		// as unloadCheckCol.
		t.unloadCheckCol = Box(Obj("unloadCheck", root, 0, 2, -4), 2.5f, 3, 12);
		return root;
	}
}
