using UnityEngine;

/// <summary>
/// Message strip of the driving scene; kind 0 is a warning, 1 news. It hides itself after showTime
/// seconds.
/// </summary>
public class Popup : MonoBehaviour {
	public UILabel label;
	public float showTime = 4f;
	public Color warningColor = new Color(1f, 0.4f, 0f);
	public Color newsColor = new Color(1f, 1f, 1f);
	float hideTime;

	public void Go(string text, int kind){
		label.text = text;
		label.color = kind == 0 ? warningColor : newsColor;
		label.gameObject.SetActive(true);
		hideTime = Time.time + showTime;
	}

	void Update(){
		if(label.gameObject.activeInHierarchy && Time.time >= hideTime){
			label.gameObject.SetActive(false);
		}
	}
}
