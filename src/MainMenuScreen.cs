/*
 * Drives the main menu. Each select handler slides the main panel out and a sub-panel in by
 * playing uTweenPosition tweens in reverse, records where selection should return, and sets
 * inSubMenu. ReceiveButtonInput plays the main panel and four sub-panels forward on Action2 to go
 * back, and OnTweenFinish then deactivates the hidden panels. Volumes are kept in PlayerPrefs and
 * MasterAudio. A track or tutorial choice reaches the Loading scene through a newly instantiated
 * SceneLoadParameters object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class MainMenuScreen : MonoBehaviour
{

	EventSystem _eventSystem;


	public GameObject buttonPlay;
	public GameObject buttonFirstPlayTutorial;
	public GameObject buttonVolume;
	public GameObject firstTrackButton;
	
	[Header("Sliders")]
	public Slider musicSlider;
	public Slider sfxSlider;
	
	
	[Header("Panels")]
	public uTools.uTweenPosition mainMenu;
	public uTools.uTweenPosition raceMenu;
	public uTools.uTweenPosition settingsMenu;
	public uTools.uTweenPosition leaderboardsMenu;
	public uTools.uTweenPosition tutorialMenu;
	public uTools.uTweenPosition creditsMenu;
	public uTools.uTweenPosition quitMenu;
	public uTools.uTweenPosition firstTimeMenu;
	public uTools.uTweenPosition creditsScroll;
	
	// can't select another menu whilst this is true
	bool inSubMenu;
	
	// stores where the player was when they opened an options menu. restore this on cancel (can open from different places with the same submenus)
	GameObject lastSelectedMainMenuObject;
	
	/// <summary>
	/// Set only when SetupPrefs finds no FirstTime value, which reads as 0. While set, Play shows
	/// the tutorial prompt instead of track selection.
	/// </summary>
	bool firstTimePlayer;
	bool blockInput;
	
	void Awake()
	{
		_eventSystem = FindObjectOfType<EventSystem>();
		// Gives controller navigation a starting point on the Play button.
		_eventSystem.SetSelectedGameObject(buttonPlay);

		// Removes any parameters object left over from a previous scene, so the next choice starts
		// from a new one.
		SceneLoadParameters sceneParams = FindObjectOfType<SceneLoadParameters>();
		if (sceneParams != null)
		{
			Destroy(sceneParams.gameObject);
		}
	}

    void Start()
    {
        //to combat weirdness with the event system
		Invoke("SetupPrefs", 0.1f);
    }

	void SetupPrefs()
	{
		// is it the player's first time?
		if (PlayerPrefs.GetInt("FirstTime") == 0)
		{
			// Marks the prefs as set up and starts both volumes at full, so the sliders below read
			// 1 instead of the missing-key default of 0.
			PlayerPrefs.SetInt("FirstTime", 1);
			PlayerPrefs.SetFloat("SFXVol", 1F);
			PlayerPrefs.SetFloat("MusicVol", 1F);
			
			firstTimePlayer = true;
		}

		// Both the sliders and MasterAudio take their levels from the stored prefs, so the saved
		// values set the audio before any slider moves.
		musicSlider.value = PlayerPrefs.GetFloat("MusicVol");
		sfxSlider.value = PlayerPrefs.GetFloat("SFXVol");
		MasterAudio.PlaylistMasterVolume = musicSlider.value;
		MasterAudio.MasterVolumeLevel = sfxSlider.value;
	}

	public void OnPlaySelect()
	{
		if (blockInput) { return; }
		
		// The first-time branch returns early and leaves inSubMenu as it was, so the back action
		// does not apply to the prompt.
		if (firstTimePlayer)
		{
			lastSelectedMainMenuObject = buttonPlay;
			firstTimeMenu.gameObject.SetActive(true);
			// Reverse play moves the main panel away and the target panel into place;
			// ReceiveButtonInput plays both forward to undo this.
			mainMenu.Play(uTools.PlayDirection.Reverse);
			firstTimeMenu.Play(uTools.PlayDirection.Reverse);
			TTSManager.Speak("It looks like this is your first time playing. Would you like to view the tutorial?", false);
			
			_eventSystem.enabled = true;
			_eventSystem.SetSelectedGameObject(buttonFirstPlayTutorial);
			
			return;
		}
		
		lastSelectedMainMenuObject = buttonPlay;
			
		raceMenu.gameObject.SetActive(true);
		mainMenu.Play(uTools.PlayDirection.Reverse);
		raceMenu.Play(uTools.PlayDirection.Reverse);
		
		TTSManager.Speak("Select a track.", false);
		
		_eventSystem.enabled = true;
		_eventSystem.SetSelectedGameObject(firstTrackButton);
		
		// Hides the first-time prompt when this call comes from OnFirstTimeCancel.
		firstTimeMenu.gameObject.SetActive(false);
	
		inSubMenu = true;
	}
	
	public void OnFirstTimeCancel()
	{
		// Clearing the flag first makes OnPlaySelect take the track-selection path, and it stays
		// cleared for the rest of this scene.
		firstTimePlayer = false;
		inSubMenu = true;
		OnPlaySelect();
	}
	
	public void OnFirstTimeSelect()
	{
		OnTutorialSelect();
	}
	
	public void OnTrackSelect(int id)
	{
	    // Any id other than 1 or 2 keeps MainMenu as the target.
	    TargetScene targetScene = TargetScene.MainMenu;
			switch(id)
			{
				case 1:
					targetScene = TargetScene.Track01;
					break;
				case 2:
					targetScene = TargetScene.Track02;
					break;
			}
		
			// DestroyImmediate removes the old object at once, so a later FindObjectOfType cannot
			// return it instead of the new one.
			SceneLoadParameters sceneParams = FindObjectOfType<SceneLoadParameters>();
			
			// destroy previous scene params
			if (sceneParams != null) { DestroyImmediate(sceneParams.gameObject); }
			
			// create a new scene params
			sceneParams = (Instantiate(Resources.Load("SceneLoadParameters"), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<SceneLoadParameters>();
			// The track and mode are stored on the new object before the switch to the Loading
			// scene.
			sceneParams.SetNewParams(targetScene, GameMode.Race);
			
			FindObjectOfType<PrineVia.TBSceneManager>().ChangeScene("Loading", true);
	}
	
	public void OnOptionsSelect()
	{
		if (blockInput) { return; }

		Debug.Log("Options Selected");
		// Options can be opened from more than one button, so the currently focused one is
		// remembered for the back action.
		lastSelectedMainMenuObject = _eventSystem.currentSelectedGameObject;
		
		settingsMenu.gameObject.SetActive(true);
		mainMenu.Play(uTools.PlayDirection.Reverse);
		settingsMenu.Play(uTools.PlayDirection.Reverse);
		
		_eventSystem.enabled = true;
		_eventSystem.SetSelectedGameObject(buttonVolume);
		
		inSubMenu = true;
	}
	
	public void OnMusicValChanged()
	{
	    // Applied at once and saved, so SetupPrefs restores it the next time the menu loads.
	    MasterAudio.PlaylistMasterVolume = musicSlider.value;
		PlayerPrefs.SetFloat("MusicVol", musicSlider.value);
	}
	
	public void OnSFXValChanged()
	{
		MasterAudio.MasterVolumeLevel = sfxSlider.value;
		PlayerPrefs.SetFloat("SFXVol", sfxSlider.value);

        // Plays a sound after the change, so the new effects volume can be heard.
        MasterAudio.PlaySound3DAtTransform("Message_Input", transform);
	}
	
	public void OnLeaderboardSelect()
	{
		if (blockInput) { return; }

		
        MasterAudio.PlaySound3DAtTransform("Menu_Forward", transform);
        leaderboardsMenu.gameObject.SetActive(true);
		Debug.Log("Leaderboards Selected");
		mainMenu.Play(uTools.PlayDirection.Reverse);
		leaderboardsMenu.Play(uTools.PlayDirection.Reverse);
		
		lastSelectedMainMenuObject = _eventSystem.currentSelectedGameObject;
		// UI navigation is off while the leaderboard panel is shown; the back action turns it on
		// again.
		_eventSystem.enabled = false;
		inSubMenu = true;
	}
	
	public void OnTutorialSelect()
	{
		if (blockInput) { return; }
		
		
		Debug.Log("Tutorial Selected");
		SceneLoadParameters sceneParams = (Instantiate(Resources.Load("SceneLoadParameters"), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<SceneLoadParameters>();
		// The tutorial always loads Track02 in Tutorial mode.
		sceneParams.SetNewParams(TargetScene.Track02, GameMode.Tutorial);
        
		FindObjectOfType<PrineVia.TBSceneManager>().ChangeScene("Loading", true);
	}
	
	public void OnCreditsSelect()
	{
		// Rewinds the scroll tween, so the credits start from their start position each time they
		// open.
		creditsScroll.SetCurrentValueToStart();
		creditsScroll.Play(uTools.PlayDirection.Forward);
		MasterAudio.PlaySound3DAtTransform("Menu_Forward", transform);
        creditsMenu.gameObject.SetActive(true);
		Debug.Log("Credits Selected");
		mainMenu.Play(uTools.PlayDirection.Reverse);
		creditsMenu.Play(uTools.PlayDirection.Reverse);
		
		lastSelectedMainMenuObject = _eventSystem.currentSelectedGameObject;
		_eventSystem.enabled = false;
		inSubMenu = true;
	}
	
	public void OnQuitSelect()
	{
        Debug.Log("Quit Selected");
        Debug.Log("[PlatformUI-ConfirmQuit] Showing @ " + Time.time);
        OVRManager.PlatformUIConfirmQuit();
	}
	
	public void ReceiveButtonInput(PrineVia.TBInputType Action)
	{
		// Any input while inSubMenu plays the back sound, but only Action2 closes the menus.
		if (inSubMenu)
		{
			if (Action == PrineVia.TBInputType.Action2)
			{
				// Plays these panels forward whether or not they are open; the tutorial, quit and
				// first-time panels are not touched.
				creditsMenu.Play(uTools.PlayDirection.Forward);
				settingsMenu.Play(uTools.PlayDirection.Forward);
				leaderboardsMenu.Play(uTools.PlayDirection.Forward);
				mainMenu.Play(uTools.PlayDirection.Forward);
				raceMenu.Play(uTools.PlayDirection.Forward);
				
				_eventSystem.enabled = true;
				_eventSystem.SetSelectedGameObject(lastSelectedMainMenuObject);
				inSubMenu = false;
				
				
			}
			MasterAudio.PlaySound3DAtTransform("Menu_Back", transform);
		}
		
	}

	
	public void OnTweenFinish()
	{
		// Runs when a tween ends. Panels are deactivated only after returning to the main menu, so
		// an open sub-panel stays active.
		if(!inSubMenu) 
		{    
			creditsMenu.gameObject.SetActive(false);
			leaderboardsMenu.gameObject.SetActive(false);
			raceMenu.gameObject.SetActive(false);
			
		}
		// The first-time prompt stays active only while the first-time flag is still set.
		if (!firstTimePlayer) { firstTimeMenu.gameObject.SetActive(false); }
	}
}
