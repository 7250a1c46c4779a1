/*
 * Covers the race itself from load to finish: the waiting period, the countdown and start, the
 * cars held in place until GO!, and AI drivers that are left out in the other game modes. It then
 * covers how laps count only checkpoints passed in order, how placement and results are worked
 * out, how best laps are saved, how gamepad input reaches the car, how AI drivers behave while
 * texting, and the scene's clock, fog and skybox. Checkpoints are passed with trigger lines, and
 * time moves on through wait lines, so each expected number follows from those waits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.Vehicles.Car;
using Xunit;

public class RaceTests
{
	[Fact]
	public void ARaceWaitsThenCountsDownAndStarts()
	{
		// Play.Track stops right after the load, before the countdown, so the race has not
		// started, no music plays, and the player's body is kinematic.
		Play.Track(1);
		RaceManager race = Object.FindObjectOfType<RaceManager>();
		Assert.Equal(RaceStates.NotStarted, race.GetRaceState());
		Assert.Null(MasterAudio.CurrentPlaylist);
		Assert.True(GameObject.Find("AICar1"));
		Assert.True(Play.Get<Rigidbody>("Player").isKinematic);

		// 3.1 s after the load the countdown has begun with one low beep. Two seconds later there
		// have been three low beeps and still no GO!.
		Play.Lines("wait 3.1");
		Assert.Equal(RaceStates.Countdown, race.GetRaceState());
		Assert.Equal(1, Play.Count("[sound] Countdown_Low"));
		Play.Lines("wait 2");
		Assert.Equal(3, Play.Count("[sound] Countdown_Low"));
		Assert.False(Play.Printed("GO!"));

		// About 6.1 s after the load the race starts with the high beep and the track music, and
		// the cars' bodies are no longer kinematic.
		Play.Lines("wait 1");
		Assert.Equal(RaceStates.Started, race.GetRaceState());
		Assert.True(Play.Printed("[sound] Countdown_High"));
		Assert.Equal("Track01Music", MasterAudio.CurrentPlaylist);
		Assert.False(Play.Get<Rigidbody>("Player").isKinematic);
		Assert.False(Play.Get<Rigidbody>("AICar2").isKinematic);
		// The AI cars only start driving about one second after the start.
		Assert.False(Play.Get<CarAIControl>("AICar2").driving);
		Play.Lines("wait 1");
		Assert.True(Play.Get<CarAIControl>("AICar2").driving);
		Assert.Equal("00:01", Play.Text("LapTime"));
		// Eleven seconds after the start, the first message has the phone texting.
		Play.Lines("wait 10");
		Assert.Equal(PhoneState.Texting, Play.Get<Phone>("Phone").GetPhoneState());
	}

	[Fact]
	public void TimeTrialAndTutorialRaceWithoutTheAIDrivers()
	{
		Play.Track(1);
		// Switching the load parameters to TimeTrial and restarting reloads track_01 (a second
		// scene log line), and it now has no AI cars.
		Object.FindObjectOfType<SceneLoadParameters>().SetNewParams(TargetScene.Track01, GameMode.TimeTrial);
		Object.FindObjectOfType<ScreenIdle>().OnRestart();
		Play.Until(() => Play.Count("[scene] track_01") == 2);
		Play.Lines("wait 6.1");
		Assert.Equal(RaceStates.Started, Object.FindObjectOfType<RaceManager>().GetRaceState());
		Assert.Null(GameObject.Find("AICar1"));

		Play.Tutorial();
		Assert.Null(GameObject.Find("AICar2"));
	}

	[Fact]
	public void LapsCountCheckpointsOnlyInOrder()
	{
		Play.Race(1);
		Assert.True(GameObject.Find("Checkpoint_03"));
		// Passing checkpoints 1 to 3 without 0 first does not complete a lap.
		Play.Checkpoints("Player", 1, 3);
		Assert.Equal("Lap 1", Play.Text("LapCount"));

		Play.Checkpoints("Player", 0, 3);
		Assert.Equal("Lap 2", Play.Text("LapCount"));
		Assert.Equal("of 3", Play.Text("LapTotal"));
		// Finishing lap 1 of 3 puts "2" with "Laps Remaining" on the notification.
		Assert.Equal("2", Play.Text("NotificationLabel"));
		Assert.Equal("Laps Remaining", Play.Text("NotificationSecondLine"));
		Assert.Equal(1, Play.Count("[sound] Lap_Complete"));
		Assert.False(Play.Printed("[speech] Final Lap"));

		Play.Checkpoints("Player", 0, 3);
		Assert.Equal("Lap 3", Play.Text("LapCount"));
		// "Final Lap" is spoken only when lap 3 begins.
		Assert.True(Play.Printed("[speech] Final Lap"));
	}

	[Fact]
	public void FinishingShowsTheResultsOnceAndTakesAwayTheControls()
	{
		Play.Race(1);
		for (int lap = 0; lap < 3; lap++)
		{
			// Each lap AICar1 goes round first and the player follows 2 s later. AICar1 therefore
			// finishes first, and the player ends up 2nd, with no messages sent and a fastest lap
			// of about two seconds.
			Play.Checkpoints("AICar1", 0, 3);
			Play.Lines("wait 2");
			Play.Checkpoints("Player", 0, 3);
		}
		Assert.Equal(RaceStates.PlayerComplete, Object.FindObjectOfType<RaceManager>().GetRaceState());
		Assert.True(Play.Printed("[sound] Race_Complete"));
		Assert.Equal("2nd", Play.Text("ResultPlacement"));
		Assert.Equal("0", Play.Text("ResultMessagesSent"));
		Assert.Equal("00:02:", Play.Text("ResultFastestLap").Substring(0, 6));
		Assert.True(Play.Get<Canvas>("ScreenResults").enabled);
		Assert.False(Play.Get<Canvas>("ScreenIdle").enabled);

		Play.Lines("hold RightBumper", "wait 0.1");
		// After finishing, the accelerator has no effect, and further checkpoints log the
		// completed-race warning exactly once.
		Assert.Equal(0f, Play.Get<CarController>("Player").AccelInput);
		Play.Checkpoints("Player", 0, 3);
		Assert.Equal(1, Play.Count("[warning] Player has completed the race!"));
	}

	[Fact]
	public void ACarThatFinishesBetweenTwoFramesIsRankedAsFinished()
	{
		Play.Race(1);
		// Twelve triggers with no waits in between (i % 4 gives 0,1,2,3 three times) make AICar1
		// finish all three laps within a single frame.
		for (int i = 0; i < 12; i++) Play.Lines("trigger AICar1 Checkpoint_0" + i % 4);
		Play.Lines("wait 0.5");
		for (int lap = 0; lap < 3; lap++) Play.Checkpoints("Player", 0, 3);
		Assert.Equal("2nd", Play.Text("ResultPlacement"));
	}

	[Fact]
	public void OnlyThePlayersFasterLapsBecomeTheTracksBestLap()
	{
		Play.Race(2);
		Play.Checkpoints("AICar1", 0, 3);
		// A lap by an AI car does not save a best lap.
		Assert.False(PlayerPrefs.HasKey("BestLap2"));

		Play.Lines("wait 2");
		Play.Checkpoints("Player", 0, 3);
		float first = PlayerPrefs.GetFloat("BestLap2");
		// The first player lap takes about 0.4 s of AI checkpoints, a 2 s wait and 0.4 s of its
		// own checkpoints, so roughly 2.8 s.
		Assert.InRange(first, 2.4f, 3f);
		Play.Lines("wait 3");
		Play.Checkpoints("Player", 0, 3);
		// The slower second lap keeps the saved value. The third lap takes only about 0.4 s and
		// replaces it, and track 1's key stays unset.
		Assert.Equal(first, PlayerPrefs.GetFloat("BestLap2"));
		Play.Checkpoints("Player", 0, 3);
		Assert.InRange(PlayerPrefs.GetFloat("BestLap2"), 0.3f, 0.5f);
		Assert.False(PlayerPrefs.HasKey("BestLap1"));
	}

	[Fact]
	public void PlacementRanksLapThenCheckpointThenDistance()
	{
		Play.Race(1);
		Assert.Equal("1st", Play.Text("Placement"));

		Play.Checkpoints("AICar1", 0, 1);
		Play.Checkpoints("AICar2", 0, 0);
		// AICar1 is ahead by two checkpoints and AICar2 by one, so the player is 3rd.
		Assert.Equal("3rd", Play.Text("Placement"));
		Assert.Equal(30f, Play.Get<CarController>("AICar1").MaxSpeed);
		Assert.Equal(65f, Play.Get<CarController>("AICar2").MaxSpeed);

		Play.Checkpoints("Player", 0, 0);
		// With the same lap and checkpoint as AICar2, the player's new position decides which of
		// them is ahead.
		GameObject.Find("Player").transform.position = new Vector3(90, 0, 100);
		Play.Lines("wait 0.1");
		Assert.Equal("2nd", Play.Text("Placement"));
	}

	[Fact]
	public void TheGamepadDrivesThePlayersCarWhileAllowed()
	{
		Play.Track(1);
		CarController car = Play.Get<CarController>("Player");
		// Input already works on the track before GO!: the right bumper accelerates at 1, and the
		// stick's -0.5 goes straight to the steering.
		Play.Lines("hold RightBumper", "axis LeftStickX -0.5", "wait 0.1");
		Assert.Equal(1f, car.AccelInput);
		Assert.Equal(-0.5f, car.CurrentSteering);

		Play.Lines("release RightBumper", "hold LeftBumper", "wait 0.1");
		Assert.Equal(-1f, car.BrakeInput);

		Play.Lines("press Start", "wait 0.1");
		// Start pauses, which clears the brake and mutes the engine. A second Start resumes, and
		// the left bumper that is still held brakes again.
		Assert.Equal(0f, car.BrakeInput);
		Assert.True(Play.Get<AudioSource>("EngineSound").mute);
		Play.Lines("press Start", "wait 0.1");
		Assert.Equal(-1f, car.BrakeInput);
		Assert.False(Play.Get<AudioSource>("EngineSound").mute);
	}

	[Fact]
	public void AIDriversTextFiveSecondsInAndDriveWorseWhileTexting()
	{
		Play.Track(1);
		CarAIControl ai = Play.Get<CarAIControl>("AICar2");
		float wander = ai.lateralWanderDistance;
		// The wander distance is set per car at load and is expected to fall between 3.6 and 5.4.
		Assert.InRange(wander, 3.6f, 5.4f);
		Assert.False(GameObject.Find("MessageBubble"));

		Play.Lines("wait 5.05");
		GameObject bubble = GameObject.Find("AICar2").transform.GetChild(0).gameObject;
		Assert.True(bubble.activeSelf);
		// 5.05 s after the load, the AI driver's first message shows its bubble (child 0) and more
		// than doubles its wander.
		Assert.True(ai.lateralWanderDistance > wander * 2);
		Play.Until(() => ai.lateralWanderDistance == wander);
		Play.Until(() => !bubble.activeSelf);

		// Messages that arrive while the driver still answers one replace it: while it texts, the bubble shows.
		DriverAI driver = Play.Get<DriverAI>("AICar2");
		for (int frame = 0; frame < 900; frame++)
		{
			// Sends four messages, at frames 0, 60, 120 and 180. In every frame the wander must be
			// back at its normal value unless the bubble is showing.
			if (frame % 60 == 0 && frame < 240) driver.ReceiveTextMessage();
			Host.Step();
			Assert.True(bubble.activeSelf || ai.lateralWanderDistance == wander);
		}
	}

	[Fact]
	public void ThePhoneShowsTheClockAndTheSceneSetsFogAndFollowsThePlayer()
	{
		Play.Track(1);
		// The phone clock shows the local time in 12-hour form with AM/PM.
		Assert.Equal(System.DateTime.Now.ToString("hh:mm tt"), Play.Get<UILabel>("Clock").text);
		Assert.Equal(new Color(0.6f, 0.7f, 0.8f), RenderSettings.fogColor);
		Assert.True(GameObject.Find("SkyDome"));

		GameObject.Find("Player").transform.position = new Vector3(20, 3, 40);
		Play.Lines("wait 0.1");
		// The skybox follows the player's x and z but stays at height 0.
		Assert.Equal(new Vector3(20, 0, 40), GameObject.Find("Skybox").transform.position);
	}
}
