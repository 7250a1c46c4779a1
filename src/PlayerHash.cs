/*
 * Hashes the three Animator parameter names once in Awake so other scripts can set parameters by
 * integer instead of by string.
 */
using UnityEngine;

public class PlayerHash : MonoBehaviour 
{
	[HideInInspector]
	public int pressButtonTrigger;
	[HideInInspector]
	public int buttonID;
	[HideInInspector]
	public int showPhoneTrigger;
	
	private void Awake()
	{
		pressButtonTrigger = Animator.StringToHash("pressButton");
		buttonID = Animator.StringToHash("buttonID");
		showPhoneTrigger = Animator.StringToHash("showPhone");
	}
}
