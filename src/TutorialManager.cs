/*
 * Component with empty Start and Update callbacks; it performs no work.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	private void Start () 
	{
	
	}

	
	private void Update () 
	{
	
	}
}
