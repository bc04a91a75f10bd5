using UnityEngine;

/// <summary>
/// Orbit view around the truck; the pad's look stick (moga_hAxis, moga_vAxis) turns it.
/// </summary>
public class CamMouseOrbit : MonoBehaviour {
	public Transform target;
	public float distance = 15f;
	public float speed = 120f;
	public float x;
	public float y = 20f;
	public float moga_hAxis;
	public float moga_vAxis;

	void LateUpdate(){
		x += moga_hAxis * speed * Time.deltaTime;
		y -= moga_vAxis * speed * Time.deltaTime;
		transform.rotation = Quaternion.Euler(y, x, 0);
		transform.position = target.position - transform.forward * distance;
	}
}
