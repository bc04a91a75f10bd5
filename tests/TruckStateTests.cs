/*
 * Checks the truck's running state: fuel use and rescue, crash damage and repair, fatigue and
 * sleep, bought upgrades, and what a save and reload keep. Each test seeds the save through Level
 * setters, loads Gameplay, steps frames and reads CarControl's fields.
 */
using UnityEngine;
using Xunit;

public class TruckStateTests : GameTest
{
	[Fact]
	public void FuelBurnsByTheSecondWarnsAndAnEmptyTankCallsRescueWhichRefillsSavesAndRestartsTheEngine()
	{
		// A saved 11.2 loads as 201.6; 70 frames burn one unit, the light turns full orange 60
		// frames later.
		Level.SetTruckFuel(11.2f);
		Load("Gameplay");
		Assert.Equal(201.6f, Car.restFuel, 2);
		Frames(70);
		Assert.Equal(200.6f, Car.restFuel, 2);
		Assert.Equal(0.1f, Main.orangeLightFuel.color.r, 3);
		Frames(60);
		Assert.Equal(new Color(1f, 0.4f, 0f), Main.orangeLightFuel.color);

		// An empty tank stops and mutes the engine and shows the rescue panel; rescue refills to
		// INIT_FUEL, saves 100 and lets burning resume.
		Car.restFuel = 0.5f;
		Frames(70);
		Assert.NotNull(Find("RescuePanel"));
		Assert.Null(Find("MainPanel"));
		Assert.False(Car.EngineState);
		Assert.True(Get<AudioSource>("Truck/engine_sound").mute);

		Send("Rescue", "OnClick");
		Assert.Equal(CarControl.INIT_FUEL, Car.restFuel);
		Assert.Equal(0.1f, Main.orangeLightFuel.color.r, 3);
		Assert.Equal(100f, Level.GetTruckFuel());
		Assert.True(Car.EngineState);
		Assert.Null(Find("RescuePanel"));
		Assert.NotNull(Find("MainPanel"));
		Frames(70);
		Assert.True(Car.restFuel < CarControl.INIT_FUEL);
	}

	[Fact]
	public void ACrashCostsDamageBySpeedAndColoursTheSpriteAndRepairRestoresIt()
	{
		Level.SetTruckDamage(88);
		Load("Gameplay");
		// At about 35 a crash costs 7, taking 88 to 81 with the sprite's green at 0.8; repair
		// gives 100, green 1, and one counted repair.
		DriveTo(35);
		Send("Truck", "OnCollisionEnter");
		Assert.Equal(81, Car.damageLevel);
		Assert.Equal(new Color(0.8f, 0.8f, 0.0f), Car.damageSprite.color);
		Assert.Same(Car.crashSound, Car.oneShotSound.lastOneShot);

		Send("Truck", "Repair");
		Assert.Equal(100, Car.damageLevel);
		Assert.Equal(new Color(0.8f, 1.0f, 0.0f), Car.damageSprite.color);
		Assert.Equal(1, Get<CarDamage>("Truck").repairs);
	}

	/// <summary>
	/// Speed 0 costs 1, 8 costs 2, 15 costs 5, 49 costs 7 and 50 costs 15.
	/// </summary>
	[Theory]
	[InlineData(0, 1)]
	[InlineData(8, 2)]
	[InlineData(15, 5)]
	[InlineData(49, 7)]
	[InlineData(50, 15)]
	public void CrashDamageFollowsTheSpeedBrackets(int speed, int cost)
	{
		Load("Gameplay");
		Frames(1);
		Car.speed = speed;
		Car.Crash();
		Assert.Equal(100 - cost, Car.damageLevel);
	}

	[Fact]
	public void HeavyDamageWeakensTheMotorOnceAndRepairRestoresIt()
	{
		// Damage 40 cuts motorMax to 0.85 once; more crashes leave it there, and repair restores
		// 1.
		Level.SetTruckDamage(40);
		Load("Gameplay");
		Frames(1);
		Assert.Equal(0.85f, Car.motorMax, 3);
		Car.Crash();
		Car.Crash();
		Assert.Equal(0.85f, Car.motorMax, 3);
		Send("Truck", "Repair");
		Assert.Equal(1f, Car.motorMax, 3);
	}

	[Fact]
	public void FatigueCountsDownWarnsOnceAndSleepClearsIt()
	{
		// From 182 one second passes within 70 frames and shows the tired popup; sleep resets all
		// three fields, and the level then drops to 99.
		Level.SetTruckFatigue(182);
		Load("Gameplay");
		Frames(70);
		Assert.Equal(181, Car.fatigueSeconds);
		Assert.Equal("You are gettin tired!\nYou need to sleep!", Text("popup"));
		Frames(300);
		Assert.Null(Find("popup"));
		Assert.True(Car.userTold);

		Send("Truck", "Sleep");
		Assert.Equal((100, CarControl.INIT_FATIGUE, false), (Car.fatigueLevel, Car.fatigueSeconds, Car.userTold));
		Frames(70);
		Assert.Equal(99, Car.fatigueLevel);
	}

	[Fact]
	public void BoughtEngineAndTransmissionRaiseTheMotorAndTheExtrasAndPaintShow()
	{
		// Engine 3 and transmission 2 give motorMax 1.8 and motorForceFactor 1.9.
		Level.SetTruckEngine(3);
		Level.SetTruckTransmission(2);
		Level.SetTruckBullbar(1);
		Level.SetTruckColor(2);
		Load("Gameplay");
		Frames(1);
		Assert.Equal(1.8f, Car.motorMax, 3);
		Assert.Equal(1.9f, Car.motorForceFactor, 3);
		Assert.NotNull(Find("Truck/bullbar"));
		Assert.Null(Find("Truck/tuning_lights"));
		Assert.Equal(new Color(0.18f, 0.388f, 0.702f), Car.bodyMaterials[0].color);
	}

	[Fact]
	public void PositionFuelDamageFatigueAndDistanceSurviveAReloadAndTheSpinnerTurnsOnce()
	{
		Level.SetTruckDamage(90);
		Load("Gameplay");
		DriveTo(30);
		Frames(60);
		float z = Car.transform.position.z, fuel = Car.fuel;
		// The save spinner is still shown 110 frames after saving and is gone by 120.
		Main.SaveGame();
		Assert.NotNull(Find("SaveCircle"));
		Frames(110);
		Assert.NotNull(Find("SaveCircle"));
		Frames(10);
		Assert.Null(Find("SaveCircle"));

		// Fuel comes back as the saved percentage times INIT_FUEL over 100, and distance as the
		// saved value times 1000.
		Load("Gameplay");
		Assert.Equal(z, Car.transform.position.z, 3);
		Assert.Equal(fuel * CarControl.INIT_FUEL / 100, Car.restFuel, 2);
		Assert.Equal(90, Car.damageLevel);
		Assert.Equal(Level.GetTruckFatigue(), Car.fatigueSeconds);
		Assert.True(Level.GetTruckFatigue() < 1500);
		Assert.Equal(Level.GetDistance() * 1000, Car.distance, 1);
		Assert.True(Car.distance > 20);
	}
}
