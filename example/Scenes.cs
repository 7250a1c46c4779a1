// The game's scenes in build order, each built as Unity would load it: the objects that the
// scripts look up, with the fields that the inspector would set and the UI callbacks it would wire.
using PrineVia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uTools;

/// <summary>
/// Builds each scene the game can load by creating named GameObjects, adding the scripts'
/// components and filling the fields and UI listeners those scripts read. Register hands each
/// builder to Host under a scene name. Every builder starts with Common, which makes the managers
/// and the camera rig; if the scene has UI, it also makes an EventSystem and returns it so the
/// builder can pick the first selected button. The rest of the scene is assembled from small
/// helpers: Obj creates and parents an object, and Label, MakeButton, MakeSlider, Panel and Chain
/// are built on top of it. Scripts find many of these objects by name or type, so renaming one can
/// break a lookup.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Splash", Splash);
		Host.RegisterScene("MainMenu", MainMenu);
		Host.RegisterScene("Loading", Loading);
		// track_01 and track_02 share the Track builder, so both tracks get the same objects and
		// layout.
		Host.RegisterScene("track_01", Track);
		Host.RegisterScene("track_02", Track);
		Host.RegisterScene("Framework", Framework);
	}

	// ---- Scenes ----

	static void Splash()
	{
		// Splash has no UI, so Common returns null and the result is not kept.
		Common(false);
		GameObject logo = Obj("SplashCanvas");
		logo.AddComponent<Canvas>();
		Label("Title", logo.transform, "A VR racing game");
		// The loader is pointed at MainMenu and given the splash canvas as its container.
		TBSplashLoader loader = Obj("SplashLoader").AddComponent<TBSplashLoader>();
		loader.sceneName = "MainMenu";
		loader.sceneContainer = logo;
	}

	static void MainMenu()
	{
		// withUI is true, so this is a real EventSystem that can take a first selection below.
		EventSystem eventSystem = Common(true);

		Obj("Phone").AddComponent<Phone>().phoneType = PhoneType.MainMenu;
		// Finds the object created on the line above, the only one named Phone in this scene, so
		// Phone and PhoneInput sit on the same object.
		GameObject.Find("Phone").AddComponent<PhoneInput>();

		GameObject menuObject = Obj("MainMenuScreen");
		menuObject.AddComponent<Canvas>();
		MainMenuScreen menu = menuObject.AddComponent<MainMenuScreen>();
		Transform root = menuObject.transform;

		// The main panel slides from x -800 to 0 and starts active. Only this panel reports its
		// tween's end to the menu.
		menu.mainMenu = Panel("MainPanel", root, new Vector3(-800, 0, 0), Vector3.zero, true);
		menu.mainMenu.onFinished.AddListener(menu.OnTweenFinish);
		Button play = MakeButton("Play", menu.mainMenu.transform, menu.OnPlaySelect);
		Button options = MakeButton("Options", menu.mainMenu.transform, menu.OnOptionsSelect);
		Button leaderboards = MakeButton("Leaderboards", menu.mainMenu.transform, menu.OnLeaderboardSelect);
		Button tutorial = MakeButton("Tutorial", menu.mainMenu.transform, menu.OnTutorialSelect);
		Button credits = MakeButton("Credits", menu.mainMenu.transform, menu.OnCreditsSelect);
		Button quit = MakeButton("Quit", menu.mainMenu.transform, menu.OnQuitSelect);
		// Gives vertical navigation from Play down to Quit in the order the buttons appear.
		Chain(play, options, leaderboards, tutorial, credits, quit);
		menu.buttonPlay = play.gameObject;
		// Gamepad navigation in the menu starts on Play.
		eventSystem.firstSelectedGameObject = play.gameObject;

		// This and the later panels slide from 0 to x 800 and start inactive. Panel places each at
		// its end point, 800, until a tween moves it.
		menu.raceMenu = Panel("RacePanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		// Each lambda captures the menu and passes its track number, 1 or 2.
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
		// Sliders are Selectables, so Chain links them like buttons and the music slider sits
		// above the SFX slider.
		Chain(menu.musicSlider, menu.sfxSlider);
		menu.buttonVolume = menu.musicSlider.gameObject;

		menu.creditsMenu = Panel("CreditsPanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		// Nested in the credits panel, it scrolls from y -400 to 400 over 20 seconds. It is marked
		// active, but it shows only while its parent panel is active.
		menu.creditsScroll = Panel("CreditsScroll", menu.creditsMenu.transform, new Vector3(0, -400, 0), new Vector3(0, 400, 0), true);
		menu.creditsScroll.duration = 20f;
		Label("CreditsText", menu.creditsScroll.transform, "Thanks for playing!");

		menu.leaderboardsMenu = Panel("LeaderboardsPanel", root, Vector3.zero, new Vector3(800, 0, 0), false);
		dreamloLeaderBoard server = Obj("dreamloPrefab").AddComponent<dreamloLeaderBoard>();
		// Each board gets its id and track name. The two boards point at each other, and the
		// second is hidden so only Track 1's shows at first.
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
		// Makes Action1Icon to Action4Icon. The cast uses i, 0 to 3, as the enum's underlying
		// value.
		for (int i = 0; i < 4; i++)
		{
			GameObject icon = Obj("Action" + (i + 1) + "Icon", help.transform);
			icon.AddComponent<Image>();
			icon.AddComponent<TBControllerButtons>().button = (TBControllerButtons.actionButton)i;
		}

		GameObject detect = Obj("DetectGamepadScreen");
		detect.AddComponent<Canvas>();
		DetectGamepadScreen detectScreen = detect.AddComponent<DetectGamepadScreen>();
		// With factor 1 the tween starts at its end rather than at from, y -600. Its finish goes
		// to the screen's OnTweenFinished.
		detectScreen._tweenPosition = detect.AddComponent<uTweenPosition>();
		detectScreen._tweenPosition.from = new Vector3(0, -600, 0);
		detectScreen._tweenPosition.factor = 1f;
		detectScreen._tweenPosition.onFinished.AddListener(detectScreen.OnTweenFinished);
		Label("ConnectText", detect.transform, "Please connect a gamepad");

		Driver();
	}

	static void Loading()
	{
		Common(true);
		GameObject canvas = Obj("LoadingCanvas");
		canvas.AddComponent<Canvas>();
		Label("LoadingText", canvas.transform, "Loading...");
		TBAutoPlayScene autoPlay = Obj("AutoPlay").AddComponent<TBAutoPlayScene>();
		autoPlay.sceneName = "";
		// The progress slider is a child of the loading canvas, which lets the host's screen check
		// treat it as under a canvas.
		autoPlay.slider = Obj("ProgressSlider", canvas.transform).AddComponent<Slider>();
	}

	// Both tracks: the race, the phone in the car, the tutorial, the player's car and two AI drivers.
	static void Track()
	{
		Common(true);

		GameObject phone = Obj("Phone");
		phone.AddComponent<Canvas>();
		phone.AddComponent<Phone>().phoneType = PhoneType.Race;
		phone.AddComponent<PhoneInput>();
		// The status bar's clock, battery and signal are UILabel and UISprite children of the
		// phone.
		StatusBar status = phone.AddComponent<StatusBar>();
		status.clockLabel = Obj("Clock", phone.transform).AddComponent<UILabel>();
		status.batterySprite = Obj("Battery", phone.transform).AddComponent<UISprite>();
		status.cellSignal = Obj("Signal", phone.transform).AddComponent<UISprite>();

		GameObject notice = Obj("WidgetNotification", phone.transform);
		notice.AddComponent<Canvas>();
		notice.AddComponent<CanvasGroup>();
		uTweenAlpha noticeFade = notice.AddComponent<uTweenAlpha>();
		// The notification's scale tween starts from zero. Only the alpha tween's finish is sent
		// to the widget.
		notice.AddComponent<uTweenScale>().from = Vector3.zero;
		WidgetNotification widget = notice.AddComponent<WidgetNotification>();
		noticeFade.onFinished.AddListener(widget.OnTweenFinished);
		widget._image = Obj("NotificationIcon", notice.transform).AddComponent<Image>();
		widget._label = Label("NotificationLabel", notice.transform, "");
		widget._labelSecondary = Label("NotificationSecondLine", notice.transform, "");

		// The container is given its two screens: the idle screen as a GameObject and the messages
		// screen through its position tween.
		ScreenContainer container = Obj("ScreenContainer", phone.transform).AddComponent<ScreenContainer>();

		GameObject idle = Obj("ScreenIdle", container.transform);
		// The idle canvas is kept so ScreenResults can refer to it further down.
		Canvas idleCanvas = idle.AddComponent<Canvas>();
		ScreenIdle screenIdle = idle.AddComponent<ScreenIdle>();
		container._idleScreen = idle;
		screenIdle.lapTimeText = Label("LapTime", idle.transform, "");
		screenIdle.lapTimeMilliseconds = Label("LapTimeMilliseconds", idle.transform, "");
		screenIdle.position = Label("Placement", idle.transform, "");
		screenIdle.lapCount = Label("LapCount", idle.transform, "Lap 1");
		screenIdle.lapTotal = Label("LapTotal", idle.transform, "of 3");
		// Three friend-lost marks, FriendLost1 to FriendLost3, all start hidden.
		screenIdle.friendFails = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			screenIdle.friendFails[i] = Obj("FriendLost" + (i + 1), idle.transform);
			screenIdle.friendFails[i].AddComponent<Image>();
			screenIdle.friendFails[i].SetActive(false);
		}
		screenIdle.pauseCanvas = Obj("PauseCanvas", idle.transform).AddComponent<Canvas>();
		// The canvas starts disabled. Program's Visible returns false for any Text under a
		// disabled Canvas, so the screen command prints neither "Paused" nor these buttons until
		// the canvas is enabled.
		screenIdle.pauseCanvas.enabled = false;
		Label("PausedText", screenIdle.pauseCanvas.transform, "Paused");
		Button resume = MakeButton("Resume", screenIdle.pauseCanvas.transform, screenIdle.OnResume);
		Button restart = MakeButton("Restart", screenIdle.pauseCanvas.transform, screenIdle.OnRestart);
		Button quit = MakeButton("Quit", screenIdle.pauseCanvas.transform, screenIdle.OnQuit);
		Chain(resume, restart, quit);
		screenIdle.defaultPauseButton = resume.gameObject;
		screenIdle.failCanvas = Obj("FailCanvas", idle.transform).AddComponent<Canvas>();
		screenIdle.failCanvas.enabled = false;
		Label("FailText", screenIdle.failCanvas.transform, "Too many friends lost");
		// The fail screen reuses the pause handlers: Try Again calls OnRestart and Main Menu calls
		// OnQuit.
		Button failRestart = MakeButton("Try Again", screenIdle.failCanvas.transform, screenIdle.OnRestart);
		Button failQuit = MakeButton("Main Menu", screenIdle.failCanvas.transform, screenIdle.OnQuit);
		Chain(failRestart, failQuit);
		screenIdle.defaultFailButton = failRestart.gameObject;

		GameObject messages = Obj("MessagesScreen", container.transform);
		MessagesScreen messagesScreen = messages.AddComponent<MessagesScreen>();
		messages.AddComponent<MessageGenerator>();
		container._messagesScreen = messages.AddComponent<uTweenPosition>();
		// The messages screen slides in from x 391 over 0.3 seconds.
		container._messagesScreen.from = new Vector3(391, 0, 0);
		container._messagesScreen.duration = 0.3f;
		messagesScreen.NPCmessage = Label("FriendMessage", messages.transform, "");

		GameObject inputPanel = Obj("MessageInput", messages.transform);
		MessageInput input = inputPanel.AddComponent<MessageInput>();
		inputPanel.AddComponent<uTweenPosition>().from = new Vector3(0, -200, 0);
		messagesScreen._messageInput = input;
		input.targetMessageExample = Label("Reply", inputPanel.transform, "");
		input.targetMessageProgress = Label("ReplyTyped", inputPanel.transform, "");
		// Both arrays hold four entries, indexed 0 to 3, filled by the loop for Key1 to Key4. Each
		// key is an Image with a letter label as its child.
		input.actionLabels = new Text[4];
		input.actionSprites = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject key = Obj("Key" + (i + 1), inputPanel.transform);
			input.actionSprites[i] = key.AddComponent<Image>();
			input.actionLabels[i] = Label("Key" + (i + 1) + "Letter", key.transform, "");
		}
		input._sendSprite = Obj("SendIcon", inputPanel.transform);
		input._sendSprite.AddComponent<Image>();
		Label("SendText", input._sendSprite.transform, "Send");
		// The send icon stays hidden until the input shows it.
		input._sendSprite.SetActive(false);

		GameObject timerObject = Obj("MessageTimer", messages.transform);
		MessageTimer timer = timerObject.AddComponent<MessageTimer>();
		input._timer = timer;
		timer.fillSpriteBG = Obj("TimerFill", timerObject.transform).AddComponent<Image>();
		timer.timeLabel = Label("TimerLabel", timerObject.transform, "");
		// The timer label's scale tween starts from 1.5 times its size.
		timer.timeLabel.gameObject.AddComponent<uTweenScale>().from = new Vector3(1.5f, 1.5f, 1.5f);

		GameObject results = Obj("ScreenResults", phone.transform);
		results.AddComponent<Canvas>();
		ScreenResults screenResults = results.AddComponent<ScreenResults>();
		screenResults.idleCanvas = idleCanvas;
		screenResults.placementText = Label("ResultPlacement", results.transform, "");
		screenResults.messagesSent = Label("ResultMessagesSent", results.transform, "");
		screenResults.fastestLap = Label("ResultFastestLap", results.transform, "");
		Label("ResultHint", results.transform, "Press Start to continue");

		Tutorial();

		GameObject race = Obj("RaceManager");
		// Three laps, which matches the "of 3" label on the idle screen.
		race.AddComponent<RaceManager>().laps = 3;
		race.AddComponent<RaceTimeManager>();
		GameObject laps = Obj("LapManager");
		laps.AddComponent<LapManager>();
		// Four corners of a 100-unit square. Because LapManager numbers checkpoints in child
		// order, this array order is the lap's order: (0,0,100), then (100,0,100), (100,0,0) and
		// (0,0,0).
		Vector3[] checkpoints = { new Vector3(0, 0, 100), new Vector3(100, 0, 100), new Vector3(100, 0, 0), new Vector3(0, 0, 0) };
		foreach (Vector3 at in checkpoints)
		{
			GameObject checkpoint = Obj("Checkpoint", laps.transform);
			checkpoint.transform.position = at;
			checkpoint.AddComponent<Collider>().isTrigger = true;
			checkpoint.AddComponent<CheckpointTrigger>();
		}

		// The player starts at (0,0,-5), between the AI cars at x -4 and x 4 on the same row.
		GameObject player = CarBody("Player", new Vector3(0, 0, -5));
		// The Player tag marks this car for any script that looks the player up by tag.
		player.tag = "Player";
		player.AddComponent<PlayerCarControls>();
		// Only the player's LapTracker is marked as the player car, so RacePlacementTracker sends
		// this car's placement to the phone.
		player.AddComponent<LapTracker>().isPlayerCar = true;
		player.AddComponent<RacePlacementTracker>();
		Obj("EngineSound", player.transform).AddComponent<AudioSource>();
		player.AddComponent<PlayerCarAudio>();

		// The first AI car is the better driver (0.8) and the worse texter (0.3); the second is
		// the reverse.
		AICar("AICar1", new Vector3(-4, 0, -5), 0.8f, 0.3f);
		AICar("AICar2", new Vector3(4, 0, -5), 0.4f, 0.7f);

		Driver();
		Obj("Fog").AddComponent<Fog>().fogColor = new Color(0.6f, 0.7f, 0.8f);
		GameObject sky = Obj("Skybox");
		sky.AddComponent<SkyboxController>();
		// The sky dome is created inactive under the skybox.
		Obj("SkyDome", sky.transform).SetActive(false);
	}

	/// <summary>
	/// Parts shared by the player and AI cars: the car, a body, a collider and the sample car
	/// controller that PlayerCarControls and CarAIControl drive.
	/// </summary>
	static GameObject CarBody(string name, Vector3 position)
	{
		GameObject car = Obj(name);
		car.transform.position = position;
		car.AddComponent<Car>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		car.AddComponent<UnitySampleAssets.Vehicles.Car.CarController>();
		return car;
	}

	static void AICar(string name, Vector3 position, float drivingSkill, float textingSkill)
	{
		GameObject car = CarBody(name, position);
		car.AddComponent<UnitySampleAssets.Vehicles.Car.CarAIControl>();
		DriverAI driver = car.AddComponent<DriverAI>();
		driver.drivingSkillLevel = drivingSkill;
		driver.textingSkillLevel = textingSkill;
		// The message bubble is a hidden child of the car, for DriverAI to show.
		driver.messageIndicatorBubble = Obj("MessageBubble", car.transform);
		driver.messageIndicatorBubble.SetActive(false);
		// isPlayerCar is left unset here, while Track sets it true for the player's car.
		car.AddComponent<LapTracker>();
		car.AddComponent<RacePlacementTracker>();
	}

	// The tutorial's panels, shown one at a time.
	static void Tutorial()
	{
		GameObject go = Obj("TutorialScreens");
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasGroup>();
		// The tutorial fades in and out over 0.5 seconds.
		go.AddComponent<uTweenAlpha>().duration = 0.5f;
		TutorialScreens tutorial = go.AddComponent<TutorialScreens>();
		// Each field gets a hidden panel whose text label is named after the panel plus "Text",
		// such as WelcomeText.
		tutorial.welcome = TutorialPanel(go, "Welcome", "Welcome. Look down at your phone.");
		tutorial.messageIntro = TutorialPanel(go, "MessageIntro", "You have received a message.");
		tutorial.targetResponse = TutorialPanel(go, "TargetResponse", "This is your response.");
		tutorial.targetResponse2 = TutorialPanel(go, "TargetResponse2", "Respond using the provided text.");
		tutorial.controllerDiagram = TutorialPanel(go, "ControllerDiagram", "Type with the face buttons.");
		tutorial.sendInstructions = TutorialPanel(go, "SendInstructions", "Press the bottom button to send.");
		tutorial.timerNotice = TutorialPanel(go, "TimerNotice", "Respond within ten seconds.");
		tutorial.failureExplanation = TutorialPanel(go, "FailureExplanation", "You didn't respond in time. Try again.");
		tutorial.textResponsibly = TutorialPanel(go, "TextResponsibly", "Friends are lost forever.");
		tutorial.goodJobPanel = TutorialPanel(go, "GoodJob", "Good job!");
		tutorial.badInput = TutorialPanel(go, "BadInput", "Errors take time off the clock.");
		tutorial.tutorialComplete = TutorialPanel(go, "TutorialComplete", "Training complete.");
		tutorial.drivingSteer = TutorialPanel(go, "DrivingSteer", "Steer with the left stick.");
		tutorial.drivingMove = TutorialPanel(go, "DrivingMove", "Accelerate and brake with the bumpers.");
		tutorial.drivingEyes = TutorialPanel(go, "DrivingEyes", "Keep your eyes on the phone.");
	}

	static GameObject TutorialPanel(GameObject parent, string name, string text)
	{
		GameObject panel = Obj(name, parent.transform);
		Label(name + "Text", panel.transform, text);
		// The panel is hidden at creation; TutorialScreens shows them.
		panel.SetActive(false);
		return panel;
	}

	// The framework's parts and the scene components that the game's scenes don't hold, once each:
	// Start opens the pause menu (with the menu buttons below Resume and Quit), Select the debug menu.
	static void Framework()
	{
		Common(true);

		GameObject pause = Obj("PauseMenu");
		pause.AddComponent<Animator>();
		pause.AddComponent<CanvasGroup>();
		TBPauseMenu pauseMenu = pause.AddComponent<TBPauseMenu>();
		GameObject body = Obj("Body", pause.transform);
		body.AddComponent<Canvas>();
		Button resume = MakeButton("ResumeButton", body.transform, pauseMenu.OnResume);
		// Quit does not quit right away. It asks for confirmation with the action name "Quit".
		Button quit = MakeButton("QuitButton", body.transform, () => pauseMenu.RequestConfirmation("Quit"));
		Button mainMenu = MenuButton("Main Menu", body.transform, TBMenuButton.LookButtonType.SceneChange);
		// A SceneChange button takes its scene name from value.
		mainMenu.GetComponent<TBMenuButton>().value = "MainMenu";
		// The pause menu's order from top to bottom is Resume, Quit, Main Menu, Reset Level, Quit
		// Game.
		Chain(resume, quit, mainMenu, MenuButton("Reset Level", body.transform, TBMenuButton.LookButtonType.ResetLevel),
			MenuButton("Quit Game", body.transform, TBMenuButton.LookButtonType.QuitGame));
		pauseMenu.confirmationPanel = Obj("ConfirmationPanel", body.transform);
		pauseMenu.confirmationText = Label("ConfirmationText", pauseMenu.confirmationPanel.transform, "");
		// On the confirmation panel, Cancel sits above Confirm.
		Chain(MakeButton("CancelButton", pauseMenu.confirmationPanel.transform, pauseMenu.CancelAction),
			MakeButton("ConfirmButton", pauseMenu.confirmationPanel.transform, pauseMenu.ConfirmAction));

		GameObject debug = Obj("DebugMenu");
		debug.AddComponent<Canvas>();
		debug.AddComponent<CanvasGroup>();
		debug.AddComponent<TBDebugMenu>();
		// The debug button is created hidden and does nothing when clicked.
		MakeButton("Toggle Invulnerable", debug.transform, () => { }).gameObject.SetActive(false);

		// The third-person character is the player that the pickup is drawn to.
		Obj("FollowCam").AddComponent<TB3rdPersonFollowCam>();
		GameObject player = Obj("Player");
		player.AddComponent<Collider>();
		player.AddComponent<TBThirdPersonCharacterController>();
		player.AddComponent<TBThirdPersonCharacterInput>();
		GameObject coin = Obj("Coin");
		coin.transform.position = new Vector3(0, 0, 10);
		// The coin sits 10 units ahead of the origin and is set to move towards the player.
		coin.AddComponent<TBPickupItem>().moveTowardsPlayer = true;
		coin.AddComponent<Collectible>();

		Obj("Panel").AddComponent<TBFollowPanel>().transform.position = new Vector3(5, 5, 5);
		Obj("Billboard").AddComponent<TBBillboardButton>().transform.position = new Vector3(3, 0, 0);
		Obj("Helpers").AddComponent<TBHelpers>();

		GameObject ground = Obj("Ground");
		// A flat 100 by 100 collider that is 1 unit thick. Its renderer's material is kept for the
		// ball's shadow below.
		ground.AddComponent<Collider>().size = new Vector3(100, 1, 100);
		Material groundShader = ground.AddComponent<Renderer>().material;
		Obj("Balloon").AddComponent<TBBlobShadow>().transform.position = new Vector3(10, 3, 0);
		GameObject water = Obj("Water");
		water.AddComponent<Renderer>();
		// The texture scrolls at 0.5 along u only.
		water.AddComponent<TBScrollTexture>().uvAnimationRate = new Vector2(0.5f, 0);
		// Only the y component is non-zero, so the windmill turns about the vertical axis.
		Obj("Windmill").AddComponent<RotateObject>().axisSpeed = new Vector3(0, 90, 0);
		Obj("Head").AddComponent<MouseLook>();

		// A falling ball (the stand-in has no gravity, so it is given a speed) that respawns, with
		// its shadow on the ground's shader.
		Spawner spawner = Obj("Ball").AddComponent<Spawner>();
		// If its speed stays at 5 units a second, the ball takes 3 seconds, or 180 of the host's
		// 1/60 s frames, to drop from y 10 to below underY -5, and then it respawns.
		spawner.startPosition = new Vector3(-5, 10, 0);
		spawner.underY = -5;
		spawner.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0, -5, 0);
		spawner.gameObject.AddComponent<PlayerShadow>().shadowMaterial = groundShader;

		GameObject exit = Obj("Exit");
		exit.AddComponent<Collider>().isTrigger = true;
		// The exit is a trigger whose jump leads back to MainMenu.
		exit.AddComponent<LevelJump>().levelName = "MainMenu";
		qb_Group group = Obj("Rocks").AddComponent<qb_Group>();
		group.groupName = "Rocks";
		GameObject rock = Obj("Rock");
		rock.transform.position = new Vector3(-10, 0, 5);
		// Rock is a root object added to the Rocks group by reference.
		group.AddObject(rock);
	}

	// The smallest receiver of a pickup's collection: it logs it and removes the item.
	class Collectible : MonoBehaviour
	{
		/// <summary>
		/// Logs the collection and destroys the object it is on, which is the Coin in Framework.
		/// </summary>
		void CollectTBPickupItem()
		{
			Debug.Log("Collected " + name);
			Destroy(gameObject);
		}
	}

	// ---- Parts ----

	// A UI Button whose click carries out a TBMenuButton's action.
	static Button MenuButton(string name, Transform parent, TBMenuButton.LookButtonType type)
	{
		// The lambda reads action when the button is clicked, not when it is created, so it sees
		// the TBMenuButton assigned just after.
		TBMenuButton action = null;
		Button button = MakeButton(name, parent, () => action.OnClick());
		action = button.gameObject.AddComponent<TBMenuButton>();
		action.buttonType = type;
		return button;
	}

	// Every scene: the managers, the camera rig with a screen fade on each eye, and the UI's event system.
	static EventSystem Common(bool withUI)
	{
		// Only the eye anchors get screen fades. The centre anchor has none, and TBCameraRig finds
		// it by the exact name CenterEyeAnchor.
		Obj("TBManagers").AddComponent<TBManagers>();
		GameObject rig = Obj("TBCameraRig");
		rig.AddComponent<TBCameraRig>();
		Obj("LeftEyeAnchor", rig.transform).AddComponent<TBScreenFade>();
		Obj("CenterEyeAnchor", rig.transform);
		Obj("RightEyeAnchor", rig.transform).AddComponent<TBScreenFade>();
		// Without UI, no EventSystem is made and the caller gets null.
		if (!withUI) return null;
		GameObject es = Obj("EventSystem");
		EventSystem eventSystem = es.AddComponent<EventSystem>();
		es.AddComponent<GearVRInputModule>().allowActivationOnMobileDevice = true;
		return eventSystem;
	}

	// The player's hands holding the phone.
	static void Driver()
	{
		// Both MainMenu and Track add this avatar.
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
		// The public and private codes are the same string, such as "track1" for id 1.
		board.privateCode = board.publicCode = "track" + id;
		board.trackName = Label("TrackName", go.transform, track);
		board.personalBestLapTime = Label("PersonalBest", go.transform, "");
		board.playerRank = Label("PlayerRank", go.transform, "");
		board.totalPlayers = Label("TotalPlayers", go.transform, "");
		board.worldBestLapTime = Label("WorldBest", go.transform, "");
		// The loading and no-connection panels are both active when created; ScreenLeaderboard
		// decides which one shows.
		board.loadingPanel = Obj("LoadingPanel", go.transform);
		Label("LoadingText", board.loadingPanel.transform, "Loading...");
		board.noConnectionPanel = Obj("NoConnectionPanel", go.transform);
		Label("NoConnectionText", board.noConnectionPanel.transform, "No connection");
		return board;
	}

	// A panel that slides between two places; factor 1 is where the tween ends.
	static uTweenPosition Panel(string name, Transform parent, Vector3 from, Vector3 to, bool active)
	{
		// Example: MainPanel, from (-800,0,0) to zero, is placed at zero and starts on screen.
		// RacePanel, from zero to (800,0,0), is placed at x 800.
		GameObject go = Obj(name, parent);
		uTweenPosition tween = go.AddComponent<uTweenPosition>();
		tween.from = from;
		tween.to = to;
		tween.duration = 0.5f;
		tween.factor = 1f;
		// The position matches factor 1 before the tween first runs.
		go.transform.localPosition = to;
		go.SetActive(active);
		return tween;
	}

	/// <summary>
	/// The button's label shows its name and is called name plus " Label", so the screen command
	/// prints it as, for example, "Play Label: Play".
	/// </summary>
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
		// The slider starts at full, 1. The new value is dropped, so onChanged is called with no
		// argument.
		slider.value = 1f;
		slider.onValueChanged.AddListener(v => onChanged());
		Label(name + " Label", go.transform, name);
		return slider;
	}

	// Explicit up and down neighbours, in order.
	static void Chain(params Selectable[] list)
	{
		// Example with three items a, b, c: a goes down to b, b goes up to a and down to c, and c
		// goes up to b. The first item gets no up link, the last gets no down link, and a single
		// item gets neither.
		for (int i = 0; i < list.Length; i++)
		{
			if (i > 0) list[i].navigation.selectOnUp = list[i - 1];
			if (i < list.Length - 1) list[i].navigation.selectOnDown = list[i + 1];
		}
	}

	static Text Label(string name, Transform parent, string text)
	{
		// The label is a UI Text on a new object with the given name.
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// With no parent, the object is left at the root of the scene.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}
}
