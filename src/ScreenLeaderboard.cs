/*
 * Shows an online lap-time leaderboard through a dreamloLeaderBoard found in the scene. Each time
 * the panel is enabled it posts the player's stored best lap, then loads scores once and caches
 * them for later enables. Lap times are stored as 10000000 minus milliseconds, so faster laps
 * score higher and the high-to-low list starts with the fastest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PrineVia;
using System;

public class ScreenLeaderboard : MonoBehaviour
{
	//leaderboard keys
	[Header("Leaderboard Keys")]
	public string privateCode;
	public string publicCode;
	
	public GameObject otherBoardLink;
	
	public int leaderboardID = 1;

	public Text trackName;

	public Text personalBestLapTime;
	public Text playerRank;
	public Text totalPlayers;
	public Text worldBestLapTime;

	public GameObject loadingPanel;
	public GameObject noConnectionPanel;

	private bool change = false;

	private string playerID;
	private List<dreamloLeaderBoard.Score> scoresList;
	private dreamloLeaderBoard dl;


	private void Awake()
	{
		dl = FindObjectOfType<dreamloLeaderBoard>();
	}

	private void OnEnable()
	{
		loadingPanel.SetActive(true);
		noConnectionPanel.SetActive(false);
		// PostScore must run before GetScores because it sets playerID, which the rank search
		// compares against.
		PostScore();
		GetScores();
	}
	
	

    private void Update()
    {
		// Either bumper shows the linked object and deactivates this panel, which posts its score
		// again when next enabled.
		if(TBGamepad.ButtonWasPressed(TBInputType.LeftBumper))
		{
			otherBoardLink.SetActive(true);
			gameObject.SetActive(false);
		}

		if(TBGamepad.ButtonWasPressed(TBInputType.RightBumper))
		{
			otherBoardLink.SetActive(true);
			gameObject.SetActive(false);
		}
    }

	//DL posts players local best lap to server
	private void PostScore()
	{
		// Example: a best lap of 83.5 seconds is 83500 ms, posted as 9916500.
		dl.AddScore(GetPlayerID(), 10000000 - (int) (GetLocalBestLapTime() * 1000), privateCode);
	}


	//DL pulls all current times from databaase
	private void GetScores()
	{
		if (scoresList == null)
		{
			dl.LoadScores(publicCode);
			StartCoroutine(WaitForScoresToLoad());
		} else {
			loadingPanel.SetActive(false);
		}
	}


	private IEnumerator WaitForScoresToLoad()
	{
		//delay highscore pull by 5 seconds, times leaderboard ID to help stagger retries
		yield return new WaitForSeconds(5 * (leaderboardID - 1));
		Debug.Log("Pulling score for leaderboard " + leaderboardID);


		//retry 3 times
		if (!dl.HighScoresExist())
		{
			Debug.Log("Server did not respond. Trying again...");
			yield return new WaitForSeconds(1.5f);
		}
		if (!dl.HighScoresExist())
		{
			Debug.Log("Server did not respond. Trying again...");
			yield return new WaitForSeconds(1.5f);
		}
		if (!dl.HighScoresExist())
		{
			Debug.Log("Server did not respond. Trying again...");
			yield return new WaitForSeconds(1.5f);
		}

		loadingPanel.SetActive(false);

		// If scores still have not arrived after the waits, only the no-connection panel is shown
		// and scoresList stays null, so the next enable tries again.
		if (!dl.HighScoresExist())
		{
			noConnectionPanel.SetActive(true);
		} else
		{
			//pull scores for formatting
			scoresList = dl.ToListHighToLow();
			Debug.Log("Got list from server!");

			totalPlayers.text = "of " + scoresList.Count.ToString();

			// Reverses the encoding on the top entry: 9916500 becomes 83500 ms, the world best.
			ParseBestLapTime(-(scoresList[0].score - 10000000));

			for(int x = 0; x < scoresList.Count; x++)
			{
				if(scoresList[x].playerName == playerID)
				{
					playerRank.text = (x + 1).ToString();
					// Setting x to Count ends the loop at the first match; with no match the rank
					// text is left unchanged.
					x = scoresList.Count;
				}

			}

		}

		yield return null; 
	}

	private void ShowNoConnection()
	{
		Debug.Log("Failed to connect to leaderboard server!");
	}


	//returns the player ID. If not found in PlayerPrefs, it generates a new one.
	private string GetPlayerID()
	{
		// The ID is kept per leaderboardID in PlayerPrefs, so one device keeps a single entry per
		// board across sessions.
		if(PlayerPrefs.HasKey("PlayerLeadboard" + leaderboardID))
		{
			playerID = PlayerPrefs.GetString("PlayerLeadboard" + leaderboardID);
		} else 
		{
			playerID = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("PlayerLeadboard" + leaderboardID, playerID);
		}

		return playerID;
	}

	//returns player's local best lap time
	private float GetLocalBestLapTime()
	{
		if (!PlayerPrefs.HasKey("BestLap" + leaderboardID))
		{
			Debug.Log("No best lap time found!");
	        // With no stored best, 3599.999 seconds is saved and posted, which formats as
	        // 59:59:999.
	        PlayerPrefs.SetFloat("BestLap" + leaderboardID, 3599.999f);
		} else {
			Debug.Log("Player already has a best lap time.");
		}

		personalBestLapTime.text = FormatTime(PlayerPrefs.GetFloat("BestLap" + leaderboardID));

		return PlayerPrefs.GetFloat("BestLap" + leaderboardID);
	}


	//parses global best time
	private void ParseBestLapTime(int time)
	{
		float t = time / 1000.0f;
		worldBestLapTime.text = FormatTime(t);
	}

	//format time easily for leaderboards
	public string FormatTime(float time)
	{
		int wholeSeconds = (int) time;
		
		int minutes = wholeSeconds / 60;
		int seconds = wholeSeconds % 60;
		// Example: 83.5 gives 83 whole seconds, so 01:23, and 83500 ms cut to 500, returning
		// 01:23:500.
		int milliseconds = (int) (time * 1000);
		
		milliseconds %= 1000;

		return string.Format("{00}:{1:00}", minutes.ToString("D2"), seconds) + ":" + milliseconds.ToString("D3");
	}
}
