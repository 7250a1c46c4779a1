/*
 * Fills the end-of-race results canvas, hidden from Start, with placement, message count and
 * fastest lap, then swaps it in for the idle canvas and sets the phone to its results state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenResults : MonoBehaviour 
{
	public Canvas idleCanvas;
	public Text placementText;
	public Text messagesSent;
	public Text fastestLap;

	private Canvas _canvas;
	private Phone _phone;

	private void Awake()
	{
		_canvas = GetComponent<Canvas>();
	}

	private void Start()
	{
		_canvas.enabled = false;
		_phone = FindObjectOfType<Phone>();
	}


	public void SetResults(int pos, int messages, float time)
	{
		_phone.SetPhoneState (PhoneState.Results);

		//placement
		if(pos == 1)
		{
			placementText.text = "1st";
		}
		else if(pos == 2)
		{
			placementText.text = "2nd";
		}
		else if(pos == 3)
		{
			placementText.text = "3rd";
		}
		else 
		{
			placementText.text = pos + "th";
		}

		//messages
		messagesSent.text = messages.ToString();

		//time
		int wholeSeconds = (int) time;
		
		int minutes = wholeSeconds / 60;
		int seconds = wholeSeconds % 60;
		// Example: 83.5 seconds yields 01:23:500 as minutes, seconds and milliseconds.
		int milliseconds = (int) (time * 1000);
		
		milliseconds %= 1000;

		fastestLap.text = string.Format("{00}:{1:00}", minutes.ToString("D2"), seconds) + ":" + milliseconds.ToString("D3");
		
		//enable
		idleCanvas.enabled = false;
		_canvas.enabled = true;
	}
}
