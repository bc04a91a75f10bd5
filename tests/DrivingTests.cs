/*
 * Drives the loaded Gameplay scene through the touch controls and two kinds of pad, checking
 * speed, position, wheel steer angles, lamp materials and CarMain flags. Controls are worked by
 * sending the OnPress, OnDrag and OnClick messages a touch sends. Time moves only when frames are
 * stepped, so each check after Frames measures exactly that many steps.
 */
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
	[Fact]
	public void ThrottleMovesTheTruckAndNeedleAndTheBrakeSlowsItWithBrakeLights()
	{
		Load("Gameplay");
		// Throttle up to 30 moves the truck forward along z and turns the needle off zero, and the
		// brake light stays dark.
		DriveTo(30);
		Assert.True(Car.transform.position.z > 5);
		Assert.NotEqual(0f, Car.speedIndicator.localEulerAngles.z);
		Assert.False(Lit("Truck/stop1"));

		// Speed is kept so that 30 braked frames can be shown to drop it by more than 5, with the
		// brake light lit only while the brake is held.
		int fast = Car.speed;
		Send("brake", "OnPress", true);
		Frames(30);
		Assert.True(Lit("Truck/stop1"));
		Assert.True(Car.speed < fast - 5);
		Send("brake", "OnPress", false);
		Frames(2);
		Assert.False(Lit("Truck/stop1"));
	}

	[Fact]
	public void TheParkingBrakeHoldsTheStandingTruckUntilTheThrottleReleasesIt()
	{
		Load("Gameplay");
		// A standing truck gets the parking brake within two frames of loading.
		Frames(2);
		Assert.Equal(1f, Car.handbrakeInput);
		DriveTo(10);
		// The throttle releases the parking brake, and it stays off for ten more frames while the
		// truck rolls.
		Assert.Equal(0f, Car.handbrakeInput);
		Frames(10);
		Assert.Equal(0f, Car.handbrakeInput);
		Send("brake", "OnPress", true);
		// Brakes until speed reads 0, giving up after 600 frames; two frames later the parking
		// brake is back on.
		for (int i = 0; i < 600 && Car.speed > 0; i++) { Frames(1); }
		Frames(2);
		Assert.Equal(1f, Car.handbrakeInput);
	}

	[Fact]
	public void SteeringButtonsAndTheWheelTurnTheFrontWheels()
	{
		// In mode 1, holding left for 60 frames turns the front-left wheel past -1, and releasing
		// it centres the wheel at exactly 0.
		Level.SetDrivingMode(1);
		Load("Gameplay");
		Send("left", "OnPress", true);
		Frames(60);
		Assert.True(Car.WheelFL.getWheelCollider().steerAngle < -1);
		Send("left", "OnPress", false);
		Frames(2);
		Assert.Equal(0f, Car.WheelFL.getWheelCollider().steerAngle);

		Level.SetDrivingMode(2);
		Load("Gameplay");
		// In mode 2 a press at x 330 gives 0.2 and steers right; a drag 220 pixels left, to x 110,
		// lowers the value by 0.5 to -0.3 without a frame.
		UICamera.lastTouchPosition = new Vector2(330, 240);
		Send("steering", "OnPress", true);
		Frames(2);
		Assert.Equal(0.2f, CarMain.steerValue, 3);
		Assert.True(Car.WheelFR.getWheelCollider().steerAngle > 1);
		UICamera.lastTouchPosition = new Vector2(110, 240);
		Send("steering", "OnDrag");
		Assert.Equal(-0.3f, CarMain.steerValue, 3);
	}

	[Fact]
	public void TheGearControlTogglesReverseWithItsLights()
	{
		Load("Gameplay");
		// Each tap flips the gear between 1 and -1; in reverse the light is on and the throttle
		// drives the truck past z -1.
		Tap("gear");
		Assert.Equal(-1, CarMain.gear);
		Assert.True(Lit("Truck/reverse1"));
		DriveTo(10);
		Assert.True(Car.transform.position.z < -1);
		Tap("gear");
		Assert.Equal(1, CarMain.gear);
		Assert.False(Lit("Truck/reverse1"));
	}

	[Fact]
	public void TheHornSoundsWhileHeld()
	{
		Load("Gameplay");
		Send("horn", "OnPress", true);
		Assert.True(Main.horn.isPlaying);
		Send("horn", "OnPress", false);
		Assert.False(Main.horn.isPlaying);
	}

	[Fact]
	public void CruiseControlHoldsItsSpeedUntilTheBrake()
	{
		Load("Gameplay");
		DriveTo(40);
		// With cruise control on, 300 frames without throttle keep the speed within 2 of 40.
		Tap("cc");
		Assert.True(Main.cruise);
		Frames(300);
		Assert.InRange(Car.speed, 38, 42);
		Tap("cc");
		Assert.False(Main.cruise);
		// Cruise is turned back on so the brake press can be shown to cancel it at once; coasting
		// for 300 frames then falls below 30.
		Tap("cc");
		Send("brake", "OnPress", true);
		Assert.False(Main.cruise);
		Send("brake", "OnPress", false);
		Frames(300);
		Assert.True(Car.speed < 30);
	}

	[Fact]
	public void PauseStopsTimeAndShowsTheStatsAndResumeRestartsIt()
	{
		Load("Gameplay");
		DriveTo(20);
		// Time scale 0 swaps the main panel for the stats, and z stays exactly the same over 30
		// frames.
		Send("pause", "OnPress", true);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find("StatsPause"));
		Assert.Null(Find("MainPanel"));
		Vector3 at = Car.transform.position;
		Frames(30);
		Assert.Equal(at.z, Car.transform.position.z);

		Send("Resume", "OnClick");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Find("PauseMenu"));
		Frames(30);
		Assert.True(Car.transform.position.z > at.z);
	}

	[Fact]
	public void TheCameraControlCyclesViewsAndAGpsTapZoomsOneStep()
	{
		Load("Gameplay");
		CameraControl cam = Get<CameraControl>("Main Camera");
		// Three views cycle: orbit, interior, then view 0.
		Tap("cam");
		Assert.True(cam.orbit.enabled && !cam.interior.enabled);
		Tap("cam");
		Assert.True(cam.interior.enabled && !cam.orbit.enabled);
		Tap("cam");
		Assert.Equal(0, cam.view);

		Tap("gps_zoom");
		Frames(1);
		Assert.Equal(120f, Find("GPS Camera").transform.position.y, 3);
	}

	[Fact]
	public void HeadlightsStepThroughThreePhases()
	{
		Load("Gameplay");
		// Phases run 1, 2, 0: projection pitch 25, then pitch 1 with the switcher at -35 (read as
		// 325), then all off.
		Tap("lights_switch");
		Assert.True(Lit("Truck/headlight1") && Find("Truck/projection_light") != null);
		Assert.Equal(25f, Car.projection_light.transform.eulerAngles.x, 2);
		Tap("lights_switch");
		Assert.Equal(1f, Car.projection_light.transform.eulerAngles.x, 2);
		Assert.Equal(360f - 35f, Find("light_switcher").transform.localEulerAngles.z, 2);
		Tap("lights_switch");
		Assert.False(Lit("Truck/headlight1"));
		Assert.Equal(0, Car.headlight_phase);
	}

	[Fact]
	public void ATurnSignalBlinksAndASecondPressStopsIt()
	{
		Load("Gameplay");
		Tap("signalLeft");
		bool on = false, off = false;
		// Over 90 frames the left lamp must be seen both lit and dark, while the right lamp stays
		// dark.
		for (int i = 0; i < 90; i++)
		{
			Frames(1);
			if (Lit("Truck/signalL1")) { on = true; } else { off = true; }
		}
		Assert.True(on && off);
		Assert.False(Lit("Truck/signalR1"));

		Tap("signalLeft");
		Frames(90);
		Assert.False(Car.leftBlinkers);
		Assert.False(Lit("Truck/signalL1"));
	}

	[Fact]
	public void AProPadDrivesWithTriggersAndSwitchesGearLightsAndSignals()
	{
		// A pro pad connected before loading hides the on-screen accelerator and shows the pad
		// help.
		Moga_Input.Connect(true);
		Load("Gameplay");
		Assert.Null(Find("accelerate"));
		Assert.True(Main.tutActive && Find("MogaHelp") != null);

		Moga_Input.SetAxis("R2", 1);
		Frames(120);
		Assert.True(Car.speed > 10);
		Moga_Input.SetAxis("R2", 0);
		// Button 11 selects reverse, button 0 both closes the help and sets headlight phase 1, and
		// button 13 starts the right signal.
		Press(KeyCode.JoystickButton11);
		Assert.Equal(-1, CarMain.gear);
		Assert.True(Lit("Truck/reverse1"));
		Press(KeyCode.JoystickButton0);
		Assert.Null(Find("MogaHelp"));
		Assert.Equal(1, Car.headlight_phase);
		Press(KeyCode.JoystickButton13);
		Assert.True(Car.rightBlinkers);
	}

	[Fact]
	public void AnOlderPadDrivesWithShoulderButtons()
	{
		Moga_Input.Connect(false);
		Load("Gameplay");
		// On the older pad, button 5 holds forwardValue at 1 only while it is down.
		Moga_Input.Press(KeyCode.JoystickButton5);
		Frames(1);
		Assert.Equal(1f, CarMain.forwardValue);
		Moga_Input.Release(KeyCode.JoystickButton5);
		Frames(1);
		Assert.Equal(0f, CarMain.forwardValue);
		Press(KeyCode.JoystickButton3);
		Assert.Equal(-1, CarMain.gear);
		Press(KeyCode.JoystickButton2);
		Assert.True(Car.leftBlinkers);
	}

	/// <summary>
	/// Keeps the button down for one frame and up for one frame, so per-frame code sees the press
	/// and the release before the next press.
	/// </summary>
	static void Press(KeyCode button)
	{
		Moga_Input.Press(button);
		Frames(1);
		Moga_Input.Release(button);
		Frames(1);
	}
}
