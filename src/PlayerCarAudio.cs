/*
 * Mutes or unmutes every AudioSource found under this object at Awake, and keeps the last
 * requested state for IsCarAudioOn.
 */
using UnityEngine;

public class PlayerCarAudio : MonoBehaviour {
	
	private AudioSource[] _sources;
	private bool _audioOn = true;
	
	private void Awake()
	{
		_sources = GetComponentsInChildren<AudioSource>();
	}
	
	
	//turn car audio off
	public void ToggleCarAudio(bool turnOn)
	{
		_audioOn = turnOn;
		foreach(AudioSource source in _sources)
		{
			source.mute = !turnOn;
		}
	}
	
	public bool IsCarAudioOn()
	{
		return _audioOn;
	}
	
}
