/*
 * Runs the main menu's leaderboard screens against dreamloLeaderBoard boards named by code:
 * posting the stored best lap, showing the world best, rank and player count, formatting times,
 * and falling back to a no-connection panel. Tests count a board's players with PlayersOn before
 * and after opening the screens and compare the two counts. Times show as minutes, seconds and
 * milliseconds, so 75.5 s reads 01:15:500.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
	/// <summary>
	/// Searches only the board's direct children and returns the Text of the first one with that
	/// name, or null when none matches.
	/// </summary>
	static string Text(string board, string name)
	{
		foreach (Transform child in GameObject.Find(board).transform)
		{
			if (child.name == name) return child.GetComponent<Text>().text;
		}
		return null;
	}

	/// <summary>
	/// Each call adds a new GameObject named server to the scene and counts the high-to-low list
	/// after LoadScores.
	/// </summary>
	static int PlayersOn(string code)
	{
		dreamloLeaderBoard server = new GameObject("server").AddComponent<dreamloLeaderBoard>();
		server.LoadScores(code);
		return server.ToListHighToLow().Count;
	}

	/// <summary>
	/// The index-th child of the main menu's leaderboards menu, read as a ScreenLeaderboard.
	/// </summary>
	static ScreenLeaderboard Board(int index)
	{
		return Object.FindObjectOfType<MainMenuScreen>().leaderboardsMenu.transform.GetChild(index).GetComponent<ScreenLeaderboard>();
	}

	static void OpenLeaderboards()
	{
		// From the menu's starting selection, two downs with 0.2 s pauses and then Action1 open
		// the leaderboards.
		Play.Lines("press DPadDown", "wait 0.2", "press DPadDown", "wait 0.2", "press Action1");
	}

	[Fact]
	public void TheLeaderboardsPostTheBestLapAndShowTheWorldBestAndRank()
	{
		Play.Menu();
		// The rival's score is 10,000,000 minus 61,250, which the board later shows as the world
		// best 01:01:250, a lap of 61.25 s.
		new GameObject("rival").AddComponent<dreamloLeaderBoard>().AddScore("rival", 10000000 - 61250, "track1");
		int before = PlayersOn("track1");
		// A stored best lap of 75.5 s shows as 01:15:500, ranks 2 behind the rival's 61.25 s, and
		// adds one player to the count.
		PlayerPrefs.SetFloat("BestLap1", 75.5f);
		OpenLeaderboards();
		Assert.True(GameObject.Find("LoadingPanel"));
		Assert.Equal("01:15:500", Text("Leaderboard1", "PersonalBest"));
		Play.Lines("wait 0.1");
		Assert.False(GameObject.Find("LoadingPanel"));
		Assert.Equal("01:01:250", Text("Leaderboard1", "WorldBest"));
		Assert.Equal("2", Text("Leaderboard1", "PlayerRank"));
		Assert.Equal("of " + (before + 1), Text("Leaderboard1", "TotalPlayers"));
		Assert.True(PlayerPrefs.HasKey("PlayerLeadboard1"));

		// RightBumper swaps to Leaderboard2, where no lap is stored and the personal best reads
		// 59:59:999; its loading panel is shown at 4.9 s and gone by 5.2 s.
		Play.Lines("press RightBumper", "wait 0.1");
		Assert.False(GameObject.Find("Leaderboard1"));
		Assert.Equal("59:59:999", Text("Leaderboard2", "PersonalBest"));
		Play.Lines("wait 4.8");
		Assert.True(GameObject.Find("LoadingPanel"));
		Play.Lines("wait 0.3");
		Assert.False(GameObject.Find("LoadingPanel"));
		Assert.Equal("of " + PlayersOn("track2"), Text("Leaderboard2", "TotalPlayers"));
	}

	[Fact]
	public void APlayerIsPostedOnceUnderOneIdAndTimesFormatAsMinutesSecondsMilliseconds()
	{
		Play.Menu();
		// 3599.999 s is 59 min 59 s 999 ms; 83.25 s is 1 min 23 s 250 ms.
		Assert.Equal("59:59:999", Board(0).FormatTime(3599.999f));
		Assert.Equal("01:23:250", Board(0).FormatTime(83.25f));
		int before = PlayersOn("track1");
		OpenLeaderboards();
		Play.Lines("wait 0.1");
		string id = PlayerPrefs.GetString("PlayerLeadboard1");
		// Leaving with Action2 and reopening with Action1 keeps the stored player id and adds only
		// one player, and BestLap1 holds 3599.999, the value shown as 59:59:999.
		Play.Lines("press Action2", "wait 1", "press Action1", "wait 0.1");
		Assert.Equal(id, PlayerPrefs.GetString("PlayerLeadboard1"));
		Assert.Equal(before + 1, PlayersOn("track1"));
		Assert.Equal(3599.999f, PlayerPrefs.GetFloat("BestLap1"));
	}

	[Fact]
	public void ABoardWithNoScoresRetriesThenShowsNoConnection()
	{
		Play.Menu();
		// A code with no scores prints the retry message three times in 4 s, keeps the loading
		// panel until then, and shows the no-connection panel by 4.6 s.
		Board(0).publicCode = "no-such-board";
		OpenLeaderboards();
		Play.Lines("wait 4");
		Assert.Equal(3, Play.Count("Server did not respond. Trying again..."));
		Assert.True(GameObject.Find("LoadingPanel"));
		Play.Lines("wait 0.6");
		Assert.False(GameObject.Find("LoadingPanel"));
		Assert.True(GameObject.Find("NoConnectionPanel"));
	}
}
