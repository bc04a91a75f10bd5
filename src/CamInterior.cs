using UnityEngine;

/// <summary>
/// Cab view from the driver's seat; the pad's look stick (moga_hAxis) turns the head.
/// </summary>
public class CamInterior : MonoBehaviour {
	public Transform seat;
	public float speed = 90f;
	public float yaw;
	public float moga_hAxis;

	void LateUpdate(){
		yaw += moga_hAxis * speed * Time.deltaTime;
		transform.position = seat.position;
		transform.rotation = seat.rotation * Quaternion.Euler(0, yaw, 0);
	}
}
