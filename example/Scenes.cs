// The game's scenes in build order, each built as Unity would load it: the objects that the
// scripts look up, with the fields that the inspector would set.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Splash", Splash);
	}

	static void Splash()
	{
	}
}
