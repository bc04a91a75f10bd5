/*
 * Lets the player pick a pending level from 1 to 3 for one truck part, chosen by ID: engine,
 * transmission or tires. The level never goes below the saved one. Each step adds or removes its
 * price in TruckPause.upgradeCost, and one sprite lights per level.
 */
using UnityEngine;

public class UpgradeBar : MonoBehaviour {

	//0 engine 1 transmission
	public TruckPause truckPause;
	public int ID;
	public int val=1;
	public UISprite lvl1;
	public UISprite lvl2;
	public UISprite lvl3;
	public Color baseColor = new Color(1, 1, 1);
	public Color activeColor = new Color(0, 1, 0);

	void Start () {
	  Reset();
	}

	/// <summary>
	/// Step prices: engine 4800 then 9300, transmission 3700 then 6600, tires 1500 then 2200.
	/// Taking the engine from 1 to 3 adds 14100.
	/// </summary>
	public void Increase(){
		if(val==3){
			return;
		}

		if(ID==0){
			if(val==1){
				val++;
				truckPause.upgradeCost+=4800;
			}else if(val==2){
				val++;
				truckPause.upgradeCost+=9300;
			}
		}else if(ID==1){
			if(val==1){
				val++;
				truckPause.upgradeCost+=3700;
			}else if(val==2){
				val++;
				truckPause.upgradeCost+=6600;
			}
		}else if(ID==2){
			if(val==1){
				val++;
				truckPause.upgradeCost+=1500;
			}else if(val==2){
				val++;
				truckPause.upgradeCost+=2200;
			}
		}

    	SetLevel();
		truckPause.UpdateCostUpgrades();
	}
 
	public void Decrease(){
		// Undoes only steps above the saved level. If val drops to 1, the 1-to-2 price comes off;
		// if it drops to 2, the 2-to-3 price comes off. An engine at 3 with 14100 pending goes to
		// 2 with 4800 pending.
		if(ID==0){
			if(val-1>=Level.GetTruckEngine()){
				val--;
				if(val==1){
					truckPause.upgradeCost-=4800;
				}else if(val==2){
					truckPause.upgradeCost-=9300;
				}
			}
		}else if(ID==1){
			if(val-1>=Level.GetTruckTransmission()){
				val--;
				if(val==1){
					truckPause.upgradeCost-=3700;
				}else if(val==2){
					truckPause.upgradeCost-=6600;
				}
			}
		}else if(ID==2){
			if(val-1>=Level.GetTruckTires()){
				val--;
				if(val==1){
					truckPause.upgradeCost-=1500;
				}else if(val==2){
					truckPause.upgradeCost-=2200;
				}
			}
		}
		SetLevel();
		truckPause.UpdateCostUpgrades();
	}
 
	public void Reset(){
		if(ID==0){
			val=Level.GetTruckEngine();
		}else if(ID==1){
			val=Level.GetTruckTransmission();
		}else if(ID==2){
			val=Level.GetTruckTires();
		}

		SetLevel();
		// upgradeCost is shared by all bars, so any bar's Reset zeroes the whole pending total.
		truckPause.upgradeCost=0;
		truckPause.UpdateCostUpgrades();
	}

	void SetLevel(){
		if(val==1){
			lvl1.color=activeColor;
			lvl2.color=baseColor;
			lvl3.color=baseColor;
		}else if(val==2){
			lvl1.color=activeColor;
			lvl2.color=activeColor;
			lvl3.color=baseColor;
		}else if(val==3){
			lvl1.color=activeColor;
			lvl2.color=activeColor;
			lvl3.color=activeColor;
		}
	}
}
