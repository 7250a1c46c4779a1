/*
 * Checks how scenes change: tracks and the tutorial are reached through the Loading scene with the
 * right game mode and playlist, a change waits for the screen fade, some managers are kept across
 * a load while others are rebuilt, and Start, pause-menu and key input lead back to the menu or
 * reload the track.
 */
using System;
using PrineVia;
using UnityEngine;
using Xunit;

public class SceneFlowTests
{
	/// <summary>
	/// TBManagers.Get hands the match to a callback, so this returns null if the callback is never
	/// called.
	/// </summary>
	static T Registered<T>() where T : MonoBehaviour
	{
		T found = null;
		GameObject.Find("TBManagers").GetComponent<TBManagers>().Get<T>(obj => found = (T)obj);
		return found;
	}

	[Fact]
	public void ATrackIsReachedThroughLoadingInRaceMode()
	{
		Play.Track(2);
		Assert.Equal("track_02", Application.loadedLevelName);
		// The Loading scene has to be logged before the track.
		Assert.True(Host.Printed.IndexOf("[scene] Loading") < Host.Printed.IndexOf("[scene] track_02"));
		SceneLoadParameters load = UnityEngine.Object.FindObjectOfType<SceneLoadParameters>();
		Assert.Equal(GameMode.Race, load.GetGameMode());
		Assert.Equal("Track02Music", load.GetPlaylist());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SceneLoadParameters>());
		// After the loads there is exactly one load-parameters object and one TBManagers.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<TBManagers>());
	}

	[Fact]
	public void TheTutorialIsReachedOnTrackTwoWithItsMusic()
	{
		Play.Tutorial();
		Assert.Equal("track_02", Application.loadedLevelName);
		Assert.Equal(GameMode.Tutorial, UnityEngine.Object.FindObjectOfType<SceneLoadParameters>().GetGameMode());
		Assert.Equal("TutorialMusic", MasterAudio.CurrentPlaylist);
	}

	[Fact]
	public void ALoadWaitsForTheFadeAndRebuildsTheManagers()
	{
		Play.Menu();
		TBSceneManager scenes = Registered<TBSceneManager>();
		TBCameraManager cameras = Registered<TBCameraManager>();
		scenes.ChangeScene("Loading");
		// After 1.5 s the fade is still running and the menu is still loaded; the Loading scene
		// arrives within the next second.
		Play.Lines("wait 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Play.Get<TBScreenFade>("LeftEyeAnchor").IsFading());

		Play.Lines("wait 1");
		Assert.Equal("Loading", Application.loadedLevelName);
		// The scene manager is kept across the load, but the camera manager is a new instance.
		Assert.Same(scenes, Registered<TBSceneManager>());
		Assert.NotSame(cameras, Registered<TBCameraManager>());
		Assert.True(Registered<TBCameraManager>());
		Assert.True(Play.Printed("GameState Changed! InGame"));
	}

	[Fact]
	public void StartOnTheResultsScreenReturnsToTheMenu()
	{
		Play.Race(1);
		for (int lap = 0; lap < 3; lap++) Play.Checkpoints("Player", 0, 3);
		Assert.Equal(PhoneState.Results, Play.Get<Phone>("Phone").GetPhoneState());

		Play.Lines("press Start", "wait 8");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Returning to the menu removes the load parameters.
		Assert.Null(UnityEngine.Object.FindObjectOfType<SceneLoadParameters>());
	}

	[Fact]
	public void PauseMenuRestartReloadsTheTrackAndQuitReturnsToTheMenu()
	{
		Play.Track(1);
		SceneLoadParameters load = UnityEngine.Object.FindObjectOfType<SceneLoadParameters>();
		Play.Lines("press Start", "press DPadDown", "wait 0.2", "press Action1", "wait 4");
		Assert.Equal(2, Play.Count("[scene] track_01"));
		// Restarting keeps the same load parameters and sets timeScale back to 1.
		Assert.Same(load, UnityEngine.Object.FindObjectOfType<SceneLoadParameters>());
		Assert.Equal(1f, Time.timeScale);

		// Moving down twice from Resume selects the third pause item, which goes to the menu.
		Play.Lines("wait 1", "press Start", "press DPadDown", "wait 0.2", "press DPadDown", "wait 0.2", "press Action1", "wait 8");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void KeysSAndAFadeTheScreenOutAndInWhileTheFadeIsOn()
	{
		Material fade = Resources.Load<Material>("FadeMaterial");
		Play.Start("MainMenu");
		Play.Lines("wait 1", "press S", "wait 2.5");
		// S fades the screen fully out within 2.5 s. A leaves the alpha at about 0.15 to 0.35
		// after 1.5 s.
		Assert.Equal(1f, fade.color.a);

		Play.Start("MainMenu");
		Play.Lines("wait 1", "press A", "wait 1.5");
		Assert.InRange(fade.color.a, 0.15f, 0.35f);
	}
}
