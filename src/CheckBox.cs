/*
 * Toggles one appearance extra in the pause menu: the bullbar when ID is 0, the lights when ID is
 * 1. It keeps TruckPause.appearenceCost in step and colours its button to show the tick.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour {
	public int ID;
	public Color baseColor = new Color(1, 1, 1);
	public Color activeColor = new Color(0, 1, 0);
	public TruckPause truckPause;
	public bool check;
	public UIButton bullbar;
	public UIButton lights;

	void Start(){
		Reset();
	}

	/// <summary>
	/// Ticking adds the extra's price and unticking subtracts it, so two toggles cancel out: the
	/// bullbar costs 700, the lights 350.
	/// </summary>
	public void ChangeCheck(){
		if(ID==0){
			if(check==true){
				check = false;
				truckPause.appearenceCost -= 700;
			}else{
				check = true;
				truckPause.appearenceCost += 700;
			}
		}else if(ID==1){
			if(check==true){
				check = false;
				truckPause.appearenceCost -= 350;
			}else{
				check = true;
				truckPause.appearenceCost += 350;
			}
		}
		SetCheck();
		truckPause.UpdateCostAppearence();
	}

	/// <summary>
	/// Restores the tick from the saved flag and zeroes the shared appearenceCost, so a Reset on
	/// either CheckBox clears the whole pending total.
	/// </summary>
	public void Reset(){
		if(ID==0){
			if(Level.GetTruckBullbar()==1){
				check=true;
			}else{
				check=false;
			}
		}else if(ID==1){
			if(Level.GetTruckLights()==1){
				check=true;
			}else{
				check=false;
			}
		}
			
		SetCheck();
		truckPause.appearenceCost=0;
		truckPause.UpdateCostAppearence();
	}

	void SetCheck(){
		if(ID==0){
			bullbar.OnHover(false);
			if(check==true){
				bullbar.defaultColor = activeColor;
			}else{
				bullbar.defaultColor = baseColor;
			}
		}else if(ID==1){
			lights.OnHover(false);
			if(check==true){
				lights.defaultColor = activeColor;
			}else{
				lights.defaultColor = baseColor;
			}
		}
	}
}
