/*
 * Runs the race start as a state machine. Start freezes every car's rigidbody, then reads
 * SceneLoadParameters to choose the game mode, which switches AI drivers on or off and enters
 * NotStarted. NotStarted waits three seconds and, outside the tutorial, moves to Countdown, which
 * beeps three times one second apart and then enters Started. Started lets active AI drive,
 * unfreezes active cars, starts the race timer and, outside the tutorial, starts the phone's
 * message countdown.
 */
using UnityEngine;
using System.Collections;

public class RaceManager : MonoBehaviour 
{
	LapManager _lapManager;
	RaceTimeManager _raceTimeManager;
	Car[] _cars;
	DriverAI[] _aiDrivers;
	RaceManager _raceManager;
	SceneLoadParameters _sceneParams;
	
	public int laps = 3;
	
	RaceStates _raceState;
	
	float _notStartedTime = 3F;
	int _countdownTime = 3;
	
	Phone _phone;
	string playlist = string.Empty;
	void Awake()
	{
		_lapManager = FindObjectOfType<LapManager>();
		_raceTimeManager = FindObjectOfType<RaceTimeManager>();
		_cars = FindObjectsOfType<Car>();
		_aiDrivers = FindObjectsOfType<DriverAI>();
		_phone = FindObjectOfType<Phone>();
		_raceManager = FindObjectOfType<RaceManager>();
		// Set in Awake so LapManager and LapTracker have the lap count before their Start methods
		// size arrays from it.
		_lapManager.SetTotalLaps(laps);
	}

	void SetRaceMode()
	{
		_sceneParams = FindObjectOfType<SceneLoadParameters>();

		// Without parameters, no mode is chosen and no state sequence begins.
		if (_sceneParams != null)
		{
			// Used at once in the tutorial, and in other modes when the countdown reaches GO.
			playlist = _sceneParams.GetPlaylist();

			switch (_sceneParams.GetGameMode())
			{

				case GameMode.Tutorial:
					MasterAudio.ChangePlaylistByName(playlist, true);
					FindObjectOfType<TutorialScreens>().StartTutorial();
					ToggleAIDrivers(false);
					SetRaceState(RaceStates.NotStarted);
					break;
				
				
				case GameMode.Race:
					MasterAudio.StopPlaylist();
					ToggleAIDrivers(true);
					SetRaceState(RaceStates.NotStarted);
					break;
				
				
				case GameMode.TimeTrial:
					MasterAudio.StopPlaylist();
					ToggleAIDrivers(false);
					SetRaceState(RaceStates.NotStarted);
					break;
			}
		}
	}

	void Start()
	{
		foreach (Car c in _cars)
		{
			// Kinematic cars cannot be moved by physics until StartAllAICars releases them.
			c.gameObject.rigidbody.isKinematic = true;
		}
		
		SetRaceMode();
	}
	
	IEnumerator NotStartedSequence()
	{
		yield return new WaitForSeconds(_notStartedTime);

		if (_sceneParams.GetGameMode() != GameMode.Tutorial)
		{
			SetRaceState(RaceStates.Countdown);
		}
	}
	IEnumerator CountdownSequence()
	{
		// With _countdownTime at 3, this plays the low tone at 3, 2 and 1, one second apart, then
		// the high tone, about three seconds in all.
		int countdown = _countdownTime;
		Debug.Log("Race starts in:");
		
		while (countdown > 0)
		{
			Debug.Log(countdown);
			countdown--;
			MasterAudio.PlaySound("Countdown_Low");
			yield return new WaitForSeconds(1.0f);
		}
		

		MasterAudio.PlaySound("Countdown_High");
		Debug.Log("GO!");
		
		if (playlist != string.Empty)
		{
			MasterAudio.ChangePlaylistByName(playlist, true);
		}
		SetRaceState(RaceStates.Started);
	}
	
	void ToggleAIDrivers(bool turnOn)
	{
		foreach(DriverAI d in _aiDrivers)
		{
			d.gameObject.SetActive(turnOn);
		}
	}
	public void SetRaceState(RaceStates state)
	{
		// Setting the same state again only logs a warning, so each sequence coroutine starts once
		// per change of state.
		if (_raceState != state)
		{
			_raceState = state;
			
			switch(_raceState)
			{
				case RaceStates.NotStarted:
					StartCoroutine("NotStartedSequence");
					break;
				
				case RaceStates.Countdown:
					StartCoroutine("CountdownSequence");
					break;
				case RaceStates.Started:
					StartAllAICars();
					_raceTimeManager.StartRaceTimer();

					if (_sceneParams.GetGameMode() != GameMode.Tutorial)
					{
						_phone.CountdownToNextMessage();
					}
					break;



				case RaceStates.PlayerComplete:
					
					break;
			}
		}
		else { Debug.LogWarning("Race state is already set to " + state + "."); }
	}
	
	public RaceStates GetRaceState() { return _raceState; }

    public void StartAllAICars()
	{
		foreach(DriverAI d in _aiDrivers)
		{
			// Drivers turned off by ToggleAIDrivers are inactive and stay still.
			if (d.gameObject.activeSelf) { d.SetCanDrive(true); }
		}
		#region Disable Player Race
		foreach(Car d in _cars)
		{
			// Releases active cars from kinematic mode, so physics can move them from here on.
			if (d.gameObject.activeSelf) { d.gameObject.rigidbody.isKinematic = false; }
		}
		#endregion


	}
	
	// returns the number of cars participating in the race
	public int GetCarsCount() { return _cars.Length; }
}
