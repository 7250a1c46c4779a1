using UnityEngine;

/// <summary>
/// Manages the effective playing time of the player when
/// set by the race manager
/// </summary>
public class RaceTimeManager : MonoBehaviour
{
    private bool _timerStarted;
    private float _startTime;
	Phone _phone;
	ScreenIdle _idleScreen;

    /// <summary>
    /// Finds the phone and idle screen components
    /// </summary>
    void Awake()
    {
		_phone = FindObjectOfType<Phone>();
		_idleScreen = FindObjectOfType<ScreenIdle>();
    }
    /// <summary>
    /// Retrieves the current saved time since the race started
    /// </summary>
    public float GetRaceTime()
    {
        // Zero start time means the timer has not started; callers then get -1.
        if (_startTime > 0F)
        {
            // Uses scaled game time, as the phone lap timer does.
            return Time.time - _startTime;
        }

        Debug.LogError("Race timer probably didn't get started properly!");
        return -1F;
    }

    public string GetFormattedRaceTime(bool showMilliseconds)
    {
        return GetFormattedTime(GetRaceTime(), showMilliseconds);
    }

    public string GetFormattedTime(float unformattedTime, bool showMilliseconds)
    {
        string format = showMilliseconds ? "F3" : "F0";

        // E.g. 75.5 seconds gives 1 minute and 15.5 seconds, shown as "01:15.500" or with F0
        // "01:16": the time is rounded first, so a rounded-up 59.6 s rolls over to the next minute.
        unformattedTime = (float)System.Math.Round(unformattedTime, showMilliseconds ? 3 : 0, System.MidpointRounding.AwayFromZero);
        int minutes = Mathf.FloorToInt(unformattedTime / 60F);
        float seconds = unformattedTime - minutes * 60F;

		string minutesFormatted = (minutes < 10) ? "0" + minutes : minutes.ToString();
		// Pads to two digits.
		string secondsFormatted = (seconds < 10F) ? "0" + seconds.ToString(format) : seconds.ToString(format);

		string formattedRaceString = minutesFormatted + ":" + secondsFormatted;

        return formattedRaceString;
    }

    /// <summary>
    /// Starts the timer for the race.
    /// </summary>
    public void StartRaceTimer()
    {
        // Prevents the start time being reset mid-race.
        if (_timerStarted)
        {
            Debug.LogWarning("The race timer has already started! You shouldn't be trying to start it again.");
            return;
        }
		_idleScreen.StartNewLapTimer(Time.time);
        _startTime = Time.time;
        _timerStarted = true;
    }
}
