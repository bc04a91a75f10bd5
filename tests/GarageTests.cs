/*
 * Works the pause menu's garage tabs (upgrades, extras, paint, the dealer and buying) and the main
 * menu's new game. Each test seeds the save through Level setters before loading and opens a tab
 * through the pause menu. It then checks cost labels, saved values and the showroom truck clone.
 * The asserted prices give the cost of each step.
 */
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
	static TruckPause Garage { get { return Get<TruckPause>("TruckPause"); } }

	static void OpenTab(string tab)
	{
		Send("pause", "OnPress", true);
		Frames(1);
		Send(tab, "OnClick");
		Frames(1);
	}

	[Fact]
	public void TheShowroomTruckShowsTheSavedExtras()
	{
		// The saved bullbar shows on the showroom clone, and the unbought lights do not.
		Level.SetTruckBullbar(1);
		Load("Gameplay");
		OpenTab("UpgradeTab");
		Assert.NotNull(Find("truck0(Clone)/bullbar"));
		Assert.Null(Find("truck0(Clone)/lights"));
	}

	[Fact]
	public void UpgradeBarsPriceEachStepAndNeverGoBelowWhatIsOwned()
	{
		Level.SetTruckEngine(2);
		Load("Gameplay");
		OpenTab("UpgradeTab");
		UpgradeBar engine = Get<UpgradeBar>("engineBar"), tires = Get<UpgradeBar>("tiresBar");
		// With engine level 2 owned, two increases stop at 3 for 9300$, and two decreases stop at
		// the owned 2 for 0$.
		engine.Increase();
		engine.Increase();
		Assert.Equal(("9300$", 3), (Text("upgrade_cost"), engine.val));
		engine.Decrease();
		engine.Decrease();
		Assert.Equal(("0$", 2), (Text("upgrade_cost"), engine.val));

		// Two tire steps plus one transmission step cost 7400$, and dropping one tire step gives
		// 5200$, so the last tire step is 2200$. The saved tires stay at 1 because nothing is
		// bought.
		tires.Increase();
		tires.Increase();
		Get<UpgradeBar>("transmissionBar").Increase();
		Assert.Equal("7400$", Text("upgrade_cost"));
		tires.Decrease();
		Assert.Equal(("5200$", 1), (Text("upgrade_cost"), Level.GetTruckTires()));
	}

	[Fact]
	public void BuyingUpgradesPaysAndSavesOrShowsNotEnough()
	{
		Level.SetMoney(10000);
		Load("Gameplay");
		OpenTab("UpgradeTab");
		// One engine step and one transmission step cost 8500 of the 10000, and both are saved at
		// level 2; the cost label then resets.
		Get<UpgradeBar>("engineBar").Increase();
		Get<UpgradeBar>("transmissionBar").Increase();
		Send("BuyUpgrades", "OnClick");
		Assert.Equal((1500, 2, 2), (Level.GetMoney(), Level.GetTruckEngine(), Level.GetTruckTransmission()));
		Assert.Equal("0$", Text("upgrade_cost"));

		// The next engine step costs more than the 1500 left, so money and level stay as they are.
		Get<UpgradeBar>("engineBar").Increase();
		Send("BuyUpgrades", "OnClick");
		Assert.NotNull(Find("NotEnoughPanel"));
		Assert.Equal((1500, 2), (Level.GetMoney(), Level.GetTruckEngine()));
	}

	[Fact]
	public void ExtrasPriceTheirTicksAndBuyingSavesThemOnTheShowroomTruck()
	{
		Level.SetMoney(1000);
		Load("Gameplay");
		OpenTab("AppearenceTab");
		// Bullbar and lights together cost 1050$, more than the 1000 held, so the bullbar stays
		// unbought.
		Send("bullbarBox", "ChangeCheck");
		Send("lightsBox", "ChangeCheck");
		Assert.Equal("1050$", Text("appearence_cost"));
		Send("BuyAppearence", "OnClick");
		Assert.NotNull(Find("NotEnoughPanel"));
		Assert.Equal(0, Level.GetTruckBullbar());

		Send("NotEnoughOk", "OnClick");
		// With only the bullbar ticked, shown green, buying leaves 300, so the bullbar costs 700
		// and the lights 350.
		Send("lightsBox", "ChangeCheck");
		Assert.Equal(new Color(0, 1, 0), Get<UIButton>("bullbarBox").defaultColor);
		Send("BuyAppearence", "OnClick");
		Assert.Equal((300, 1, 0), (Level.GetMoney(), Level.GetTruckBullbar(), Level.GetTruckLights()));
		Assert.NotNull(Find("truck0(Clone)/bullbar"));
	}

	[Fact]
	public void PaintStepsWrapSaveAndRecolour()
	{
		Level.SetTruckColor(9);
		Load("Gameplay");
		OpenTab("AppearenceTab");
		// Next from colour 9 wraps to 0 and repaints the showroom truck; previous wraps back to 9
		// and colours the sprite.
		Send("colorBar", "NextColor");
		Assert.Equal(0, Level.GetTruckColor());
		Assert.Equal(ColorBar.colors[0], Garage.sTruck.materials[0].color);
		Send("colorBar", "PrevColor");
		Assert.Equal(9, Level.GetTruckColor());
		Assert.Equal(ColorBar.colors[9], Get<UISprite>("colorBar/paint").color);
	}

	[Fact]
	public void TheDealerWrapsOverFifteenTrucksAndShowsSpecsAndPrice()
	{
		Level.SetTruckOwned(3, 1);
		Load("Gameplay");
		OpenTab("ChangeTab");
		ChangeTruck dealer = Get<ChangeTruck>("ChangeTruck");
		// Previous from truck 0 wraps to truck 14, so fifteen trucks run from 0 to 14; next
		// returns to truck 0 at price 0.
		dealer.PrevTruck();
		Assert.Equal(("Wenter 8x8", "450000"), (Text("truck_name"), Text("price")));
		Assert.NotNull(Find("truck14(Clone)"));
		dealer.NextTruck();
		Assert.Equal(("Inter 93", "0"), (Text("truck_name"), Text("price")));
		dealer.NextTruck();
		// Truck 3 is owned and shows Owned, and the truck 0 clone is gone, so one showroom truck
		// exists at a time.
		dealer.NextTruck();
		dealer.NextTruck();
		Assert.Equal("Owned", Text("price"));
		Assert.Null(Find("truck0(Clone)"));
	}

	[Fact]
	public void BuyingATruckPaysOwnsSwitchesAndUnlocksItsAchievementOrShowsNotEnough()
	{
		Level.SetMoney(100000);
		GPGSUnityPlugin.unlocked.Clear();
		Load("Gameplay");
		OpenTab("ChangeTab");
		ChangeTruck dealer = Get<ChangeTruck>("ChangeTruck");
		dealer.NextTruck();
		dealer.NextTruck();
		// Truck 2 costs more than 100000, so the purchase is refused.
		Send("BuyTruck", "OnClick");
		Assert.NotNull(Find("NotEnoughPanel"));
		Assert.Equal((100000, 0), (Level.GetMoney(), Level.GetTruck()));

		dealer.PrevTruck();
		// Truck 1 costs 90000; buying it makes it current and owned and unlocks exactly one
		// achievement.
		Send("BuyTruck", "OnClick");
		Assert.Equal((10000, 1, 1, 1), (Level.GetMoney(), Level.GetTruck(), Level.GetTruckOwned(1), Level.GetTruckOwned(0)));
		Assert.Equal(new[] { "ACHIEVEMENT_ID_TRUCK_1" }, GPGSUnityPlugin.unlocked);
		Assert.Equal("Owned", Text("price"));

		dealer.PrevTruck();
		// Choosing an owned truck only switches to it, with no charge.
		Send("BuyTruck", "OnClick");
		Assert.Equal((10000, 0), (Level.GetMoney(), Level.GetTruck()));
		Send("InfoTab", "OnClick");
		Assert.Equal("Inter 93", Text("info_truck_name"));
	}

	[Fact]
	public void NewGameResetsTruckExtrasAndJobAndKeepsMoney()
	{
		Level.SetMoney(5000);
		Level.SetTruck(4);
		Level.SetTruckEngine(3);
		Level.SetTruckLights(1);
		Level.SetTrailerID("trailer3a");
		Load("MainMenu");
		// New game keeps the money and resets the truck, engine, lights and trailer; Settle lets
		// the scene change finish before the checks.
		Send("NewGame", "OnClick");
		Program.Settle();
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Assert.Equal((5000, 0, 1, 0, "none"), (Level.GetMoney(), Level.GetTruck(), Level.GetTruckEngine(), Level.GetTruckLights(), Level.GetTrailerID()));
	}
}
