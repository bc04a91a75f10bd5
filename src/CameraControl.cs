using UnityEngine;

/// <summary>
/// Main camera views: 0 chase behind the truck, 1 orbit (CamMouseOrbit), 2 cab (CamInterior).
/// </summary>
public class CameraControl : MonoBehaviour {
	public Transform target;
	public CamMouseOrbit orbit;
	public CamInterior interior;
	public int view;
	public float distance = 12f;
	public float trailerDistance = 24f;
	public float height = 5f;
	bool zoomTrailer;

	void Start(){
		SetView();
	}

	public void Next(){
		view = (view + 1) % 3;
		SetView();
	}

	void SetView(){
		orbit.enabled = view == 1;
		interior.enabled = view == 2;
	}

	/// <summary>
	/// The chase view stands further back while a trailer is hitched.
	/// </summary>
	public void ZoomTrailer(bool on){
		zoomTrailer = on;
	}

	void LateUpdate(){
		if(view == 0){
			float d = zoomTrailer ? trailerDistance : distance;
			transform.position = target.position - target.forward * d + Vector3.up * height;
			transform.LookAt(target.position);
		}
	}
}
