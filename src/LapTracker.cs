using UnityEngine;

/// <summary>
/// Tracks checkpoint progress, lap count and per-lap times for one car; the player car also drives
/// the phone, results screen and controls when the race ends.
/// </summary>
public class LapTracker : MonoBehaviour 
{
	public bool isPlayerCar;
	
	LapManager _lapManager;
	RaceManager _raceManager;
	RaceTimeManager _raceTimeManager;
	
	Transform _transform;
	
	/// <summary>
	/// Laps are 1-based; SetLap only advances while the new value is within the total lap count.
	/// </summary>
	int _currentLap = 1;		// current lap player is on in race
	int _checkpointIndex;
	bool _finishedRace;		// whether the player has finished the race yet
	
	/// <summary>
	/// Sized in Start from the lap manager's total, so SetTotalLaps must already have run
	/// (RaceManager.Awake does this).
	/// </summary>
	float[] _lapTimes;		// array of lap times for this player
	float _fastestLapTime;
	float _lastLapCompleteTime;

	// player only
	UnitySampleAssets.Vehicles.Car.CarController _carController;
	RacePlacementTracker _placementTracker;
	int _estimatedRacePlacement;
	float _maxSpeed;
	PlayerCarControls _playerControls;
	
	
	ScreenIdle _phoneScreen;
	ScreenResults _resultsScreen;
	MessagesScreen _messagesScreen;
	
	void Awake()
	{
		_lapManager = FindObjectOfType<LapManager>();
		_raceTimeManager = FindObjectOfType<RaceTimeManager>();
		
		_carController = GetComponent<UnitySampleAssets.Vehicles.Car.CarController>();
		_placementTracker = GetComponent<RacePlacementTracker>();
		if (_carController != null)
		{
			_maxSpeed = _carController.MaxSpeed;
		}

		_raceManager = FindObjectOfType<RaceManager>();

		_transform = transform;

		if (isPlayerCar)
		{
			_phoneScreen = FindObjectOfType<ScreenIdle>();
			_resultsScreen = FindObjectOfType<ScreenResults>();
			_messagesScreen = FindObjectOfType<MessagesScreen>();
			_playerControls = GetComponent<PlayerCarControls>();
		}		
	}
	
	void Start()
	{
		_lapTimes = new float[_lapManager.GetTotalLaps()];
	}
	
	void IncrementLap()
	{
		// if we haven't fished the race yet
		if (!_finishedRace)
		{
			// Lap time is race time minus the time the previous lap ended, e.g. finishing at 95.2s
			// after a lap ending at 62.0s gives 33.2s.
			SetLapTime(_currentLap, _raceTimeManager.GetRaceTime() - _lastLapCompleteTime);

		}
		
		// increment or set the lap (this will finish the race if need be)
		SetLap(_currentLap + 1);
	}
	
	void IncrementCheckpointIndex()
	{
		SetCheckpointIndex(_checkpointIndex + 1);
	}
	
	void CalculateFastestLapTime()
	{
		// Assumes at least one lap; only called after every lap has been recorded, so all entries
		// are filled.
		float fastcurrent = _lapTimes[0];
		for (int i = 1; i < _lapTimes.Length; i++)
		{
			if (_lapTimes[i] < fastcurrent)
			{
				fastcurrent = _lapTimes[i];
			}
		}
		_fastestLapTime = fastcurrent;
	}

	void SaveLapTimeForLeaderboard(float ltime)
	{
		// Any scene other than track_02 saves under BestLap1.
		int trackindex = 1;
		if (Application.loadedLevelName == "track_02")
		{
			trackindex = 2;
		}
		// An unset key reads as 0, which is treated as "no best yet" rather than a zero-second
		// record.
		float current = PlayerPrefs.GetFloat("BestLap" + trackindex);
		
		// set the time as the current fastest
		if (current == 0)
		{
			PlayerPrefs.SetFloat("BestLap" + trackindex, ltime);
		}
		
		// if the time is faster, set it
		if (ltime < current)
		{
			PlayerPrefs.SetFloat("BestLap" + trackindex, ltime);
		}
	}

	
	// sets the current lap
	void SetLap(int lapNum)
	{
		// if the lap number is lower than or equal to the total laps, set it to the new number (but don't allow setting back a lap)
		if (lapNum <= _lapManager.GetTotalLaps())
		{
			// Plays the lap sound and restarts the phone lap timer for every lap change, including
			// the first lap crossing.
			_currentLap = lapNum;
			
			if (isPlayerCar)
			{
				MasterAudio.PlaySound("Lap_Complete");
				_phoneScreen.UpdateLapCount(_currentLap, _lapManager.GetTotalLaps());
				_phoneScreen.StartNewLapTimer(Time.time);
				if (lapNum == _lapManager.GetTotalLaps())
				{
					TTSManager.Speak("Final Lap", true);
				}
			}
		}
		// else, the race ends
		else
		{
			// Guards against finishing twice, which would add the car to the finishing order again
			// and overrun that array.
			if (_finishedRace)
			{
				return;
			}

			// Registers before computing stats so finishing order reflects the order cars reach
			// this point.
			_lapManager.FinishedRace(this);
			
			// no more laps, stop tracking this player
			CalculateFastestLapTime();
			
			if (isPlayerCar)
			{
				// The player-only references were found in Awake only when isPlayerCar is set;
				// non-player cars never reach them.
				_raceManager.SetRaceState(RaceStates.PlayerComplete);
				MasterAudio.PlaySound("Race_Complete");
				MasterAudio.StopPlaylist();
				MasterAudio.ChangePlaylistByName("TutorialMusic", true);
				_resultsScreen.SetResults(_placementTracker.GetPlacement(), _messagesScreen.GetSuccesfulMessagesCount(), GetFastestLapTime());
				_playerControls.SetCanControl(false);
			}
			_finishedRace = true;

            Debug.LogWarning(gameObject.name + " has completed the race!");
		}
	}
	
	// returns the fastest lap time stat for this player
	public float GetFastestLapTime() { return _fastestLapTime; }
	
	// sets the index of the next checkpoint the player needs to go through
	void SetCheckpointIndex(int val)
	{
		// if the val is less than the number of checkpoints we have, we're still on this lap
		if (val < _lapManager.GetCheckpointCount())
		{
			_checkpointIndex = val;
		}
		// if we've made it through all the checkpoints for this lap, we've completed a lap!
		else
		{
			// Wrapping to 0 before IncrementLap keeps the next expected checkpoint at the start of
			// the track.
			_checkpointIndex = 0;
			IncrementLap();
		}
	}
	
	// gets the current lap the player is on
	public int GetCurrentLap() { return _currentLap; }
	
	// gets the index of the next checkpoint for this player
	public int GetCheckpointIndex() { return _checkpointIndex; }
	
	// whether this car has finished the race
	public bool HasFinishedRace() { return _finishedRace; }
	
	// sets the race time for the specified lap number
	void SetLapTime(int lapNumber, float time)
	{
		if (lapNumber > _lapManager.GetTotalLaps())
		{
			Debug.LogError("You have requested a lap time that is outside the maximum number of laps included in this race.");
			return;
		}

		_lastLapCompleteTime = _raceTimeManager.GetRaceTime();
		// lapNumber is 1-based, hence the -1 index.
		_lapTimes[lapNumber - 1] = time;
		if (isPlayerCar) SaveLapTimeForLeaderboard(time);
	}
	
	// gets the lap time for the specified lap number
	public float GetLapTime(int lapNumber)
	{
		if (lapNumber > _lapManager.GetTotalLaps())
		{
			Debug.LogError("You have requested a lap time that is outside the maximum number of laps included in this race.");
			return -1;
		}
		
		return _lapTimes[lapNumber - 1];
	}

    // retrieves the formatted lap time
	public string GetFormattedLaptime(int lapNumber, bool includeMilliseconds = true)
	{
        return _raceTimeManager.GetFormattedTime(GetLapTime(lapNumber), includeMilliseconds);
	}
	
	// gets the world position of this player
	public Vector3 GetPosition() { return _transform.position; }
	
	// for logic NPCs, this adjusts their speed based on their race placement (simple rubber banding)
	public void SetEstimatedRacePlacement(int val)
	{
		if (_carController != null)
		{
			_estimatedRacePlacement = val;

            // Maps placement 1..car count onto 0..1, e.g. 5 cars and placement 3 gives 0.5.
            float inverseLerp = Mathf.InverseLerp(1, _raceManager.GetCarsCount(), _estimatedRacePlacement);
			// Leader is capped at 30 and last place keeps full original speed; with max 100 and t
			// 0.5 the cap is 65.
			float lerp = Mathf.Lerp(30F, _maxSpeed, inverseLerp);

            _carController.MaxSpeed = lerp;
		}
		else
		{
			// Only the car controller presence is checked here, not isPlayerCar.
			Debug.LogWarning("It looks like you might be trying to assign an estimated placement value to the player. You should only assign this value to enemies!");
			return;
		}
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		CheckpointTrigger tr = other.GetComponent<CheckpointTrigger>();
		
		// this is a checkpoint trigger and we've hit the next expected checkpoint
		if (tr != null && tr.GetIndex() == _checkpointIndex)
		{
			IncrementCheckpointIndex();
		}
		
	}

}
