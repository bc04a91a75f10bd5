/*
 * Fills the pause screen's job labels (trailer, destination, job value, cancel cost) from Level;
 * the labels change only when Refresh runs.
 */
using UnityEngine;

public class StatsPause : MonoBehaviour {
	public UILabel trailerName;
	public UILabel destinationName;
	public UILabel jobValue;
	public UILabel cancelCost;

	public void Refresh(){
		trailerName.text = Level.GetTrailerName();
		destinationName.text = Trailer.GetMapName(Level.GetDestCity());
		jobValue.text = Level.GetJobValue().ToString()+"$";
		cancelCost.text = Level.GetCancelJob().ToString()+"$";
	}
}
