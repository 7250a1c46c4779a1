/*
 * Registers the track's checkpoints from this object's children, in child order, and gives each
 * one its index. It also records cars in the order they finish. The finishing array is sized in
 * Start from RaceManager's car count, so each FinishedRace call needs a free slot.
 */
using UnityEngine;

public class LapManager : MonoBehaviour 
{	
	RaceManager _raceManager;
	
	int _totalLaps;
	
	CheckpointTrigger[] _checkpoints;
	
	Transform _transform;
	
	LapTracker[] _finishingOrder;
	int _finishingOrderIndex;
	
	void Awake()
	{
		_raceManager = FindObjectOfType<RaceManager>();
		_transform = transform;
		
		PopulateCheckpointsArray();
	}

	void Start()
	{
		_finishingOrder = new LapTracker[_raceManager.GetCarsCount()];
	}
	
	void PopulateCheckpointsArray()
	{
		_checkpoints = new CheckpointTrigger[transform.childCount];
		
		for (int i = 0; i < _checkpoints.Length; i++)
		{
			CheckpointTrigger trigger = _transform.GetChild(i).GetComponent<CheckpointTrigger>();
			_checkpoints[i] = trigger;
			trigger.SetIndex(i);
			
			// Child 3 gets the suffix _03, and child 12 gets _12.
			trigger.gameObject.name += (i < 10) ? "_0" + i : "_" + i;
		}
	}
	
	public void FinishedRace(LapTracker car)
	{
		_finishingOrder[_finishingOrderIndex] = car;
		_finishingOrderIndex++;
	}
	
	// gets the number of checkpoints in this track
	public int GetCheckpointCount() { return _checkpoints.Length; }
	public void SetTotalLaps(int laps) { _totalLaps = laps; }
	public int GetTotalLaps() { return _totalLaps; }
	
	// retrieves a checkpoint based on its index
	public CheckpointTrigger GetCheckpointByIndex(int index)
	{
		return _checkpoints[index];
	}
	 
	
}
