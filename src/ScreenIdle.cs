/*
 * Runs the in-race HUD and its pause and failure flow. StartNewLapTimer drives a lap clock that
 * refreshes ten times a second. Lap counts and placement are pushed in from outside, and each lap
 * change also posts a laps-remaining notification to the Phone. Pause, resume and failure each
 * switch car audio, controls, menu selection, music and time scale together.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PrineVia;

public class ScreenIdle : MonoBehaviour 
{
	public Text lapTimeText;
	public Text lapTimeMilliseconds;
	public Text position;
	public Text lapCount;
	public Text lapTotal;

	public GameObject[] friendFails;
	public Canvas failCanvas;
	public Canvas pauseCanvas;

	private float lapTime;
	private float lapStartTime;

	private int _totalLaps;
	private Phone _phone;
	/// <summary>
	/// friendindex is the next friendFails entry to show; friends counts the losses left before the
	/// level fails.
	/// </summary>
	private int friendindex = 0;
	private int friends = 3;

	public GameObject defaultPauseButton;
	public GameObject defaultFailButton;
	private EventSystem _eventSystem;
	private PlayerCarAudio _playerCarAudio;
	private PlayerCarControls _playerControls;
	private RaceManager _raceManager;


	private void Awake()
	{
		_phone = FindObjectOfType<Phone>();
		_playerControls = FindObjectOfType<PlayerCarControls>();
		_playerCarAudio = FindObjectOfType<PlayerCarAudio>();
		_eventSystem = FindObjectOfType<EventSystem>();
		_raceManager = FindObjectOfType<RaceManager>();

	}

	private void Start()
	{
		ResetTimers();

	}
	
	
	//start new lap timer
	public void StartNewLapTimer(float t)
	{
		// Callers pass a Time.time value. CancelInvoke first stops an earlier repeating update
		// from stacking with the new one, which runs at once and then every 0.1 seconds.
		this.lapStartTime = t;
		CancelInvoke ("UpdateText");
		InvokeRepeating("UpdateText", 0, 0.1f);
	}


	//sets time to zero
	private void ResetTimers()
	{
		int minutes = 0;
		int seconds = 0;
		int milliseconds = 0;

		/* Cut off extra digits on the milliseconds int. */ 
		milliseconds %= 1000;

		lapTimeText.text = string.Format("{00}:{1:00}", minutes.ToString("D2"), seconds);
		lapTimeMilliseconds.text = milliseconds.ToString("D3");
	}


	//updates the lap time text
	private void UpdateText()
	{
		// Uses game time, like the race timer, so the display stops while Time.timeScale is 0
		// during pause.
		lapTime = Time.time - lapStartTime;
				
		// Example: lapTime 75.25 gives time 75, so minutes 1 and seconds 15; milliseconds 75250 is
		// cut to 250, showing 01:15 and 250.
		int time = (int) lapTime;
		
		int minutes = time / 60;
		int seconds = time % 60;
		int milliseconds = (int) (lapTime * 1000);
		


		/* Cut off extra digits on the milliseconds int. */ 
		milliseconds %= 1000;

		lapTimeText.text = string.Format("{00}:{1:00}", minutes.ToString("D2"), seconds);
		lapTimeMilliseconds.text = milliseconds.ToString("D3");
	}

	//updates lap info
	public void UpdateLapCount(int curLap, int totalLap)
	{
		lapCount.text = "Lap " + curLap;
		lapTotal.text = "of " + totalLap;

		// The remaining count includes the lap in progress: lap 2 of 3 sends 2, and the final lap
		// sends 1.
		_phone.SendNewNotification(PhoneNotificationType.LapsRemaining, (totalLap + 1 - curLap).ToString(), 1f);
	}

	//updates placement
	public void UpdatePlacement(int pos)
	{
		if(pos == 1)
		{
			position.text = "1st";
		}
		else if(pos == 2)
		{
			position.text = "2nd";
		}
		else if(pos == 3)
		{
			position.text = "3rd";
		}
		else 
		{
			position.text = pos + "th";
		}
	}


	/// <summary>
	/// Starting from three, the third loss calls FailLevel; each loss also reveals the next
	/// friendFails marker in order.
	/// </summary>
	public void LoseFriend()
	{
		friends--;
		if(friends <= 0)
		{
			FailLevel();
		}

		friendFails[friendindex].SetActive(true);
		friendindex++;
	}

	public void FailLevel()
	{
		_raceManager.SetRaceState(RaceStates.GameOver);
		_phone.SetPhoneState(PhoneState.Failure);
		_eventSystem.SetSelectedGameObject(defaultFailButton);
		_playerCarAudio.ToggleCarAudio(false);
		_playerControls.SetCanControl(false);
		failCanvas.enabled = true;
		MasterAudio.ChangePlaylistByName("Failure", true);
		TTSManager.Speak("Oh no. You've neglected too many of your friends, and have been kicked out of the race.", false);
	}

	public void PauseLevel()
	{
		// Pausing is refused once the failure canvas is showing, so a game over cannot be covered
		// by the pause menu.
		if(failCanvas.isActiveAndEnabled == true)
		{
			return;
		}
		pauseCanvas.enabled = true;
		_eventSystem.SetSelectedGameObject(defaultPauseButton);
		MasterAudio.PauseEverything();
		Time.timeScale = 0;
		Debug.Log("Paused Game");
		_playerControls.SetCanControl(false);
		_playerCarAudio.ToggleCarAudio(false);
	}

	public void OnResume()
	{
		Time.timeScale = 1;
		MasterAudio.ResumePlaylist();
		pauseCanvas.enabled = false;
		_eventSystem.SetSelectedGameObject(null);
		_playerControls.SetCanControl(true);
		_playerCarAudio.ToggleCarAudio(true);
	}
	
	
	public void OnRestart()
	{
		// Time.timeScale is global and outlives the scene, so it is reset first or a restart from
		// pause would load frozen.
		Time.timeScale = 1f;

		FindObjectOfType<TBSceneManager>().ChangeScene(Application.loadedLevelName);
	}




	public void OnQuit()
	{
		Time.timeScale = 1f;

		//Destroy any old load parameters
		SceneLoadParameters oldParams = FindObjectOfType<SceneLoadParameters>();
		
		if(oldParams != null)
		{
			// DestroyImmediate removes the old object now rather than at frame end, so only the
			// new parameters exist afterwards.
			DestroyImmediate(oldParams.gameObject);
		}
		
		//Create new parameters, just used at the next load
		var loader = ((GameObject)Instantiate(Resources.Load("SceneLoadParameters"), Vector3.zero, Quaternion.identity)).GetComponent<SceneLoadParameters>();
		loader.SetNewParams(TargetScene.MainMenu, GameMode.Race);
		
		FindObjectOfType<TBSceneManager>().ChangeScene("Loading");
	}
}
