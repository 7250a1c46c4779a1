/*
 * Plays the tutorial on track_02 and follows its spoken prompts: an untimed first message, a timed
 * second one, and controls given only after that. A bad-input warning shows only once timed
 * messages begin. A missed timed message is explained and tried again without losing a friend.
 * UntilSaid steps frames until a spoken line has been printed, and Active is true only while a
 * panel can be found in the scene.
 */
using UnityEngine;
using UnitySampleAssets.Vehicles.Car;
using Xunit;

public class TutorialTests
{
	const string TypePrompt = "[speech] Use the face buttons on your controller to type your response.";
	const string TimedPrompt = "[speech] Respond to incoming messages within ten seconds, unless you want to be rude.";
	const string BadInputWarning = "[speech] Response errors take time off the clock. Enter responses carefully.";

	/// <summary>
	/// GameObject.Find does not find inactive objects, and a missing object converts to false.
	/// </summary>
	static bool Active(string panel) { return GameObject.Find(panel); }

	static void UntilSaid(string line) { Play.Until(() => Play.Printed(line)); }

	// The first message typed and sent; the timed message has arrived and takes input.
	static void TimedMessage()
	{
		Play.Tutorial();
		UntilSaid(TypePrompt);
		Play.TypeReply();
		Play.Lines("press Action1");
		UntilSaid(TimedPrompt);
		Play.Lines("wait 1.05");
	}

	[Fact]
	public void TheTutorialRunsFromTheWelcomeBackToTheMainMenu()
	{
		Play.Tutorial();
		CarController car = Play.Get<CarController>("Player");
		// During the welcome, holding the accelerator does nothing and the engine stays muted.
		Play.Lines("hold RightBumper", "wait 4");
		Assert.Equal(0f, car.AccelInput);
		Assert.True(Play.Get<AudioSource>("EngineSound").mute);
		Assert.Contains(Host.Printed, l => l.StartsWith("[speech] Welcome to ") && l.EndsWith(". Please look down at your phone."));
		Assert.True(Active("Welcome"));

		UntilSaid(TypePrompt);
		// The first message has no timer, and a second later the controller diagram shows.
		Assert.False(Active("MessageTimer"));
		Play.Lines("wait 1");
		Assert.True(Active("ControllerDiagram"));
		Assert.False(Active("TargetResponse2"));
		Play.TypeReply();
		Play.Lines("wait 0.1");
		Assert.True(Play.Printed("[speech] Press the bottom button to send your completed message."));
		Play.Lines("press Action1", "wait 0.1");
		Assert.True(Play.Printed("[speech] Good job."));

		UntilSaid(TimedPrompt);
		Play.Lines("wait 1.05");
		Assert.Equal("10", Play.Text("TimerLabel"));
		Play.TypeReply();
		Play.Lines("press Action1");
		UntilSaid("[speech] Acccelerate or brake using the left and right bumper buttons.");
		// The race only starts once the timed message has been sent; after that the held
		// accelerator takes effect.
		Assert.Equal(RaceStates.Started, Object.FindObjectOfType<RaceManager>().GetRaceState());
		Play.Lines("wait 0.1");
		Assert.Equal(1f, car.AccelInput);
		Assert.False(Play.Get<AudioSource>("EngineSound").mute);

		UntilSaid("[speech] Remember to keep your eyes on the phone.");
		Play.Lines("wait 1.05");
		Play.TypeReply();
		Play.Lines("press Action1");
		UntilSaid("[speech] This is the conclusion of the training program. Now you're ready to try racing against other texters!");
		// The conclusion line is followed by a return to the menu through Loading.
		Play.Until(() => Application.loadedLevelName == "MainMenu");
		Assert.True(Play.Printed("[scene] Loading"));
	}

	[Fact]
	public void BadInputIsShownOnlyOnceTheTimedMessagesBegin()
	{
		Play.Tutorial();
		UntilSaid(TypePrompt);
		Play.Lines("press Action" + Play.WrongKey(), "wait 1");
		Assert.True(Play.Printed("[sound] Message_Error"));
		// In the first, untimed message a wrong key only plays the error sound; the warning and
		// panel appear only during the timed message.
		Assert.False(Play.Printed(BadInputWarning));
		Assert.False(Active("BadInput"));

		Play.TypeReply();
		Play.Lines("press Action1");
		UntilSaid(TimedPrompt);
		Play.Lines("wait 1.05");
		Play.Lines("press Action" + Play.WrongKey(), "wait 1");
		Assert.True(Play.Printed(BadInputWarning));
		Assert.True(Active("BadInput"));
	}

	[Fact]
	public void AFailedTutorialMessageIsExplainedAndRetriedWithoutLosingAFriend()
	{
		TimedMessage();
		// 10.2 s is past the ten-second timer, so the timed message fails without marking a friend
		// lost.
		Play.Lines("wait 10.2");
		Assert.True(Play.Printed("[speech] You didn't respond to the message in time. Try again."));
		Assert.False(GameObject.Find("FriendLost1"));
		Play.Lines("wait 1");
		Assert.True(Active("FailureExplanation"));

		Play.Lines("wait 4.1");
		Assert.Equal(PhoneState.Texting, Play.Get<Phone>("Phone").GetPhoneState());
		// The retry brings the third received message (first, timed, retry) with a full timer.
		Assert.Equal(3, Play.Count("[sound] Message_Receive"));
		Assert.Equal("10", Play.Text("TimerLabel"));
	}
}
