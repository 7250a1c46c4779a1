using UnityEngine;

/// <summary>
/// A trigger on the track; LapManager numbers the checkpoints in child order.
/// </summary>
public class CheckpointTrigger : MonoBehaviour {

	int _index;

	public void SetIndex(int index) { _index = index; }
	public int GetIndex() { return _index; }
}
