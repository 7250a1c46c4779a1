/*
 * Drives races through the gamepad-input helpers and checks how the phone behaves: messages arrive
 * with a notification and a ten-second timer, replies are typed and sent, unanswered messages cost
 * friends until the third one fails the level, and the D-pad reads messages aloud. It also covers
 * pausing with Start, the rules for moving between phone states, and the label, colour and display
 * time of each notification type. Each test first gets the scene ready with the Play helpers. It
 * then checks the scene by reading UI text, printed log lines and the state of components.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.Vehicles.Car;
using Xunit;

public class PhoneTests
{
	/// <summary>
	/// Looks the phone up by name on every call rather than keeping it, because Play.Race loads a
	/// new scene and the old component is gone (PhoneStateRules fetches it again after its second
	/// Play.Race).
	/// </summary>
	static Phone ThePhone() { return Play.Get<Phone>("Phone"); }

	// A race whose first message has arrived and takes input.
	static void Texting()
	{
		Play.Race(1);
		// Texting begins before the phone takes input; the test that checks message arrival only
		// finds MessagesScreen in place and the timer at "10" after this further 1.05 s wait.
		Play.Until(() => ThePhone().GetPhoneState() == PhoneState.Texting);
		Play.Lines("wait 1.05");
	}

	/// <summary>
	/// Reads the fixture text files from a Resources folder next to the test binaries, one entry
	/// per line.
	/// </summary>
	static string[] Lines(string file) { return File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", file)); }

	[Fact]
	public void AMessageArrivesWithItsNotificationAndATenSecondTimer()
	{
		Play.Race(1);
		// The first message has not arrived 5.9 s after the race starts, so the phone is still
		// Idle.
		Play.Lines("wait 5.9");
		Assert.Equal(PhoneState.Idle, ThePhone().GetPhoneState());
		Play.Until(() => ThePhone().GetPhoneState() == PhoneState.Texting);
		Assert.True(Play.Printed("[sound] Message_Receive"));
		Assert.Equal("New Message", Play.Text("NotificationLabel"));
		Assert.Contains(Play.Text("FriendMessage"), Lines("Prompts.txt"));
		// Each Responses.txt line has one more character than the Reply label, so its last
		// character is cut before comparing.
		Assert.Contains(Lines("Responses.txt"), r => r.Substring(0, r.Length - 1) == Play.Text("Reply"));

		Play.Lines("wait 1.05");
		Assert.Equal(Vector3.zero, GameObject.Find("MessagesScreen").transform.localPosition);
		Assert.Equal("10", Play.Text("TimerLabel"));
		// The timer reads "10" here. After 3.2 s more it shows "7", and the fill is between 0.65
		// and 0.75, which fits about 6.8 of the 10 s being left.
		Play.Lines("wait 3.2");
		Assert.Equal("7", Play.Text("TimerLabel"));
		Image fill = Play.Get<Image>("TimerFill");
		Assert.InRange(fill.fillAmount, 0.65f, 0.75f);
		Assert.True(fill.color.r > 0.3f && fill.color.g < 0.6f);
	}

	[Fact]
	public void TypingTheReplyAndPressingTheBottomButtonSendsItOnce()
	{
		Texting();
		Play.Lines("press Action" + Play.WrongKey());
		Assert.True(Play.Printed("[sound] Message_Error"));
		// After the wait in Texting() the timer read "10", so one wrong key takes time off the
		// clock.
		Assert.Equal("8", Play.Text("TimerLabel"));

		Play.TypeReply();
		Assert.True(GameObject.Find("SendIcon"));
		Animator hands = Play.Get<Animator>("PlayerAvatar");
		Assert.True(hands.GetBool("pressButton"));
		// The button the hands press is one of the four face buttons, Action1 to Action4.
		Assert.InRange(hands.GetInteger("buttonID"), 1, 4);
		Play.Lines("press Action1", "wait 0.1");
		Assert.Equal(1, Play.Count("[sound] Message_Send"));
		Assert.Equal("Message Sent", Play.Text("NotificationLabel"));
		Assert.Equal(1, Object.FindObjectOfType<MessagesScreen>().GetSuccesfulMessagesCount());

		// Waiting 11 s, longer than the 10 s timer, brings a second message without the "already
		// texting" log, so a new message waits until the phone is free.
		Play.Lines("wait 11");
		Assert.Equal(2, Play.Count("[sound] Message_Receive"));
		Assert.False(Play.Printed("Player is already texting, won't generate a new message on top of current message!"));
	}

	[Fact]
	public void UnansweredMessagesLoseFriendsAndTheThirdFailsTheLevel()
	{
		Play.Race(1);
		for (int friend = 1; friend <= 3; friend++)
		{
			// Each round waits for the phone to go Idle and then for a new message. It then lets
			// the 10 s timer run out by waiting 11.2 s, so the fail sound count and the FriendLost
			// marker both match the round number.
			Play.Until(() => ThePhone().GetPhoneState() == PhoneState.Idle);
			Play.Until(() => ThePhone().GetPhoneState() == PhoneState.Texting);
			Play.Lines("wait 11.2");
			Assert.Equal(friend, Play.Count("[sound] Message_Fail"));
			Assert.True(GameObject.Find("FriendLost" + friend));
		}
		Assert.True(Play.Get<Canvas>("FailCanvas").enabled);
		Assert.Equal("Try Again", Play.Selected());
		Assert.Equal("Failure", MasterAudio.CurrentPlaylist);
		Assert.True(Play.Printed("[speech] Oh no. You've neglected too many of your friends, and have been kicked out of the race."));
		Assert.True(Play.Get<AudioSource>("EngineSound").mute);
		// Once the level has failed, holding the accelerator gives no acceleration.
		Play.Lines("hold RightBumper", "wait 0.1");
		Assert.Equal(0f, Play.Get<CarController>("Player").AccelInput);

		Play.Lines("press Action1");
		// "Try Again" is selected, so Action1 reloads track_01, which gives a second scene log
		// line.
		Play.Until(() => Play.Count("[scene] track_01") == 2);
	}

	[Fact]
	public void NoMessageArrivesOnceTheLevelHasFailed()
	{
		Play.Race(1);
		// Waits for the third failure, then checks that 30 s more bring no fourth message and
		// print no error line.
		for (int friend = 1; friend <= 3; friend++) Play.Until(() => Play.Count("[sound] Message_Fail") == friend);
		Play.Lines("wait 30");
		Assert.Equal(3, Play.Count("[sound] Message_Receive"));
		Assert.DoesNotContain(Host.Printed, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void UpReadsTheFriendsMessageAndDownTheReply()
	{
		Texting();
		Play.Lines("press DPadUp");
		Assert.True(Play.Printed("[speech] " + Play.Text("FriendMessage")));
		Play.Lines("press DPadDown");
		Assert.True(Play.Printed("[speech] " + Play.Text("Reply")));
	}

	[Fact]
	public void StartPausesTheRaceAndResumeFromTheGamepadGoesOn()
	{
		Play.Race(1);
		Play.Lines("press Start");
		Assert.True(Play.Get<Canvas>("PauseCanvas").enabled);
		Assert.Equal("Resume", Play.Selected());
		// While paused, time is frozen, so the race time read before the 1 s wait must equal the
		// one read after it.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(MasterAudio.IsPaused);
		Assert.True(Play.Get<AudioSource>("EngineSound").mute);
		float raceTime = Object.FindObjectOfType<RaceTimeManager>().GetRaceTime();
		Play.Lines("wait 1");
		Assert.Equal(raceTime, Object.FindObjectOfType<RaceTimeManager>().GetRaceTime());

		Play.Lines("press Action1");
		Assert.False(Play.Get<Canvas>("PauseCanvas").enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(MasterAudio.IsPaused);
		Assert.False(Play.Get<AudioSource>("EngineSound").mute);
	}

	[Fact]
	public void PhoneStateRules()
	{
		Texting();
		Phone phone = ThePhone();
		// Asking for a message while texting only logs a refusal; the receive sound still plays
		// only once.
		Object.FindObjectOfType<MessagesScreen>().GenerateNewMessage(0);
		Assert.True(Play.Printed("Player is already texting, won't generate a new message on top of current message!"));
		Assert.Equal(1, Play.Count("[sound] Message_Receive"));

		phone.SetPhoneState(PhoneState.Results);
		Assert.Equal(PhoneState.Results, phone.GetPhoneState());
		// Results does not change back: setting Idle afterwards leaves the phone in Results.
		phone.SetPhoneState(PhoneState.Idle);
		Assert.Equal(PhoneState.Results, phone.GetPhoneState());

		Play.Race(1);
		phone = ThePhone();
		phone.SetPhoneState(PhoneState.Paused);
		// Going from Paused straight to Idle changes the state but leaves timeScale at 0.
		phone.SetPhoneState(PhoneState.Idle);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(PhoneState.Idle, phone.GetPhoneState());
		phone.SetPhoneState(PhoneState.Paused);
		// Setting Paused twice in a row brings timeScale back to 1.
		phone.SetPhoneState(PhoneState.Paused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void NotificationsShowTheirLabelColourAndSecondLine()
	{
		Play.Race(1);
		Phone phone = ThePhone();
		// Each row holds the notification type, the label it should show, its second line, and the
		// label colour. Every type is given the text "01:02", but only LapTime and LapsRemaining
		// show it.
		object[][] kinds =
		{
			new object[] { PhoneNotificationType.NewMessage, "New Message", "", new Color32(120, 120, 120, 255) },
			new object[] { PhoneNotificationType.MessageSent, "Message Sent", "", new Color32(32, 120, 0, 255) },
			new object[] { PhoneNotificationType.FriendLost, "Friend Lost", "", new Color32(112, 0, 0, 255) },
			new object[] { PhoneNotificationType.Checkpoint, "Checkpoint", "", new Color32(32, 120, 0, 255) },
			new object[] { PhoneNotificationType.LapTime, "01:02", "Lap Time", new Color32(120, 120, 120, 255) },
			new object[] { PhoneNotificationType.LapsRemaining, "01:02", "Laps Remaining", new Color32(120, 120, 120, 255) },
		};
		foreach (object[] kind in kinds)
		{
			phone.SendNewNotification((PhoneNotificationType)kind[0], "01:02");
			Assert.Equal((string)kind[1], Play.Text("NotificationLabel"));
			Assert.Equal((string)kind[2], Play.Text("NotificationSecondLine"));
			Assert.Equal((Color)(Color32)kind[3], Play.Get<Text>("NotificationLabel").color);
		}
		Assert.True(Play.Get<Canvas>("WidgetNotification").enabled);
		// The widget is showing after the last notification and is hidden 1.5 s later.
		Play.Lines("wait 1.5");
		Assert.False(Play.Get<Canvas>("WidgetNotification").enabled);

		// A second notification keeps its own time, not the first one's.
		phone.SendNewNotification(PhoneNotificationType.Checkpoint);
		// The second notification comes 0.8 s after the first. After 0.6 s more, 1.4 s have passed
		// since the first but only 0.6 s since the second, and the widget still shows.
		Play.Lines("wait 0.8");
		phone.SendNewNotification(PhoneNotificationType.LapTime, "01:02");
		Play.Lines("wait 0.6");
		Assert.True(Play.Get<Canvas>("WidgetNotification").enabled);
	}
}
