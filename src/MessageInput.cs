/*
 * Runs the reply-typing minigame. Each character of the reply is offered on one of four randomly
 * chosen face buttons, and the other three show decoy letters. A correct press moves progress
 * forward, while a wrong one shakes the pressed button, plays an error sound and takes a penalty
 * of 1 from the MessageTimer. PrepareForResponse loads the reply and the first button layout,
 * ToggleInputPanel slides the panel and resets progress, and ReceiveInput handles each press.
 * After the last character the panel switches to a send step on Action1, and that press reports
 * success through MessagesScreen.ResolveCurrentMessage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MessageInput : MonoBehaviour
{
    /// <summary>
    /// Indexed 0–3 to match Action1–Action4; UpdateButtons writes a label for every button, so all
    /// four entries must be assigned.
    /// </summary>
    public Text[] actionLabels;
    /// <summary>
    /// Same 0–3 order as actionLabels; ReceiveInput punches or shakes the sprite of whichever
    /// button was pressed.
    /// </summary>
    public Image[] actionSprites;
    public Text targetMessageExample;
    public Text targetMessageProgress;
    public MessageTimer _timer;
    public GameObject _sendSprite;
    /// <summary>
    /// 1-based number (1–4) of the button holding the correct character; UpdateButtons subtracts
    /// one to index the label arrays.
    /// </summary>
    private int targetButton;
    /// <summary>
    /// The input that counts as correct, kept in step with targetButton.
    /// </summary>
    private PrineVia.TBInputType targetButtonType;
    /// <summary>
    /// Count of characters typed correctly so far, which is also the index of the next character to
    /// offer; ToggleInputPanel sets it back to 0.
    /// </summary>
    private int targetProgressIndex;
    private string targetMessage = "poop";
    private int targetMessageLength;
    /// <summary>
    /// Decoy pool for the wrong buttons, filled once in Awake.
    /// </summary>
    private char[] letterBank;
    private System.Random rand;
    /// <summary>
    /// Set by PrepForSend once every character is typed, so the next correct press resolves the
    /// message instead of typing.
    /// </summary>
    private bool readyToSend;
    private PlayerAnimationController _playerAnimationController;
    private uTools.uTweenPosition _tweenPosition;
    private MessagesScreen _messagesScreen;
    private bool isTutorial;

    void Awake()
    {
        rand = new System.Random();
        _messagesScreen = FindObjectOfType<MessagesScreen>();
        _tweenPosition = GetComponent<uTools.uTweenPosition>();
        _playerAnimationController = FindObjectOfType<PlayerAnimationController>();

        InitializeAlphabet();
    }

    /// <summary>
    /// Drops the final character of r, so "hey." becomes "hey" with length 3. r needs at least two
    /// characters, because a single one leaves an empty target and UpdateButtons reads index 0 of
    /// it. UpdateButtons uses targetProgressIndex as ToggleInputPanel left it, which is 0.
    /// </summary>
    public void PrepareForResponse(string r)
    {
        targetMessage = r;
        targetMessage = targetMessage.Substring(0, targetMessage.Length - 1);
        targetMessageLength = targetMessage.Length;
        targetMessageExample.text = targetMessage;
        targetMessageProgress.text = string.Empty;
        UpdateMessageProgress();
        UpdateButtons();
        readyToSend = false;
    }

    /// <summary>
    /// Only Down has an effect: it reads the whole reply aloud through TTSManager.
    /// </summary>
    public void ReceiveDirectionInput(DirectionalInputType direction)
    {
        if (direction == DirectionalInputType.Down)
        {
            TTSManager.Speak(targetMessage);
            Debug.Log("Read message with TTS");
        }
    }

    /// <summary>
    /// Once the reply is complete, PrepForSend expects the bottom button (Action1), and that press
    /// resolves the message as sent, once.
    /// </summary>
    public void ReceiveInput(PrineVia.TBInputType button)
    {
        // Example with "hi" (length 2): the first hit makes the index 1, shows "h" and relabels
        // for 'I'. The second makes it 2 and shows "hi", and since 2 is not below 2, PrepForSend
        // arms the send step. The third, on Action1, makes it 3 and resolves the message.
        if (button == targetButtonType)
        {
            switch (button)
            {
                case PrineVia.TBInputType.Action1:
                    _playerAnimationController.PressButton(1);
                    iTween.PunchScale(actionSprites[0].gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f);
                    break;
                case PrineVia.TBInputType.Action2:
                    _playerAnimationController.PressButton(2);
                    iTween.PunchScale(actionSprites[1].gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f);
                    break;
                case PrineVia.TBInputType.Action3:
                    _playerAnimationController.PressButton(3);
                    iTween.PunchScale(actionSprites[2].gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f);
                    break;
                case PrineVia.TBInputType.Action4:
                    _playerAnimationController.PressButton(4);
                    iTween.PunchScale(actionSprites[3].gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f);
                    break;
            }

            // Counted before the checks below, so the progress text and the end test both include
            // this press.
            targetProgressIndex++;

            // ResolveCurrentMessage calls ToggleInputPanel(false), which sets targetProgressIndex
            // to 0, so after a send the test below sees 0 and relabels the buttons for the reply's
            // first letter.
            if (readyToSend)
            {
                _sendSprite.gameObject.SetActive(false);
                _messagesScreen.ResolveCurrentMessage(true);
            }
            else
            {
                UpdateMessageProgress();
            }

            if (targetProgressIndex < targetMessageLength)
            {
                MasterAudio.PlaySound3DFollowTransformAndForget("Message_Input", this.transform);
                UpdateButtons();
            }
            else
            {
                MasterAudio.PlaySound3DFollowTransformAndForget("Message_Input", this.transform);
                PrepForSend();
            }
            
        }
        else
        {
            // Wrong press: shakes the pressed button sideways instead of punching its scale.
            switch (button)
            {
                case PrineVia.TBInputType.Action1:
                    iTween.PunchPosition(actionSprites[0].gameObject, new Vector3(0.01f, 0, 0), 0.5f);
                    break;
                case PrineVia.TBInputType.Action2:
                    iTween.PunchPosition(actionSprites[1].gameObject, new Vector3(0.01f, 0, 0), 0.5f);
                    break;
                case PrineVia.TBInputType.Action3:
                    iTween.PunchPosition(actionSprites[2].gameObject, new Vector3(0.01f, 0, 0), 0.5f);
                    break;
                case PrineVia.TBInputType.Action4:
                    iTween.PunchPosition(actionSprites[3].gameObject, new Vector3(0.01f, 0, 0), 0.5f);
                    break;
            }

            // Cuts any sound still playing on this transform, such as an earlier input sound,
            // before the error sound starts.
            MasterAudio.StopAllSoundsOfTransform(this.transform);
            MasterAudio.PlaySound3DAtTransform("Message_Error", this.transform);

            if (isTutorial)
            {
                FindObjectOfType<TutorialScreens>().ShowBadInput();
            }
            
            // Progress is never moved back by a wrong press; the only cost is this timer penalty.
            _timer.SubtractPenalty(1);
        }
    }

    /// <summary>
    /// Takes the next character in upper case and picks the correct button with rand.Next(1, 5),
    /// which gives 1 to 4 because the upper bound is exclusive. It fills all four labels with
    /// decoys, then overwrites the chosen one with the real character. Decoys differ from that
    /// character but may repeat one another. Example: for 'i' and a roll of 3, label index 2 shows
    /// 'I' and Action3 is correct. Requires targetProgressIndex below targetMessage.Length.
    /// </summary>
    private void UpdateButtons()
    {
        char c = targetMessage[targetProgressIndex].ToString().ToUpper()[0];

        targetButton = rand.Next(1, 5);

        switch (targetButton)
        {
            case 1:
                targetButtonType = PrineVia.TBInputType.Action1;
                break;
            case 2:
                targetButtonType = PrineVia.TBInputType.Action2;
                break;
            case 3:
                targetButtonType = PrineVia.TBInputType.Action3;
                break;
            case 4:
                targetButtonType = PrineVia.TBInputType.Action4;
                break;
        }

        for (int i = 0; i < 4; i++)
        {
            actionLabels[i].text = GetLetter(c).ToString();
        }

        actionLabels[targetButton - 1].text = c.ToString();
    }

    /// <summary>
    /// Arms the send step: blanks every label, shows the send sprite and makes Action1 the only
    /// correct button, so any other press counts as an error. In a tutorial it first advances
    /// TutorialScreens.
    /// </summary>
    private void PrepForSend()
    {
        if (isTutorial) FindObjectOfType<TutorialScreens>().Advance();

        readyToSend = true;
        _sendSprite.gameObject.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            actionLabels[i].text = string.Empty;
        }
        
        targetButton = 1;
        targetButtonType = PrineVia.TBInputType.Action1;
    }

    /// <summary>
    /// Draws from letterBank and retries by recursion until the result differs from l. The 39 bank
    /// entries are distinct, so when l is among them a draw matches with chance 1 in 39 and retries
    /// stay rare; when l isn't in the bank the first draw is kept.
    /// </summary>
    private char GetLetter(char l)
    {
        char c = letterBank[rand.Next(0, letterBank.Length)];

        if (c == l)
        {
            c = GetLetter(l);
        }

        return c;
    }

    /// <summary>
    /// Shows the first targetProgressIndex characters, for example "he" of "hey" after two correct
    /// presses.
    /// </summary>
    private void UpdateMessageProgress()
    {
        targetMessageProgress.text = targetMessage.Substring(0, targetProgressIndex);
    }

	/// <summary>
	/// Plays the slide tween forward to show the panel or in reverse to hide it, and in both cases
	/// stores the tutorial flag and restarts progress at the first character.
	/// </summary>
	public void ToggleInputPanel(bool on, bool tutorial = false)
    {
        if (!on)
        {
            _tweenPosition.Play(uTools.PlayDirection.Reverse);
        }
        else
        {
            _tweenPosition.Play(uTools.PlayDirection.Forward);
        }

        isTutorial = tutorial;
        targetProgressIndex = 0;
    }

    /// <summary>
    /// Used only for decoys; the correct character always comes from the reply itself.
    /// </summary>
    private void InitializeAlphabet()
    {
        letterBank = new char[39] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '0', '1', '2', '3', '4', '5', '6', '7', '8', '!', '?', '$', '#' };
    }

}
