/*
 * Runs the scripted in-race tutorial as one long coroutine that speaks each step, fades storyboard
 * panels in and out, and pauses until outside code signals progress. Advance and PassMessage set
 * the flags that WaitForAdvance and WaitForMessagePass poll each frame, while ShowBadInput and
 * FailMessage react to typing errors and timeouts. Car audio and controls stay off from
 * StartTutorial until the first two messages are done. The driving steps then run, and the
 * tutorial ends by loading the main menu through the Loading scene.
 */
using UnityEngine;
using System.Collections;
using uTools;
using I2.Loc;
using PrineVia;

public class TutorialScreens : MonoBehaviour {

	//storyboards
	public GameObject welcome;
	public GameObject messageIntro;
	public GameObject targetResponse;
	public GameObject targetResponse2;
	public GameObject controllerDiagram;
	public GameObject sendInstructions;
	public GameObject timerNotice;
	public GameObject failureExplanation;
	public GameObject textResponsibly;
	
	public GameObject goodJobPanel;
	public GameObject badInput;

	public GameObject tutorialComplete;
	
	public GameObject drivingSteer;
	public GameObject drivingMove;
	public GameObject drivingEyes;

	private Canvas _canvas;
	private uTweenAlpha _tweenAlpha;
	private MessagesScreen _messagesScreen;
	private RaceManager _raceManager;

	//Trigger bools
	private bool advanceToNextTutorial = false;
	private bool messageFinished = false;
	/// <summary>
	/// Public; while true, ShowBadInput shows the bad-input panel. It is set only around the timed
	/// messages.
	/// </summary>
	public bool disallowBadInputs = false;
	private PlayerCarAudio _playerCarAudio;
	private PlayerCarControls _playerCarControls;


	private void Awake () 
	{
		_canvas = GetComponent<Canvas>();
		// The canvas starts hidden and is first enabled by ShowPanel.
		_canvas.enabled = false;
		_messagesScreen = FindObjectOfType<MessagesScreen>();
		_playerCarAudio = FindObjectOfType<PlayerCarAudio>();
		_playerCarControls = FindObjectOfType<PlayerCarControls>();
		_tweenAlpha = GetComponent<uTweenAlpha>();
		_raceManager = FindObjectOfType<RaceManager>();
	}



	
	//called by Race Manager, starts the in-race tutorial, passing through every storyboard and holding up action with WaitForAdvance
	public void StartTutorial()
	{
		StartCoroutine(TutorialSequence());
		_playerCarAudio.ToggleCarAudio(false);
		// Audio and controls stay off until TutorialSequence turns them back on after the second
		// message.
		_playerCarControls.SetCanControl(false);
	}

	private IEnumerator TutorialSequence()
	{
		//welcome
		yield return new WaitForSeconds(3f);
		TTSManager.Speak(
			"Welcome to SMS Racing. Please look down at your phone.");
		StartCoroutine(ShowTutorialObject(welcome));
		yield return new WaitForSeconds(5f);
		HidePanel ();
		//welcome message
		TTSManager.Speak(
			"Let's learn how to text. Texting is an important part of driving.");
		yield return new WaitForSeconds(5f);

		//message explanation
		TTSManager.Speak(
			"In the absense of friends, the following message will be computer simulated.");
		yield return new WaitForSeconds(4f);

		//generate first message
		_messagesScreen.GenerateTutorialMessage(false);

		TTSManager.Speak(
			"You have received a message.");

		//show response intro
		StartCoroutine(ShowTutorialObject(messageIntro));
		yield return new WaitForSeconds(3f);

		TTSManager.Speak(
			"Respond using the provided text.");
		StartCoroutine(ShowTutorialObject(targetResponse2));
		yield return new WaitForSeconds(3f);


		TTSManager.Speak(
			"Use the face buttons on your controller to type your response.");
		//show target
		StartCoroutine(ShowTutorialObject(controllerDiagram));

		//wait for target hit
		if(!advanceToNextTutorial)
			yield return StartCoroutine(WaitForAdvance());
		// A reply typed during the waits above leaves the flag set; cleared so the send is waited for.
		advanceToNextTutorial = false;

		TTSManager.Speak(
			"Press the bottom button to send your completed message.");
		StartCoroutine(ShowTutorialObject(sendInstructions));

		//press bottom button to send
		if(!advanceToNextTutorial)
			yield return StartCoroutine(WaitForAdvance());

		// ***** GOOD JOB ANIM
		TTSManager.Speak(
			"Good job.", false);
		StartCoroutine(ShowTutorialObject(goodJobPanel));
		yield return new WaitForSeconds(2f);
		disallowBadInputs = true;

		TTSManager.Speak(
			"This simulated friend does not care about response time, but your real friends do.");
		yield return new WaitForSeconds(5f);
		TTSManager.Speak(
			"Respond to incoming messages within ten seconds, unless you want to be rude.");
		StartCoroutine(ShowTutorialObject(timerNotice));


		//new message
		_messagesScreen.GenerateTutorialMessage (true);
		// Cleared before waiting so a pass signalled earlier cannot end this wait at once.
		messageFinished = false;
		yield return StartCoroutine(WaitForMessagePass());
		disallowBadInputs = false;

		TTSManager.Speak(
			"Remember. You can always enter more races, but friends are lost forever.");
		StartCoroutine(ShowTutorialObject(textResponsibly));
		yield return new WaitForSeconds(5f);


		//turn controls and engine back on
		_playerCarAudio.ToggleCarAudio(true);
		// Race state goes to Started at the same point controls and engine audio return, so
		// driving begins mid-tutorial.
		_raceManager.SetRaceState(RaceStates.Started);
		_playerCarControls.SetCanControl(true);

		//TAKE THE WHEEL
		TTSManager.Speak(
			"Acccelerate or brake using the left and right bumper buttons.");
		StartCoroutine(ShowTutorialObject(drivingMove));
		yield return new WaitForSeconds(7f);

		TTSManager.Speak(
			"Steer using the left joystick.");
		StartCoroutine(ShowTutorialObject(drivingSteer));
		yield return new WaitForSeconds(7f);

		TTSManager.Speak(
			"Remember to keep your eyes on the phone.");
		StartCoroutine(ShowTutorialObject(drivingEyes));


		//---- POST TUTORIAL ----
		_messagesScreen.GenerateTutorialMessage(true);

		messageFinished = false;
		disallowBadInputs = true;
		yield return StartCoroutine(WaitForMessagePass());

		TTSManager.Speak(
			"Good Job. It looks like you have the hang of things.");
		
		StartCoroutine(ShowTutorialObject(goodJobPanel));
		yield return new WaitForSeconds(5f);

		TTSManager.Speak(
			"This is the conclusion of the training program. Now you're ready to try racing against other texters!");
		
		StartCoroutine(ShowTutorialObject(tutorialComplete));
		yield return new WaitForSeconds(7f);


		// As in ScreenIdle.OnQuit, any old SceneLoadParameters is destroyed at once, and a fresh
		// one from Resources is set for MainMenu in race mode before changing to the Loading
		// scene.
		SceneLoadParameters OldLoadParams = FindObjectOfType<SceneLoadParameters>();

		if (OldLoadParams != null)
		{
			DestroyImmediate(OldLoadParams.gameObject);
		}

		var loader = ((GameObject)Instantiate(Resources.Load("SceneLoadParameters"), Vector3.zero, Quaternion.identity)).GetComponent<SceneLoadParameters>();
		loader.SetNewParams(TargetScene.MainMenu, GameMode.Race);

		FindObjectOfType<TBSceneManager>().ChangeScene("Loading");
	}

	//loads next panel, if any
	private IEnumerator ShowTutorialObject(GameObject obj)
	{
		// Fades the current panel out, waits the tween's duration, then swaps panels and fades in.
		// Callers start it without waiting, so when calls overlap, the one that finishes last
		// decides which panel is left active.
		HidePanel();

		yield return new WaitForSeconds(_tweenAlpha.duration);

		DisableAllPanels();
		obj.SetActive(true);
		ShowPanel ();
	}

	//holds up screen until advance is called
	public IEnumerator WaitForAdvance(bool reset = true)
	{

		// Polls once per frame; with reset false the flag stays set, so a later check of
		// advanceToNextTutorial still sees it.
		while (!advanceToNextTutorial)
		{

			yield return new WaitForEndOfFrame();
		}

		if (reset) {
			advanceToNextTutorial = false;
		}
		
		yield return null;
	}
	
	//holds up screen until message finishes
	public IEnumerator WaitForMessagePass()
	{
		
		while (!messageFinished)
		{
			yield return new WaitForEndOfFrame();
		}

		// Clearing here means each PassMessage releases one wait.
		messageFinished = false;
		
		yield return null;
	}
	
	//holds until speech begins
	public IEnumerator WaitForSpeech()
	{
		
		// Returns once TTSManager reports speech in progress; it does not wait for speech to end.
		while (!TTSManager.IsSpeaking())
		{
			yield return new WaitForEndOfFrame();
		}
		
		yield return null;
	}

	//enable panel, tween
	private void ShowPanel()
	{
		_canvas.enabled = true;
		_tweenAlpha.Play(PlayDirection.Forward);
	}
	
	//disable panel
	public void HidePanel()
	{
		// Only fades out; the canvas itself stays enabled.
		_tweenAlpha.Play(PlayDirection.Reverse);
	}
	
	//advance to next panel
	public void Advance()
	{
		advanceToNextTutorial = true;
	}
	
	//passes the message
	public void PassMessage()
	{
		messageFinished = true;
	}
	
	//fails the message
	public IEnumerator FailMessage()
	{

		//select failure panel
		StartCoroutine(ShowTutorialObject(failureExplanation));
		// Callers must run this with StartCoroutine. It leaves messageFinished untouched, so a
		// WaitForMessagePass in progress keeps waiting until a later PassMessage.
		TTSManager.Speak(
			"You didn't respond to the message in time. Try again.");

		//wait
		yield return new WaitForSeconds(4f);

		//generate new message, with timer this time
		_messagesScreen.GenerateTutorialMessage(true);

		//select timer panel
		StartCoroutine(ShowTutorialObject(timerNotice));
		TTSManager.Speak(
			"Respond to incoming messages within ten seconds to avoid losing friends.");

		yield return null;
	}

	//show Bad Input animation
	public void ShowBadInput()
	{
		// Outside the flagged windows typing errors are ignored here, so the untimed first message
		// shows no bad-input panel.
		if (disallowBadInputs) 
		{
			StartCoroutine (ShowTutorialObject (badInput));
			TTSManager.Speak (
				"Response errors take time off the clock. Enter responses carefully.", false);
		}
	}


	private void DisableAllPanels()
	{
		// Lists every panel field; a new panel must be added here or it stays visible over the
		// next one.
		messageIntro.SetActive(false);
		targetResponse.SetActive(false);
		targetResponse2.SetActive(false);
		controllerDiagram.SetActive(false);
		sendInstructions.SetActive(false);
		welcome.SetActive(false);
		timerNotice.SetActive(false);
		textResponsibly.SetActive(false);
		failureExplanation.SetActive(false);

		goodJobPanel.SetActive(false);
		drivingSteer.SetActive(false);
		drivingEyes.SetActive(false);
		drivingMove.SetActive(false);
		
		tutorialComplete.SetActive(false);
		badInput.SetActive(false);
	}
}
