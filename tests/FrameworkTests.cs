/*
 * Drives the example's Framework scene with scripted input lines and checks what the framework's
 * parts do: the pause and debug menus, the pause menu's quit confirmation and scene buttons,
 * follow panels and billboards, pickups, blob shadows and several scene components. Most tests
 * begin with Framework(), which loads the scene and steps the host once before any object is
 * looked up. The rest of a test is a run of Play.Lines commands (press, wait, axis, trigger,
 * collide) followed by asserts on the time scale, the selected object's name, component state and
 * the loaded level.
 */
using PrineVia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The framework's parts and scene components, in the example's Framework scene.
public class FrameworkTests
{
	/// <summary>
	/// Loads the Framework scene and advances it by one Host.Step before the test reads objects
	/// from it.
	/// </summary>
	static void Framework()
	{
		Play.Start("Framework");
		Host.Step();
	}

	[Fact]
	public void StartTogglesThePauseMenuAndSelectTheDebugMenu()
	{
		Framework();
		TBPauseMenu pauseMenu = Play.Get<TBPauseMenu>("PauseMenu");
		Assert.False(GameObject.Find("EventSystem"));
		Play.Lines("press Start");
		// The first Start pauses: time scale 0, the menu's first child canvas shown while the
		// animator's MenuActive bool is still false, the follow camera and player input disabled,
		// and ResumeButton selected.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pauseMenu.transform.GetChild(0).GetComponent<Canvas>().enabled);
		Assert.False(pauseMenu.GetComponent<Animator>().GetBool("MenuActive"));
		Assert.False(Play.Get<TB3rdPersonFollowCam>("FollowCam").enabled);
		Assert.False(Play.Get<TBThirdPersonCharacterInput>("Player").enabled);
		Assert.Equal("ResumeButton", Play.Selected());

		// A second Start resumes; the checks come after a 0.6 s wait, and the canvas, camera and
		// input are all back to their unpaused state.
		Play.Lines("press Start", "wait 0.6");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pauseMenu.transform.GetChild(0).GetComponent<Canvas>().enabled);
		Assert.True(Play.Get<TB3rdPersonFollowCam>("FollowCam").enabled);
		Assert.True(Play.Get<TBThirdPersonCharacterInput>("Player").enabled);

		CanvasGroup debugMenu = Play.Get<CanvasGroup>("DebugMenu");
		// Select opens the debug menu: time stops, the Toggle Invulnerable object exists and the
		// CanvasGroup alpha is 1 after 1 s; a second Select reverses all three.
		Play.Lines("press Select", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("Toggle Invulnerable"));
		Assert.Equal(1f, debugMenu.alpha);
		Play.Lines("press Select", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameObject.Find("Toggle Invulnerable"));
		Assert.Equal(0f, debugMenu.alpha);
	}

	[Fact]
	public void PauseAndDebugRequestsAreIgnoredWithoutTheirMenus()
	{
		// The Splash scene has neither menu, so Start and Select there leave the time scale at 1.
		Play.Start("Splash");
		Play.Lines("wait 0.1", "press Start", "press Select");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseMenuQuitAsksForConfirmationThenLoadsTheMainMenu()
	{
		Framework();
		TBPauseMenu pauseMenu = Play.Get<TBPauseMenu>("PauseMenu");
		// One DPadDown from Resume reaches Quit; Action1 on it fills the confirmation text and
		// selects CancelButton, while the ConfirmActive bool is still false at that point.
		Play.Lines("press Start", "press DPadDown", "press Action1");
		Assert.Equal("Are you sure you want to quit?", pauseMenu.confirmationText.text);
		Assert.False(pauseMenu.GetComponent<Animator>().GetBool("ConfirmActive"));
		Assert.Equal("CancelButton", Play.Selected());

		// Cancel puts the selection back on Resume; then Down and Action1 ask again, Down moves
		// from Cancel to the next button, and its Action1 loads MainMenu within 3 s with the time
		// scale back at 1.
		Play.Lines("press Action1");
		Assert.Equal("ResumeButton", Play.Selected());
		Play.Lines("press DPadDown", "press Action1", "press DPadDown", "press Action1", "wait 3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	// The menu buttons sit below Resume and Quit in the pause menu.
	static void MenuButton(int below)
	{
		Play.Lines("wait 0.1", "press Start");
		for (int i = 0; i < below; i++) Play.Lines("press DPadDown");
		Play.Lines("press Action1");
	}

	[Fact]
	public void MenuButtonsChangeTheSceneThroughLoadingResetAndQuit()
	{
		Framework();
		// Three down reloads this scene: after 2.5 s the [scene] Framework line has been printed
		// twice, once for the start and once for the reload.
		MenuButton(3);
		Play.Lines("wait 2.5");
		Assert.Equal(2, Play.Count("[scene] Framework"));

		// Two down goes through the Loading scene, which then moves on to MainMenu; Play.Until
		// waits for that second load.
		MenuButton(2);
		Play.Lines("wait 2.5");
		Assert.Equal("Loading", Application.loadedLevelName);
		Play.Until(() => Application.loadedLevelName == "MainMenu");

		Framework();
		// Four down reaches the button that asks the host to quit.
		MenuButton(4);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PanelsFollowTheCentreCameraAndButtonsFaceAwayFromTheRig()
	{
		Framework();
		Transform panel = GameObject.Find("Panel").transform;
		// After 5 s the panel has come within 1 unit of (0, 0, 0.5), and ResetPosition puts it
		// exactly there.
		Play.Lines("wait 5");
		Assert.True(Vector3.Distance(panel.position, new Vector3(0, 0, 0.5f)) < 1f);
		panel.GetComponent<TBFollowPanel>().ResetPosition();
		Assert.Equal(new Vector3(0, 0, 0.5f), panel.position);
		// The Billboard's forward ends within 0.001 of +x, and the rig's centre camera is the
		// CenterEyeAnchor object.
		Assert.True(Vector3.Distance(new Vector3(1, 0, 0), GameObject.Find("Billboard").transform.forward) < 0.001f);
		Assert.Same(GameObject.Find("CenterEyeAnchor"), Play.Get<TBCameraRig>("TBCameraRig").GetCenterCamera());
	}

	[Fact]
	public void APickupIsDrawnToThePlayerOnTriggerAndCollectedOnCollision()
	{
		Framework();
		Transform coin = GameObject.Find("Coin").transform;
		Rigidbody body = coin.GetComponent<Rigidbody>();
		Play.Lines("wait 0.5");
		// The coin stays at z 10 until the player's trigger, then is drawn toward the player,
		// below z 8 after 1 s.
		Assert.Equal(10f, coin.position.z);
		Play.Lines("trigger Player Coin", "wait 1");
		Assert.True(coin.position.z < 8f);
		// A collision collects the coin: the message is printed, its body is made kinematic and
		// the object is gone.
		Play.Lines("collide Player Coin", "wait 0.1");
		Assert.True(Play.Printed("Collected Coin"));
		Assert.True(body.isKinematic);
		Assert.False(GameObject.Find("Coin"));
	}

	[Fact]
	public void BlobShadowsLieOnTheGroundBelow()
	{
		Framework();
		Play.Lines("wait 0.1");
		Transform balloon = GameObject.Find("Balloon").transform;
		// Each of the balloon's two children sits at y 0.55, to three decimals, on the ground
		// below it.
		Assert.Equal(2, balloon.childCount);
		Assert.Equal(0.55f, balloon.GetChild(0).position.y, 3);
		Assert.Equal(0.55f, balloon.GetChild(1).position.y, 3);
	}

	[Fact]
	public void SceneComponentsScrollRotateLookRespawnShadowJumpAndGroup()
	{
		Framework();
		// After 1 s with Mouse X at 1: the water's texture offset is near 0.5, the windmill has
		// turned about 90 degrees and the head has left its zero angle.
		Play.Lines("axis Mouse X 1", "wait 1");
		Assert.InRange(Play.Get<Renderer>("Water").materials[0].GetTextureOffset("_MainTex").x, 0.45f, 0.55f);
		Assert.InRange(GameObject.Find("Windmill").transform.localEulerAngles.y, 85f, 95f);
		Assert.InRange(GameObject.Find("Head").transform.localEulerAngles.y, 1f, 359f);

		Transform ball = GameObject.Find("Ball").transform;
		// The ball falls below y 0 and then comes back above 9.9 at x -5.
		Play.Until(() => ball.position.y < 0);
		Play.Until(() => ball.position.y > 9.9f);
		Assert.Equal(-5f, ball.position.x);

		Material shadow = Play.Get<Renderer>("Ground").material;
		// The ground material's _BallPos keeps y 0, and _LightPos sits 10 above the ball, so a
		// ball at y 9.95 gives (-5, 19.95, 0, 0).
		Assert.Equal(new Vector4(-5, 0, 0, 0), shadow.GetVector("_BallPos"));
		Assert.Equal(new Vector4(-5, ball.position.y + 10, 0, 0), shadow.GetVector("_LightPos"));
		// ClearZ zeroes only z: (1, 2, 3) gives (1, 2, 0).
		Assert.Equal(new Vector3(1, 2, 0), TBHelpers.ClearZ(new Vector3(1, 2, 3)));

		qb_Group group = Play.Get<qb_Group>("Rocks");
		Assert.Same(group.transform, GameObject.Find("Rock").transform.parent);
		// The ball is added to the Rocks group, then CleanUp removes both it and the Rock that was
		// already parented to the group.
		group.AddObject(ball.gameObject);
		group.CleanUp();
		Assert.False(GameObject.Find("Ball"));
		Assert.False(GameObject.Find("Rock"));

		// Triggering the Exit object with the player loads MainMenu within 0.1 s.
		Play.Lines("trigger Player Exit", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
