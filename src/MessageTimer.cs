/*
 * Runs two clocks for one message. A coroutine drains a fill bar from green to red over
 * workingTimeLimit seconds and reports failure to MessagesScreen when the bar empties, while an
 * Invoke chain shows a whole-second countdown on the label. StartTimer starts both from timeLimit,
 * StopTimer cancels both, and SubtractPenalty shortens the bar's limit and the shown count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MessageTimer : MonoBehaviour
{
    [HideInInspector]
    public int timeLimit = 10;
    public Image fillSpriteBG;
    public Text timeLabel;
    private int workingTimeLimit;
    private uTools.uTweenScale timeLabelScale;
    private int counterValue;

    private Color32 normalColor = new Color32(41, 204, 0, 255);
    private Color32 dangerColor = new Color32(204, 00, 0, 255);
    private bool allowFail;
    private MessagesScreen _messagesScreen;

    void Awake()
    {
        _messagesScreen = FindObjectOfType<MessagesScreen>();
    }

	void Start ()
    {
        // timeLabelScale is only assigned here, so StartTimer relies on Start having run.
        timeLabelScale = timeLabel.gameObject.GetComponent<uTools.uTweenScale>();
	}

    public void StartTimer()
    {
        counterValue = timeLimit;
        workingTimeLimit = timeLimit;
        StartCoroutine(AnimateFillTimer());
        timeLabelScale.enabled = true;
        allowFail = true;
        Invoke("IterateCounter", 0f);
        timeLabelScale.SetCurrentValueToStart();
    }

    public void StopTimer()
    {
        StopAllCoroutines();
        CancelInvoke("IterateCounter");
        allowFail = false;
        timeLabelScale.enabled = false;
    }

    /// <summary>
    /// Reads workingTimeLimit every frame, so a penalty takes effect at once: with a limit of 10 at
    /// t = 4 the bar is 0.6 full, and after one penalty it is 1 - 4/9, about 0.56. Reaching the
    /// limit resolves the message as failed unless StopTimer stopped this coroutine first.
    /// </summary>
    IEnumerator AnimateFillTimer()
    {
        float t = 0;

        while (t < workingTimeLimit)
        {
            fillSpriteBG.fillAmount = 1f - t / workingTimeLimit;
            fillSpriteBG.color = Color.Lerp(normalColor, dangerColor, t / workingTimeLimit);
            timeLabel.color = fillSpriteBG.color;
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        fillSpriteBG.fillAmount = 0;
        _messagesScreen.ResolveCurrentMessage(false);
    }

    /// <summary>
    /// Shows the value, then schedules the next tick one second later, stopping after 0 is shown;
    /// from 10 it shows 10, 9, … 0.
    /// </summary>
    void IterateCounter()
    {
        timeLabel.text = counterValue.ToString();
        timeLabelScale.Play(uTools.PlayDirection.Forward);

        if (counterValue > 0)
        {
            counterValue--;
            Invoke("IterateCounter", 1f);
        }
    }

    /// <summary>
    /// t comes off the bar's limit, but the label drops by exactly one whatever t is.
    /// </summary>
    public void SubtractPenalty(int t)
    {
        workingTimeLimit -= t;
        counterValue--;
        timeLabel.text = counterValue.ToString();
        iTween.PunchScale(this.gameObject, new Vector3(1.05f, 1.05f, 1.05f), 0.5f);
        iTween.RotateBy(timeLabel.gameObject, new Vector3(0, 1, 0), 0.5f);
    }
}
