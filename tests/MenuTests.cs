/*
 * Checks the loader scenes' routing and the options screen's steering, unit and sensitivity
 * controls. It also checks how those saved options show in Gameplay, the privacy link, and pad
 * submit in menus.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LoadingGoesToTheMenuOrTheSavedGameAndTheMapLoaderFetchesAnAd()
	{
		// Starting with showads at 0, the loader lands in the main menu and sets it to 1; Continue
		// then loads the saved game.
		Level.showads = 0;
		Load("LoadGameplay");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, Level.showads);

		Send("Continue", "OnClick");
		Program.Settle();
		Assert.Equal("Gameplay", Application.loadedLevelName);

		// The map loader goes straight to Gameplay and fetches exactly one ad, for default.
		HZInterstitialAd.fetched.Clear();
		Load("LoadMap");
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Assert.Equal(new[] { "default" }, HZInterstitialAd.fetched);
	}

	[Fact]
	public void SteeringModeCyclesBothWaysAndWrapsAndTheUnitToggles()
	{
		Load("MainMenu");
		Options options = Get<Options>("Options");
		Assert.Equal("Tilting", Text("SteeringLabel"));
		// Modes are 0 Tilting, 1 Buttons and 2 Steering Wheel; forward from 2 wraps to 0, and back
		// from 0 wraps to 2.
		options.ChangeSteering(true);
		options.ChangeSteering(true);
		Assert.Equal(("Steering Wheel", 2), (Text("SteeringLabel"), Level.GetDrivingMode()));
		options.ChangeSteering(true);
		Assert.Equal(("Tilting", 0), (Text("SteeringLabel"), Level.GetDrivingMode()));
		options.ChangeSteering(false);
		Assert.Equal(("Steering Wheel", 2), (Text("SteeringLabel"), Level.GetDrivingMode()));
		options.ChangeSteering(false);
		Assert.Equal(("Buttons", 1), (Text("SteeringLabel"), Level.GetDrivingMode()));

		options.ChangeMetrics(true);
		Assert.Equal(("MPH", 1), (Text("MetricsLabel"), Level.GetSpeed()));
		options.ChangeMetrics(false);
		Assert.Equal(("KM/H", 0), (Text("MetricsLabel"), Level.GetSpeed()));
	}

	[Fact]
	public void SliderStepsSaveTheirSensitivityAndAValueBetweenStepsSetsNothing()
	{
		Load("MainMenu");
		UISlider slider = Get<UISlider>("Slider");
		float[] steps = { 0f, 0.25f, 0.5f, 0.75f, 1f };
		float[] sensitivities = { 0.65f, 1f, 1.25f, 1.75f, 2f };
		// Each of the five stops saves its paired sensitivity; 0.3 lies between stops, so its
		// release keeps the 2 set last.
		for (int i = 0; i < steps.Length; i++)
		{
			slider.value = steps[i];
			Send("Slider", "OnPress", true);
			Send("Slider", "OnPress", false);
			Assert.Equal(sensitivities[i], Level.GetSensitivity());
		}
		slider.value = 0.3f;
		Send("Slider", "OnPress", false);
		Assert.Equal(2f, Level.GetSensitivity());
	}

	[Theory]
	[InlineData(1, "left", "steering")]
	[InlineData(2, "steering", "left")]
	public void GameplayShowsTheChosenSteeringControls(int mode, string shown, string hidden)
	{
		Level.SetDrivingMode(mode);
		Load("Gameplay");
		Assert.NotNull(Find(shown));
		Assert.Null(Find(hidden));
	}

	[Fact]
	public void TiltSteersTimesTheSensitivityAndTheSpeedReadsInTheChosenUnit()
	{
		Level.SetSensitivity(1.75f);
		Level.SetSpeed(1);
		Load("Gameplay");
		// A tilt of 0.4 times sensitivity 1.75 gives a steer input of 0.7; a frame later the label
		// shows speed times 0.6214, truncated.
		Input.Tilt(0.4f);
		DriveTo(20);
		Assert.Equal(0.7f, Car.steerInput, 3);
		Frames(1);
		Assert.Equal((int)(Car.speed * 0.6214f) + " mph", Text("speed"));
	}

	[Fact]
	public void ThePrivacyLinkOpensItsAddress()
	{
		Load("MainMenu");
		Send("PrivacyPolicy", "OnClick");
		Assert.Equal("https://privacy-policy.example/", Application.lastOpenedURL);
	}

	[Fact]
	public void APadsAButtonSubmitsInTheMenusOnlyWhenAPadIsConnected()
	{
		// With no pad, button 0 on the selected link opens nothing; after a pro pad connects and
		// the menu reloads, it opens the link, and loading has set both pad flags that the
		// constructor cleared.
		Load("MainMenu");
		UICamera.selectedObject = Find("PrivacyPolicy");
		Moga_Input.Press(KeyCode.JoystickButton0);
		Frames(1);
		Moga_Input.Release(KeyCode.JoystickButton0);
		Assert.Null(Application.lastOpenedURL);

		Moga_Input.Connect(true);
		Load("MainMenu");
		UICamera.selectedObject = Find("PrivacyPolicy");
		Moga_Input.Press(KeyCode.JoystickButton0);
		Frames(1);
		Moga_Input.Release(KeyCode.JoystickButton0);
		Assert.NotNull(Application.lastOpenedURL);
		Assert.True(CarMain.mogaConnected && CarMain.mogaPro);
	}
}
