/*
 * Drives the player Animator using hashes from a sibling PlayerHash: the A key or TogglePhone
 * fires the phone trigger, and PressButton stores the button ID before firing the press trigger.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour {

	private PlayerHash _hash;
	private Animator _animator;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		_hash = GetComponent<PlayerHash>();
	}


	private void Update()
	{

		if(Input.GetKeyDown(KeyCode.A))
		{
			TogglePhone();
		}

	}


	//detect key and call function
	public void PressButton(int id)
	{
		_animator.SetInteger(_hash.buttonID, id);
		_animator.SetTrigger(_hash.pressButtonTrigger);
	}

	//hides phone
	public void TogglePhone()
	{
		_animator.SetTrigger(_hash.showPhoneTrigger);
	}



}
