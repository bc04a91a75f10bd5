/*
 * Shows and changes two settings held by Level: steering mode (0 Tilting, 1 Buttons, 2 Steering
 * Wheel) and speed unit (0 KM/H, 1 MPH). Start fills both labels from Level, and the change
 * methods update label and Level together.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
	public UILabel steering;
	public UILabel metrics;

	// Use this for initialization
	void Start()
	{
		if(Level.GetDrivingMode() == 0)
			steering.text = "Tilting";
		else if(Level.GetDrivingMode() == 1)
			steering.text = "Buttons";
		else if(Level.GetDrivingMode() == 2)
			steering.text = "Steering Wheel";

		if(Level.GetSpeed() == 0)
			metrics.text = "KM/H";
		else
			metrics.text = "MPH";
	}
	
	/// <summary>
	/// With right set, the mode steps 0→1→2→0, otherwise 0→2→1→0; a mode outside 0..2 leaves label
	/// and mode unchanged.
	/// </summary>
	public void ChangeSteering(bool right)
	{
		if(right)
		{
			if(Level.GetDrivingMode() == 0)
			{
				steering.text = "Buttons";
				Level.SetDrivingMode(1);
			}
			else if(Level.GetDrivingMode() == 1)
			{
				steering.text = "Steering Wheel";
				Level.SetDrivingMode(2);
			}
			else if(Level.GetDrivingMode() == 2)
			{
				steering.text = "Tilting";
				Level.SetDrivingMode(0);
			}
		}
		else
		{
			if(Level.GetDrivingMode() == 0)
			{
				steering.text = "Steering Wheel";
				Level.SetDrivingMode(2);
			}
			else if(Level.GetDrivingMode() == 1)
			{
				steering.text = "Tilting";
				Level.SetDrivingMode(0);
			}
			else if(Level.GetDrivingMode() == 2)
			{
				steering.text = "Buttons";
				Level.SetDrivingMode(1);
			}
		}
	}

	/// <summary>
	/// The direction flag is ignored because there are only two units: 0 becomes 1, and any other
	/// value becomes 0.
	/// </summary>
	public void ChangeMetrics(bool right)
	{
		if(Level.GetSpeed() == 0)
		{
			metrics.text = "MPH";
			Level.SetSpeed(1);
		}
		else
		{
			metrics.text = "KM/H";
			Level.SetSpeed(0);
		}
	}
}
