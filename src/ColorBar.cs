/*
 * Cycles the truck paint through ten preset colours, saving the chosen index to Level at once and
 * tinting the showroom truck through TruckPause.
 */
using UnityEngine;

public class ColorBar : MonoBehaviour {
	public TruckPause truckPause;
	/// <summary>
	/// Static, so every ColorBar shares one table, and each ColorBar's Start writes the same ten
	/// values.
	/// </summary>
	public static Color[] colors = new Color[10];
	public int val;
	public UISprite color;

	void Start() {
		colors[0] = new Color(0.525f, 0.42f, 0.294f); //brown
		colors[1] = new Color(0.702f, 0.18f, 0.18f); //red
		colors[2] = new Color(0.18f, 0.388f, 0.702f); //blue
		colors[3] = new Color(0.42f, 0.69f, 0.412f); //green
		colors[4] = new Color(0.91f, 0.91f, 0.91f); //white
		colors[5] = new Color(0.059f, 0.059f, 0.059f); //black
		colors[6] = new Color(0.573f, 0.573f, 0.573f); //gray
		colors[7] = new Color(0.702f, 0.925f, 0.914f); //cyan
		colors[8] = new Color(0.925f, 0.702f, 0.796f); //pink
		colors[9] = new Color(0.914f, 0.925f, 0.702f); //yellow
		Reset();
	}

	public void Reset(){
		val = Level.GetTruckColor();
		SetColor();
	}

	public void NextColor(){
		val++;
		val = val%10;
		SetColor();
	}

	public void PrevColor(){
		val--;
		if(val==-1){
			val=9;
		}
		SetColor();
	}

	/// <summary>
	/// Saves on every step, with no cost and no buy step. val must lie in 0 to 9, and truckPause
	/// must already hold a showroom truck, since its SetTruckColor walks sTruck.materials.
	/// </summary>
	void SetColor(){
		color.color = colors[val];
		Level.SetTruckColor(val);
		truckPause.SetTruckColor(colors[val]);
	}
}
