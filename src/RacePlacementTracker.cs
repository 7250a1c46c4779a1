using UnityEngine;

/// <summary>
/// Ranks this car among the cars in the race by lap, then next checkpoint, then distance to that
/// checkpoint (1 = leading), and hands the placement to the phone (player) or to the lap tracker
/// (AI cars, for rubber-banding).
/// </summary>
public class RacePlacementTracker : MonoBehaviour {

	LapTracker _lapTracker;
	LapManager _lapManager;
	ScreenIdle _phoneScreen;
	RacePlacementTracker[] _cars;

	int _progress;
	bool _finished;
	float _finishTime;
	int _placement;

	void Awake()
	{
		_lapTracker = GetComponent<LapTracker>();
		_lapManager = FindObjectOfType<LapManager>();
		_phoneScreen = FindObjectOfType<ScreenIdle>();
		// Every car of the scene, found once; a car switched off later (AI drivers outside a race)
		// is skipped below.
		_cars = FindObjectsOfType<RacePlacementTracker>();
	}

	void Update()
	{
		UpdateProgress();

		int placement = 1;
		foreach (RacePlacementTracker other in _cars)
		{
			if (other != this && other.gameObject.activeInHierarchy && other.IsAheadOf(this)) placement++;
		}

		if (placement == _placement) return;
		_placement = placement;

		if (_lapTracker.isPlayerCar) _phoneScreen.UpdatePlacement(_placement);
		else _lapTracker.SetEstimatedRacePlacement(_placement);
	}

	// Checkpoints passed, counting laps; a finished car counts every checkpoint of the race.
	void UpdateProgress()
	{
		int count = _lapManager.GetCheckpointCount();
		int progress = (_lapTracker.GetCurrentLap() - 1) * count + _lapTracker.GetCheckpointIndex();
		if (_lapTracker.HasFinishedRace() && !_finished)
		{
			_finished = true;
			_finishTime = Time.time;
		}
		_progress = _finished ? _lapManager.GetTotalLaps() * count : progress;
	}

	bool IsAheadOf(RacePlacementTracker other)
	{
		if (_progress != other._progress) return _progress > other._progress;
		if (_finished) return _finishTime < other._finishTime;
		return DistanceToNextCheckpoint() < other.DistanceToNextCheckpoint();
	}

	float DistanceToNextCheckpoint()
	{
		Transform checkpoint = _lapManager.GetCheckpointByIndex(_lapTracker.GetCheckpointIndex()).transform;
		return Vector3.Distance(_lapTracker.GetPosition(), checkpoint.position);
	}

	public int GetPlacement() { return _placement; }
}
