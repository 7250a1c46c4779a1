/*
 * Plays the Splash and MainMenu scenes through scripted input and checks the menu flow: the splash
 * fades, the first-time tutorial question, the track list, volume sliders, credits, held-move
 * repeat, quitting, gamepad detection, the help display, the phone animation and the help icons.
 * Play.Menu brings a test to a usable main menu, while tests of the gamepad wait or the opening
 * animation load MainMenu with Play.Start instead. Spoken lines and sounds are checked as printed
 * lines tagged [speech] and [sound].
 */
using PrineVia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void SplashFadesOutThroughBothFadesThenLoadsTheMenu()
	{
		Play.Start("Splash");
		// At 3.2 s the splash is still loaded with both eye fades running; 0.5 s later MainMenu
		// has loaded.
		Play.Lines("wait 3.2");
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(Play.Get<TBScreenFade>("LeftEyeAnchor").IsFading());
		Assert.True(Play.Get<TBScreenFade>("RightEyeAnchor").IsFading());

		Play.Lines("wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// A splash with one fade uses it for both slots.
		Play.Start("Splash");
		// With only the left fade left, the menu still loads within the same 3.7 s.
		Object.DestroyImmediate(Play.Get<TBScreenFade>("RightEyeAnchor"));
		Play.Lines("wait 3.7");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FirstPlayAsksAboutTheTutorialAndYesStartsIt()
	{
		Play.Menu();
		// On first play, Action1 on Play asks the tutorial question with Yes selected, and Yes
		// sets tutorial mode with track_02 as the target scene.
		Play.Lines("press Action1", "wait 0.5");
		Assert.True(Play.Printed("[speech] It looks like this is your first time playing. Would you like to view the tutorial?"));
		Assert.Equal("Yes", Play.Selected());

		Play.Lines("press Action1");
		SceneLoadParameters load = Object.FindObjectOfType<SceneLoadParameters>();
		Assert.Equal(GameMode.Tutorial, load.GetGameMode());
		Assert.Equal("track_02", load.GetTargetScene());
	}

	[Fact]
	public void NoOpensTheTrackListAndLaterPlayOpensItDirectly()
	{
		Play.Menu();
		// Down to No and Action1 open the track list once, with Track 1 selected and the
		// first-time panel gone.
		Play.Lines("press Action1", "wait 0.5", "press DPadDown", "press Action1", "wait 0.5");
		Assert.Equal(1, Play.Count("[speech] Select a track."));
		Assert.Equal("Track 1", Play.Selected());
		Assert.False(GameObject.Find("FirstTimePanel"));

		// Action2 goes back to Play and hides the race panel; Play then opens the tracks directly,
		// so the tutorial question stays at one.
		Play.Lines("press Action2", "wait 1");
		Assert.Equal("Play", Play.Selected());
		Assert.False(GameObject.Find("RacePanel"));

		Play.Lines("press Action1", "wait 0.5");
		Assert.Equal(2, Play.Count("[speech] Select a track."));
		Assert.Equal(1, Play.Count("[speech] It looks like this is your first time playing. Would you like to view the tutorial?"));
	}

	[Fact]
	public void VolumeSlidersSetAndSaveTheVolumes()
	{
		Play.Menu();
		// A fresh start has FirstTime 1 and SFXVol 1.
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("SFXVol"));

		Play.Lines("press DPadDown", "wait 0.2", "press Action1", "wait 0.5");
		Assert.Equal("Music Volume", Play.Selected());
		// Each left lowers a volume by 0.1: SFX goes from the 1 asserted above to 0.9 with one
		// press, and music ends at 0.8 after two; both are applied to MasterAudio and saved to
		// PlayerPrefs.
		Play.Lines("press DPadLeft", "wait 0.2", "press DPadLeft", "wait 0.2");
		Assert.Equal(0.8f, MasterAudio.PlaylistMasterVolume, 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicVol"), 3);

		Play.Lines("press DPadDown", "wait 0.2", "press DPadLeft", "wait 0.2");
		Assert.Equal(0.9f, MasterAudio.MasterVolumeLevel, 3);
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("SFXVol"), 3);
		Assert.True(Play.Printed("[sound] Message_Input"));
	}

	[Fact]
	public void CreditsScrollAndBackRestoresTheSelection()
	{
		Play.Menu();
		// Four downs reach Credits; the scroll rises over 2 s, and Action2 hides the panel and
		// puts the selection back on Credits.
		for (int i = 0; i < 4; i++) Play.Lines("press DPadDown", "wait 0.2");
		Play.Lines("press Action1", "wait 1");
		Transform scroll = GameObject.Find("CreditsScroll").transform;
		float y = scroll.localPosition.y;
		Play.Lines("wait 2");
		Assert.True(scroll.localPosition.y > y);

		Play.Lines("press Action2", "wait 1");
		Assert.Equal("Credits", Play.Selected());
		Assert.False(GameObject.Find("CreditsPanel"));
	}

	[Fact]
	public void AHeldMoveRepeatsAfterItsDelayAndQuitEndsTheProgram()
	{
		Play.Menu();
		// Holding DPadDown repeats the move: Tutorial is selected within 0.3 s, and after 0.6 s
		// held and a release the selection is Quit, where Action1 asks the host to quit.
		Play.Lines("hold DPadDown", "wait 0.3");
		Assert.Equal("Tutorial", Play.Selected());
		Play.Lines("wait 0.3", "release DPadDown", "wait 0.5");
		Assert.Equal("Quit", Play.Selected());
		Play.Lines("press Action1");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void MenuInputWaitsForAGamepadThenTheHelpShowsUntilPhoneInput()
	{
		Play.Start("MainMenu");
		// Before a gamepad is detected Action1 does nothing and the detect screen stays shown.
		Play.Lines("wait 1", "press Action1", "wait 1");
		Assert.False(Play.Printed("[speech] It looks like this is your first time playing. Would you like to view the tutorial?"));
		Assert.True(Play.Get<Canvas>("DetectGamepadScreen").enabled);

		// Once a pad named Xbox 360 Controller appears, the detect screen is gone within 1.5 s and
		// the help shows 1 s later.
		Play.Lines("gamepad Xbox 360 Controller", "wait 1.5");
		Assert.False(Play.Get<Canvas>("DetectGamepadScreen").enabled);
		Assert.False(Play.Get<Canvas>("HelpMenu").enabled);
		Play.Lines("wait 1");
		Assert.True(Play.Get<Canvas>("HelpMenu").enabled);

		// Action3 hides the help, which returns after 1.5 s without input.
		Play.Lines("press Action3", "wait 1");
		Assert.False(Play.Get<Canvas>("HelpMenu").enabled);
		Play.Lines("wait 1.5");
		Assert.True(Play.Get<Canvas>("HelpMenu").enabled);

		// A pad that reports its D-pad as an axis.
		Play.Lines("axis Horizontal -1", "wait 1");
		// A Horizontal axis value of -1 hides the help just as a button press does.
		Assert.False(Play.Get<Canvas>("HelpMenu").enabled);
	}

	[Fact]
	public void PhoneIsRaisedAtTheStartAndToggledWithKeyA()
	{
		Play.Start("MainMenu");
		Animator animator = Play.Get<Animator>("PlayerAvatar");
		// showPhone is still false at 1 s and true by 2 s; after a reset, key A sets it again.
		Play.Lines("wait 1");
		Assert.False(animator.GetBool("showPhone"));
		Play.Lines("wait 1");
		Assert.True(animator.GetBool("showPhone"));

		animator.ResetTrigger("showPhone");
		Play.Lines("press A");
		Assert.True(animator.GetBool("showPhone"));
	}

	[Fact]
	public void HelpIconsShowTheGamepadsButtons()
	{
		Play.Start("Splash");
		Play.Lines("wait 4");
		// NotNull is needed because Assert.Same also passes when both the loaded sprite and the
		// icon's sprite are null.
		Assert.Same(Resources.Load<Sprite>("Xbox/XboxAction2"), Play.Get<Image>("Action2Icon").sprite);
		Assert.NotNull(Play.Get<Image>("Action2Icon").sprite);
	}
}
