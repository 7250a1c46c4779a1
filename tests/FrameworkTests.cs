using PrineVia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The framework's parts and scene components, each in a scene of its own as a scene would hold it.
public class FrameworkTests
{
	class Collectible : MonoBehaviour
	{
		public int collected;
		void CollectTBPickupItem() { collected++; }
	}

	static GameObject Obj(string name, Transform parent = null) { return Scenes.Obj(name, parent); }

	static Button MakeButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick) { return Scenes.MakeButton(name, parent, onClick); }

	static TBPauseMenu pauseMenu;
	static TBDebugMenu debugMenu;

	// A pause menu with its confirmation panel, a debug menu and a third-person camera and character.
	static void Menus()
	{
		GameObject pause = Obj("PauseMenu");
		pause.AddComponent<Animator>();
		pause.AddComponent<CanvasGroup>();
		pause.AddComponent<TBFollowPanel>();
		pauseMenu = pause.AddComponent<TBPauseMenu>();
		GameObject body = Obj("Body", pause.transform);
		body.AddComponent<Canvas>();
		Button resume = MakeButton("ResumeButton", body.transform, pauseMenu.OnResume);
		Button quit = MakeButton("QuitButton", body.transform, () => pauseMenu.RequestConfirmation("Quit"));
		resume.navigation.selectOnDown = quit;
		pauseMenu.confirmationPanel = Obj("ConfirmationPanel", body.transform);
		pauseMenu.confirmationText = Obj("ConfirmationText", pauseMenu.confirmationPanel.transform).AddComponent<Text>();
		Button cancel = MakeButton("CancelButton", pauseMenu.confirmationPanel.transform, pauseMenu.CancelAction);
		cancel.navigation.selectOnDown = MakeButton("ConfirmButton", pauseMenu.confirmationPanel.transform, pauseMenu.ConfirmAction);

		GameObject debug = Obj("DebugMenu");
		debug.AddComponent<CanvasGroup>();
		debugMenu = debug.AddComponent<TBDebugMenu>();
		MakeButton("Toggle Invulnerable", debug.transform, () => { }).gameObject.SetActive(false);

		Obj("FollowCam").AddComponent<TB3rdPersonFollowCam>();
		GameObject character = Obj("Character");
		character.AddComponent<TBThirdPersonCharacterController>();
		character.AddComponent<TBThirdPersonCharacterInput>();
	}

	[Fact]
	public void StartTogglesThePauseMenuAndSelectTheDebugMenu()
	{
		Play.Scene(Menus);
		Assert.False(GameObject.Find("EventSystem"));
		Play.Lines("press Start");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pauseMenu.transform.GetChild(0).GetComponent<Canvas>().enabled);
		Assert.False(pauseMenu.GetComponent<Animator>().GetBool("MenuActive"));
		Assert.False(Play.Get<TB3rdPersonFollowCam>("FollowCam").enabled);
		Assert.False(Play.Get<TBThirdPersonCharacterInput>("Character").enabled);
		Assert.Equal("ResumeButton", Play.Selected());

		Play.Lines("press Start", "wait 0.6");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pauseMenu.transform.GetChild(0).GetComponent<Canvas>().enabled);
		Assert.True(Play.Get<TB3rdPersonFollowCam>("FollowCam").enabled);
		Assert.True(Play.Get<TBThirdPersonCharacterInput>("Character").enabled);

		Play.Lines("press Select", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("Toggle Invulnerable"));
		Assert.Equal(1f, debugMenu.GetComponent<CanvasGroup>().alpha);
		Play.Lines("press Select", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameObject.Find("Toggle Invulnerable"));
		Assert.Equal(0f, debugMenu.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void PauseAndDebugRequestsAreIgnoredWithoutTheirMenus()
	{
		Play.Scene(() => { });
		Play.Lines("press Start", "press Select");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseMenuQuitAsksForConfirmationThenLoadsTheMainMenu()
	{
		Play.Scene(Menus);
		Play.Lines("press Start", "press DPadDown", "press Action1");
		Assert.Equal("Are you sure you want to quit?", pauseMenu.confirmationText.text);
		Assert.False(pauseMenu.GetComponent<Animator>().GetBool("ConfirmActive"));
		Assert.Equal("CancelButton", Play.Selected());

		Play.Lines("press Action1");
		Assert.Equal("ResumeButton", Play.Selected());
		Play.Lines("press DPadDown", "press Action1", "press DPadDown", "press Action1", "wait 3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MenuButtonsChangeTheSceneThroughLoadingSceneResetAndQuit()
	{
		TBMenuButton reset = null;
		Play.Scene(() =>
		{
			Obj("Play").AddComponent<TBMenuButton>().value = "MainMenu";
			reset = Obj("Reset").AddComponent<TBMenuButton>();
			reset.buttonType = TBMenuButton.LookButtonType.ResetLevel;
		});
		Host.RegisterScene("LoadingScene", () => { Scenes.Common(true); Obj("AutoPlay").AddComponent<TBAutoPlayScene>().sceneName = ""; });
		Play.Lines("wait 0.1");
		reset.OnClick();
		Play.Lines("wait 2.5");
		Assert.Equal(2, Play.Count("[scene] Test"));

		Play.Get<TBMenuButton>("Play").OnClick();
		Play.Lines("wait 2.5");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Play.Until(() => Application.loadedLevelName == "MainMenu");

		Play.Scene(() => Obj("QuitGame").AddComponent<TBMenuButton>().buttonType = TBMenuButton.LookButtonType.QuitGame);
		Play.Get<TBMenuButton>("QuitGame").OnClick();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PanelsFollowTheCentreCameraAndButtonsFaceAwayFromTheRig()
	{
		Play.Scene(() =>
		{
			Obj("Panel").AddComponent<TBFollowPanel>().transform.position = new Vector3(5, 5, 5);
			Obj("Billboard").AddComponent<TBBillboardButton>().transform.position = new Vector3(3, 0, 0);
		});
		Transform panel = GameObject.Find("Panel").transform;
		Play.Lines("wait 5");
		Assert.True(Vector3.Distance(panel.position, new Vector3(0, 0, 0.5f)) < 1f);
		panel.GetComponent<TBFollowPanel>().ResetPosition();
		Assert.Equal(new Vector3(0, 0, 0.5f), panel.position);
		Assert.True(Vector3.Distance(new Vector3(1, 0, 0), GameObject.Find("Billboard").transform.forward) < 0.001f);
		Assert.Same(GameObject.Find("CenterEyeAnchor"), Play.Get<TBCameraRig>("TBCameraRig").GetCenterCamera());
	}

	[Fact]
	public void APickupIsDrawnToThePlayerOnTriggerAndCollectedOnCollision()
	{
		Play.Scene(() =>
		{
			Obj("Player").AddComponent<Collider>();
			GameObject coin = Obj("Coin");
			coin.transform.position = new Vector3(0, 0, 10);
			coin.AddComponent<TBPickupItem>().moveTowardsPlayer = true;
			coin.AddComponent<Collectible>();
		});
		Transform coin = GameObject.Find("Coin").transform;
		Play.Lines("wait 0.5");
		Assert.Equal(10f, coin.position.z);
		Play.Lines("trigger Player Coin", "wait 1");
		Assert.True(coin.position.z < 8f);
		Play.Lines("collide Player Coin");
		Assert.Equal(1, coin.GetComponent<Collectible>().collected);
		Assert.True(coin.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void BlobShadowsLieOnTheGroundBelow()
	{
		Play.Scene(() =>
		{
			GameObject ground = Obj("Ground");
			ground.AddComponent<Collider>().size = new Vector3(100, 1, 100);
			Obj("Ball").AddComponent<TBBlobShadow>().transform.position = new Vector3(0, 3, 0);
		});
		Play.Lines("wait 0.1");
		Transform ball = GameObject.Find("Ball").transform;
		Assert.Equal(2, ball.childCount);
		Assert.Equal(0.55f, ball.GetChild(0).position.y, 3);
		Assert.Equal(0.55f, ball.GetChild(1).position.y, 3);
	}

	[Fact]
	public void SceneComponentsScrollRotateLookRespawnShadowJumpAndGroup()
	{
		Material shadow = new Material();
		Play.Scene(() =>
		{
			GameObject water = Obj("Water");
			water.AddComponent<Renderer>();
			water.AddComponent<TBScrollTexture>().uvAnimationRate = new Vector2(0.5f, 0);
			Obj("Windmill").AddComponent<RotateObject>().axisSpeed = new Vector3(0, 90, 0);
			Obj("Head").AddComponent<MouseLook>();
			Spawner spawner = Obj("Ball").AddComponent<Spawner>();
			spawner.startPosition = new Vector3(0, 10, 0);
			spawner.underY = -5;
			Obj("Shadowed").AddComponent<PlayerShadow>().shadowMaterial = shadow;
			Obj("Exit").AddComponent<LevelJump>().levelName = "MainMenu";
			Obj("Group").AddComponent<qb_Group>();
		});
		Play.Lines("axis Mouse X 1", "wait 1");
		Assert.InRange(Play.Get<Renderer>("Water").materials[0].GetTextureOffset("_MainTex").x, 0.45f, 0.55f);
		Assert.InRange(GameObject.Find("Windmill").transform.localEulerAngles.y, 85f, 95f);
		Assert.InRange(GameObject.Find("Head").transform.localEulerAngles.y, 1f, 359f);

		Transform ball = GameObject.Find("Ball").transform;
		Assert.Equal(new Vector3(0, 10, 0), ball.position);
		ball.position = new Vector3(0, -6, 0);
		Play.Lines("wait 0.1");
		Assert.Equal(new Vector3(0, 10, 0), ball.position);

		GameObject.Find("Shadowed").transform.position = new Vector3(1, 2, 3);
		Play.Lines("wait 0.1");
		Assert.Equal(new Vector4(1, 0, 3, 0), shadow.GetVector("_BallPos"));
		Assert.Equal(new Vector4(1, 12, 3, 0), shadow.GetVector("_LightPos"));
		Assert.Equal(new Vector3(1, 2, 0), TBHelpers.ClearZ(new Vector3(1, 2, 3)));

		qb_Group group = Play.Get<qb_Group>("Group");
		group.AddObject(ball.gameObject);
		group.CleanUp();
		Assert.False(GameObject.Find("Ball"));

		Play.Lines("trigger Windmill Exit", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
