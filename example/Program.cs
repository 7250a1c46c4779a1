// The host program: it plays Unity's part for the game's scripts. It registers the scenes in build
// order, starts at the first one (or the scene named by its argument), then runs frames of 1/60 s
// and reads host events from standard input, one a line, until its end:
//   wait SECONDS | press NAME... | hold NAME | release NAME | axis NAME VALUE | gamepad NAME
//   trigger A B | collide A B | screen | show NAME
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	// The project's input settings: a gamepad button that also drives a Unity input axis or button.
	static readonly Dictionary<string, string[]> alsoButtons = new Dictionary<string, string[]>
	{
		{ "Action1", new[] { "Submit" } },
		{ "Action2", new[] { "Cancel" } },
		{ "DPadUp", new[] { "Vertical" } },
		{ "DPadDown", new[] { "Vertical" } },
		{ "DPadLeft", new[] { "Horizontal" } },
		{ "DPadRight", new[] { "Horizontal" } },
	};

	public static int Main(string[] args)
	{
		Scenes.Register();
		Host.LoadScene(args.Length > 0 ? args[0] : "Splash");
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Run(line);
		}
		if (Host.QuitRequested) Host.Print("[host] the game quit");
		return 0;
	}

	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		switch (words[0])
		{
			case "wait":
				Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "press":
				for (int i = 1; i < words.Length; i++) Hold(words[i], true);
				Host.Step();
				for (int i = 1; i < words.Length; i++) Hold(words[i], false);
				break;
			case "hold":
				Hold(words[1], true);
				break;
			case "release":
				Hold(words[1], false);
				break;
			case "axis":
				// An axis name may hold a space ("Mouse X"); the value is the last word.
				Host.SetAxis(string.Join(" ", words, 1, words.Length - 2), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture));
				break;
			case "gamepad":
				Host.ConnectJoystick(line.Substring(line.IndexOf(' ') + 1).Trim());
				break;
			case "trigger":
			case "collide":
				GameObject a = Find(words[1]), b = Find(words[2]);
				if (a == null || b == null) break;
				if (words[0] == "trigger") Host.Trigger(a, b);
				else Host.Collide(a, b);
				break;
			case "screen":
				Screen();
				break;
			case "show":
				Show(words[1]);
				break;
			default:
				Host.Print("[host] unknown line: " + line);
				break;
		}
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) Host.Print("[host] no active object named " + name);
		return go;
	}

	// The object's place, turn and whether it is active, and what its renderer's material holds.
	static void Show(string name)
	{
		GameObject go = Host.FindAny(name);
		if (go == null)
		{
			Host.Print("[host] no object named " + name);
			return;
		}
		Transform t = go.transform;
		Host.Print("[show] " + name + ": position " + t.position + ", rotation " + t.rotation.eulerAngles + ", active " + go.activeInHierarchy);
		Renderer renderer = go.GetComponent<Renderer>();
		string held = renderer == null ? "" : renderer.material.ToString();
		if (held != "") Host.Print("[show] " + name + " material: " + held);
	}

	// A button or key goes down or up; the D-pad also moves the Horizontal and Vertical axes.
	static void Hold(string name, bool down)
	{
		Host.SetButton(name, down);
		string[] more;
		if (!alsoButtons.TryGetValue(name, out more)) return;
		foreach (string other in more)
		{
			Host.SetButton(other, down);
			if (other == "Vertical" || other == "Horizontal")
			{
				float value = name == "DPadUp" || name == "DPadRight" ? 1f : -1f;
				Host.SetAxis(other, down ? value : 0f);
			}
		}
	}

	// Prints each visible Text and UILabel: active, and under enabled Canvases only.
	static void Screen()
	{
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			if (text.enabled && Visible(text.transform)) Host.Print("[screen] " + text.name + ": " + text.text);
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			if (label.enabled && Visible(label.transform)) Host.Print("[screen] " + label.name + ": " + label.text);
		}
	}

	static bool Visible(Transform t)
	{
		bool underCanvas = false;
		for (; t != null; t = t.parent)
		{
			Canvas canvas = t.GetComponent<Canvas>();
			if (canvas == null) continue;
			if (!canvas.enabled) return false;
			underCanvas = true;
		}
		return underCanvas;
	}
}
