/*
 * Fades a help canvas in and out with an alpha tween. HideHelpPanel cancels any pending show,
 * fades the panel out if it was on, and then shows it again after two seconds. The tween's finish
 * callback disables the canvas only while turnedOn is false.
 */
using UnityEngine;
using System.Collections;

public class HelpMenu : MonoBehaviour {

	bool turnedOn;
	Canvas _canvas;
	uTools.uTweenAlpha _tweenAlpha;
	void Awake()
	{
		_canvas = GetComponent<Canvas>();
		_canvas.enabled = false;
		_tweenAlpha = GetComponent<uTools.uTweenAlpha>();
	}
	
	void ShowHelpPanel()
	{
		_canvas.enabled = true;
		turnedOn = true;
		_tweenAlpha.Play(uTools.PlayDirection.Forward);
	}
	public void HideHelpPanel()
	{
		StopAllCoroutines();
		if(turnedOn)
		{
			turnedOn = false;
			_tweenAlpha.Play(uTools.PlayDirection.Reverse);
		}
		StartCoroutine(ShowHelp());
	}
	
	IEnumerator ShowHelp()
	{
		// After HideHelpPanel, turnedOn is always false, so that path always takes the two-second
		// wait.
		if(turnedOn) { yield return null; }
		else
		{
			yield return new WaitForSeconds(2f);
		}
		turnedOn = true;
		ShowHelpPanel();
	}

	public void OnTweenFinished()
	{
		if(!turnedOn)
		{
			_canvas.enabled = false;
		}
	}
}
