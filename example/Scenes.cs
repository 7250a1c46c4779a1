// The game's scenes in build order, each built as Unity would load it: the objects that the
// scripts look up, with the fields that the inspector would set and the UI callbacks it would wire.
using PrineVia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uTools;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Splash", Splash);
		Host.RegisterScene("MainMenu", MainMenu);
	}

	// ---- Scenes ----

	static void Splash()
	{
		Common(false);
		GameObject logo = Obj("SplashCanvas");
		logo.AddComponent<Canvas>();
		Label("Title", logo.transform, "SMS Racing");
		TBSplashLoader loader = Obj("SplashLoader").AddComponent<TBSplashLoader>();
		loader.sceneName = "MainMenu";
		loader.sceneContainer = logo;
	}

	static void MainMenu()
	{
		EventSystem eventSystem = Common(true);

		Obj("Phone").AddComponent<Phone>().phoneType = PhoneType.MainMenu;
		GameObject.Find("Phone").AddComponent<PhoneInput>();

		GameObject menuObject = Obj("MainMenuScreen");
		menuObject.AddComponent<Canvas>();
		MainMenuScreen menu = menuObject.AddComponent<MainMenuScreen>();
		Transform root = menuObject.transform;

		menu.mainMenu = Panel("MainPanel", root, new Vector3(-800, 0, 0), Vector3.zero, true);
		menu.mainMenu.onFinished.AddListener(menu.OnTweenFinish);
		Button play = MakeButton("Play", menu.mainMenu.transform, menu.OnPlaySelect);
		Button options = MakeButton("Options", menu.mainMenu.transform, menu.OnOptionsSelect);
		Button leaderboards = MakeButton("Leaderboards", menu.mainMenu.transform, menu.OnLeaderboardSelect);
		Button tutorial = MakeButton("Tutorial", menu.mainMenu.transform, menu.OnTutorialSelect);
		Button credits = MakeButton("Credits", menu.mainMenu.transform, menu.OnCreditsSelect);
		Button quit = MakeButton("Quit", menu.mainMenu.transform, menu.OnQuitSelect);
		Chain(play, options, leaderboards, tutorial, credits, quit);
		menu.buttonPlay = play.gameObject;
		eventSystem.firstSelectedGameObject = play.gameObject;

		menu.raceMenu = Panel("RacePanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		Button track1 = MakeButton("Track 1", menu.raceMenu.transform, () => menu.OnTrackSelect(1));
		Button track2 = MakeButton("Track 2", menu.raceMenu.transform, () => menu.OnTrackSelect(2));
		Chain(track1, track2);
		menu.firstTrackButton = track1.gameObject;

		menu.firstTimeMenu = Panel("FirstTimePanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		Label("Question", menu.firstTimeMenu.transform, "View the tutorial?");
		Button yes = MakeButton("Yes", menu.firstTimeMenu.transform, menu.OnFirstTimeSelect);
		Button no = MakeButton("No", menu.firstTimeMenu.transform, menu.OnFirstTimeCancel);
		Chain(yes, no);
		menu.buttonFirstPlayTutorial = yes.gameObject;

		menu.settingsMenu = Panel("SettingsPanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		menu.musicSlider = MakeSlider("Music Volume", menu.settingsMenu.transform, menu.OnMusicValChanged);
		menu.sfxSlider = MakeSlider("SFX Volume", menu.settingsMenu.transform, menu.OnSFXValChanged);
		Chain(menu.musicSlider, menu.sfxSlider);
		menu.buttonVolume = menu.musicSlider.gameObject;

		menu.creditsMenu = Panel("CreditsPanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		menu.creditsScroll = Panel("CreditsScroll", menu.creditsMenu.transform, new Vector3(0, -400, 0), new Vector3(0, 400, 0), true);
		menu.creditsScroll.duration = 20f;
		Label("CreditsText", menu.creditsScroll.transform, "SMS Racing. Thanks for playing!");

		menu.leaderboardsMenu = Panel("LeaderboardsPanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		dreamloLeaderBoard server = Obj("dreamloPrefab").AddComponent<dreamloLeaderBoard>();
		ScreenLeaderboard board1 = Leaderboard("Leaderboard1", menu.leaderboardsMenu.transform, 1, "Track 1");
		ScreenLeaderboard board2 = Leaderboard("Leaderboard2", menu.leaderboardsMenu.transform, 2, "Track 2");
		board1.otherBoardLink = board2.gameObject;
		board2.otherBoardLink = board1.gameObject;
		board2.gameObject.SetActive(false);

		GameObject help = Obj("HelpMenu");
		help.AddComponent<Canvas>();
		help.AddComponent<CanvasGroup>();
		uTweenAlpha helpFade = help.AddComponent<uTweenAlpha>();
		helpFade.duration = 0.5f;
		HelpMenu helpMenu = help.AddComponent<HelpMenu>();
		helpFade.onFinished.AddListener(helpMenu.OnTweenFinished);
		Label("HelpText", help.transform, "Select    Back");
		for (int i = 0; i < 4; i++)
		{
			GameObject icon = Obj("Action" + (i + 1) + "Icon", help.transform);
			icon.AddComponent<Image>();
			icon.AddComponent<TBControllerButtons>().button = (TBControllerButtons.actionButton)i;
		}

		GameObject detect = Obj("DetectGamepadScreen");
		detect.AddComponent<Canvas>();
		DetectGamepadScreen detectScreen = detect.AddComponent<DetectGamepadScreen>();
		detectScreen._tweenPosition = detect.AddComponent<uTweenPosition>();
		detectScreen._tweenPosition.from = new Vector3(0, -600, 0);
		detectScreen._tweenPosition.factor = 1f;
		detectScreen._tweenPosition.onFinished.AddListener(detectScreen.OnTweenFinished);
		Label("ConnectText", detect.transform, "Please connect a gamepad");

		Driver();
	}

	// ---- Parts ----

	// Every scene: the managers, the camera rig with a screen fade on each eye, and the UI's event system.
	static EventSystem Common(bool withUI)
	{
		Obj("TBManagers").AddComponent<TBManagers>();
		GameObject rig = Obj("TBCameraRig");
		rig.AddComponent<TBCameraRig>();
		Obj("LeftEyeAnchor", rig.transform).AddComponent<TBScreenFade>();
		Obj("CenterEyeAnchor", rig.transform);
		Obj("RightEyeAnchor", rig.transform).AddComponent<TBScreenFade>();
		if (!withUI) return null;
		GameObject es = Obj("EventSystem");
		EventSystem eventSystem = es.AddComponent<EventSystem>();
		es.AddComponent<GearVRInputModule>().allowActivationOnMobileDevice = true;
		return eventSystem;
	}

	// The player's hands holding the phone.
	static void Driver()
	{
		GameObject driver = Obj("PlayerAvatar");
		driver.AddComponent<PlayerHash>();
		driver.AddComponent<Animator>();
		driver.AddComponent<PlayerAnimationController>();
	}

	static ScreenLeaderboard Leaderboard(string name, Transform parent, int id, string track)
	{
		GameObject go = Obj(name, parent);
		ScreenLeaderboard board = go.AddComponent<ScreenLeaderboard>();
		board.leaderboardID = id;
		board.privateCode = board.publicCode = "track" + id;
		board.trackName = Label("TrackName", go.transform, track);
		board.personalBestLapTime = Label("PersonalBest", go.transform, "");
		board.playerRank = Label("PlayerRank", go.transform, "");
		board.totalPlayers = Label("TotalPlayers", go.transform, "");
		board.worldBestLapTime = Label("WorldBest", go.transform, "");
		board.loadingPanel = Obj("LoadingPanel", go.transform);
		Label("LoadingText", board.loadingPanel.transform, "Loading...");
		board.noConnectionPanel = Obj("NoConnectionPanel", go.transform);
		Label("NoConnectionText", board.noConnectionPanel.transform, "No connection");
		return board;
	}

	// A panel that slides between two places; factor 1 is where the tween ends.
	static uTweenPosition Panel(string name, Transform parent, Vector3 from, Vector3 to, bool active)
	{
		GameObject go = Obj(name, parent);
		uTweenPosition tween = go.AddComponent<uTweenPosition>();
		tween.from = from;
		tween.to = to;
		tween.duration = 0.5f;
		tween.factor = 1f;
		go.transform.localPosition = to;
		go.SetActive(active);
		return tween;
	}

	static Button MakeButton(string name, Transform parent, UnityAction onClick)
	{
		GameObject go = Obj(name, parent);
		Button button = go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		Label(name + " Label", go.transform, name);
		return button;
	}

	static Slider MakeSlider(string name, Transform parent, UnityAction onChanged)
	{
		GameObject go = Obj(name, parent);
		Slider slider = go.AddComponent<Slider>();
		slider.value = 1f;
		slider.onValueChanged.AddListener(v => onChanged());
		Label(name + " Label", go.transform, name);
		return slider;
	}

	// Explicit up and down neighbours, in order.
	static void Chain(params Selectable[] list)
	{
		for (int i = 0; i < list.Length; i++)
		{
			if (i > 0) list[i].navigation.selectOnUp = list[i - 1];
			if (i < list.Length - 1) list[i].navigation.selectOnDown = list[i + 1];
		}
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}
}
