using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene the way the example does and feeds it the example's input lines.
static class Play
{
	public static void Start(string scene)
	{
		Host.Echo = false;
		Host.Reset();
		Scenes.Register();
		Host.LoadScene(scene);
	}

	// The main menu with a gamepad connected, ready for input.
	public static void Menu()
	{
		Start("MainMenu");
		Lines("gamepad Xbox 360 Controller", "wait 0.5");
	}

	// From the menu's track list through Loading to the track, in Race mode.
	public static void Track(int track)
	{
		Menu();
		Lines("press Action1", "wait 0.5", "press DPadDown", "press Action1", "wait 0.5");
		if (track == 2) Lines("press DPadDown", "wait 0.2");
		Lines("press Action1");
		Until(() => Application.loadedLevelName == "track_0" + track);
		Host.Step();
	}

	// A track with its race started (GO! comes 6 s after the load).
	public static void Race(int track)
	{
		Track(track);
		Lines("wait 6.1");
	}

	// Steps frames until the condition holds (at most a minute).
	public static void Until(System.Func<bool> condition)
	{
		for (int i = 0; i < 3600 && !condition(); i++) Host.Step();
		Xunit.Assert.True(condition());
	}

	// The main menu's Tutorial button through Loading to track_02 in Tutorial mode.
	public static void Tutorial()
	{
		Menu();
		for (int i = 0; i < 3; i++) Lines("press DPadDown", "wait 0.2");
		Lines("press Action1");
		Until(() => Application.loadedLevelName == "track_02");
		Host.Step();
	}

	public static void Lines(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	// Passes the car through the checkpoints from..to, in order.
	public static void Checkpoints(string car, int from, int to)
	{
		for (int i = from; i <= to; i++) Lines("trigger " + car + " Checkpoint_0" + i, "wait 0.1");
	}

	// Presses the face button that holds the reply's next letter, until the reply is typed.
	public static void TypeReply()
	{
		string reply = Text("Reply");
		while (Text("ReplyTyped").Length < reply.Length)
		{
			string next = reply[Text("ReplyTyped").Length].ToString().ToUpper();
			int key = Enumerable.Range(1, 4).First(i => Text("Key" + i + "Letter") == next);
			Lines("press Action" + key, "wait 0.05");
		}
	}

	// A face button that does not hold the reply's next letter.
	public static int WrongKey()
	{
		string next = Text("Reply").Substring(Text("ReplyTyped").Length, 1).ToUpper();
		return Enumerable.Range(1, 4).First(i => Text("Key" + i + "Letter") != next);
	}

	public static bool Printed(string line) { return Host.Printed.Contains(line); }

	public static int Count(string line) { return Host.Printed.Count(l => l == line); }

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

	public static string Selected() { return EventSystem.current.currentSelectedGameObject.name; }
}
