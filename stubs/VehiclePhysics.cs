// Stand-in for the vehicle physics package (CarWheel, CarFrictionCurve, CarAntiRollBar, CarDamage),
// which no registry serves. Plain physics: a wheel on the ground pushes the body it belongs to along
// its steered forward direction by its motor input, and slows it by its brake input.
using System;
using UnityEngine;

[Serializable]
public class CarFrictionCurve
{
	/// <summary>The slip of the strongest grip, and the slip past which the wheel slides.</summary>
	public float peakSlip = 1.5f;
	public float maxSlip = 3f;
}

public class CarWheel : MonoBehaviour
{
	public const float MotorAcceleration = 0.5f;
	public const float BrakeDeceleration = 2f;

	public CarFrictionCurve ForwardWheelFriction;
	public CarFrictionCurve SidewaysWheelFriction;
	public float brakeForceFactor, motorForceFactor, performancePeak, sidewaysDriftFriction, staticFrictionMax;
	public float sidewaysForceFactor;
	public bool serviceMode, optimized;
	public float motorInput, brakeInput;
	WheelCollider wheel;
	Rigidbody body;

	/// <summary>Finds the wheel's collider and the body it drives.</summary>
	public void RecalculateStuff()
	{
		wheel = GetComponent<WheelCollider>();
		body = wheel.attachedRigidbody;
	}

	public float getForwardPeakSlip() { return ForwardWheelFriction.peakSlip; }
	public float getForwardMaxSlip() { return ForwardWheelFriction.maxSlip; }
	public float getSidewaysPeakSlip() { return SidewaysWheelFriction.peakSlip; }
	public WheelCollider getWheelCollider() { return GetComponent<WheelCollider>(); }

	void FixedUpdate()
	{
		if (body == null) { RecalculateStuff(); }
		WheelHit hit;
		if (body == null || !wheel.GetGroundHit(out hit)) { return; }
		Vector3 direction = Quaternion.AngleAxis(wheel.steerAngle, transform.up) * transform.forward;
		body.velocity += direction * (motorInput * motorForceFactor * MotorAcceleration * Time.deltaTime);
		float slow = brakeInput * brakeForceFactor * BrakeDeceleration * Time.deltaTime;
		float speed = body.velocity.magnitude;
		body.velocity = speed > slow ? body.velocity * ((speed - slow) / speed) : Vector3.zero;
	}
}

public class CarAntiRollBar : MonoBehaviour
{
	public float AntiRollFactor = 1f;
}

public class CarDamage : MonoBehaviour
{
	/// <summary>Restores the dented body; there is no mesh to dent here, so this counts the repairs.</summary>
	public int repairs;

	public void DoBounce() { repairs++; }
}
