/*
 * Drives the truck tab of the pause menu. It spawns and spins a single showroom truck, switches
 * its four tab panels and buttons, and holds the running totals upgradeCost and appearenceCost
 * that UpgradeBar and CheckBox add to and clear. The buy methods charge those totals through Level
 * and save the chosen values. They then call Reset on the bars, boxes and truck, so the totals
 * return to 0 and the preview matches the save.
 */
using UnityEngine;

public class TruckPause : MonoBehaviour {
	public GameObject Truck;
	public ShowroomTruck sTruck;
	public GameObject pauseLight;
	public Transform pauseSpawn;
	public GameObject NotEnoughPanel;
	public Color baseColor = new Color(0.69f, 0.69f, 0.69f);
	public Color activeColor = new Color(1.00f, 1.00f, 1.00f);
	/// <summary>
	/// Pending price of the upgrade steps chosen above the saved levels; UpdateCostUpgrades shows
	/// it.
	/// </summary>
	public int upgradeCost;
	public int appearenceCost;
	public int truckCost;
	public UILabel upgradeCostLabel;
	public UILabel appearenceCostLabel;

	public UIButtonColor btnInfo;
	public UIButtonColor btnChange;
	public UIButtonColor btnUpgrade;
	public UIButtonColor btnAppearence;

	public GameObject panelInfo;
	public GameObject panelChange;
	public GameObject panelUpgrade;
	public GameObject panelAppearence;

	public UpgradeBar tires;
	public UpgradeBar engine;
	public UpgradeBar transmission;
	public CheckBox bullbar;
	public CheckBox lights;

	public void SpawnTruck(int t){
		if(!pauseLight.activeInHierarchy){
			pauseLight.SetActive(true);
		}

		// Spawns only when no preview exists, so a repeated call keeps the first instance and
		// ignores a different t.
		if(Truck==null){
			Truck = (GameObject)Instantiate(Resources.Load("Vehicles/showroom/truck"+t), pauseSpawn.position, pauseSpawn.rotation);
			sTruck = Truck.GetComponent<ShowroomTruck>();
			sTruck.Reset();
		}
	}

	public void DestroyTruck(){
		if(Truck!=null){
			Destroy(Truck);
		}
		pauseLight.SetActive(false);
	}

	/// <summary>
	/// Writes c into every material listed on sTruck, so SpawnTruck must have run first.
	/// </summary>
	public void SetTruckColor(Color c){
		for(int i = 0; i < sTruck.materials.Length; i++){
			sTruck.materials[i].color = c;
		}
	}

	void LateUpdate(){
		if(Truck!=null){
			Truck.transform.eulerAngles = new Vector3(0,Truck.transform.eulerAngles.y+0.5f,0);
		}
	}

	public void CloseTabsTruck(){
		panelInfo.SetActive(false);
		panelChange.SetActive(false);
		panelUpgrade.SetActive(false);
		panelAppearence.SetActive(false);
	}

	public void DeactivateColors(){
	    btnInfo.defaultColor = baseColor;
		btnInfo.OnHover(false);
	    btnChange.defaultColor = baseColor;
		btnChange.OnHover(false);
	    btnUpgrade.defaultColor = baseColor;
		btnUpgrade.OnHover(false);
	    btnAppearence.defaultColor = baseColor;
		btnAppearence.OnHover(false);
	}

	public void UpdateCostUpgrades(){
		upgradeCostLabel.text = upgradeCost.ToString()+"$";
	}

	public void UpdateCostAppearence(){
		appearenceCostLabel.text = appearenceCost.ToString()+"$";
	}

	/// <summary>
	/// Pays upgradeCost for the levels chosen on the three bars and saves them; with too little money
	/// NotEnoughPanel shows and nothing changes.
	/// </summary>
	public void BuyUpgrades(){
		if(upgradeCost > Level.GetMoney()){
			NotEnoughPanel.SetActive(true);
			return;
		}
		Level.SetMoney(Level.GetMoney() - upgradeCost);
		Level.SetTruckEngine(engine.val);
		Level.SetTruckTransmission(transmission.val);
		Level.SetTruckTires(tires.val);
		// Each Reset rereads the level just saved and zeroes upgradeCost, so the saves above must
		// come first.
		engine.Reset();
		transmission.Reset();
		tires.Reset();
	}

	/// <summary>
	/// Pays appearenceCost for the ticked extras and saves them, as BuyUpgrades does.
	/// </summary>
	public void BuyAppearence(){
		if(appearenceCost > Level.GetMoney()){
			NotEnoughPanel.SetActive(true);
			return;
		}
		Level.SetMoney(Level.GetMoney() - appearenceCost);
		Level.SetTruckBullbar(bullbar.check ? 1 : 0);
		Level.SetTruckLights(lights.check ? 1 : 0);
		// The Resets rebuild the ticks from the new flags and zero appearenceCost; sTruck.Reset
		// then shows or hides the parts.
		bullbar.Reset();
		lights.Reset();
		sTruck.Reset();
	}
}
