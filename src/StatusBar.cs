/*
 * Shows the local clock time in 12-hour form with AM/PM, refreshed at start and every sixty
 * seconds.
 */
using UnityEngine;

public class StatusBar : MonoBehaviour {

	public UILabel clockLabel;
	public UISprite batterySprite;
	public UISprite cellSignal;

	private void Start () 
	{
		InvokeRepeating("UpdateClock", 0.0f, 60.0f);
	}


	private void UpdateClock () 
	{
		string time = System.DateTime.Now.ToString("hh:mm tt");
		clockLabel.text = time;

	}
}
