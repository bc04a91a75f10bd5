using UnityEngine;

/// <summary>
/// Map view straight above the truck; NextZoom steps through the heights and wraps.
/// </summary>
public class GpsFollowCamera : MonoBehaviour {
	public Transform target;
	public float[] zoomHeights = { 60f, 120f, 240f };
	public int zoom;

	public void NextZoom(){
		zoom = (zoom + 1) % zoomHeights.Length;
	}

	void LateUpdate(){
		transform.position = target.position + Vector3.up * zoomHeights[zoom];
	}
}
