/*
 * Coordinates one text-message exchange between the phone, MessageGenerator, MessageInput and
 * MessageTimer. GenerateNewMessage or GenerateTutorialMessage switches the phone to Texting and
 * asks the generator for a message. One second later, the input panel opens and the timer starts.
 * Button and direction input reach MessageInput only while acceptingInput is set.
 * ResolveCurrentMessage is called by MessageInput on a send or by MessageTimer on timeout; it
 * closes the panel, updates the counts, notifies the player, stops the timer and returns the phone
 * to Idle 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagesScreen : MonoBehaviour
{
    public Text NPCmessage;
    public Image[] colorSprites;
    public MessageInput _messageInput;

    private Phone _phone;
    private MessageGenerator _messageGenerator;
    private MessageTimer _messageTimer;
    private bool acceptingInput;
    private ScreenIdle _screenIdle;
    private SceneLoadParameters _sceneParams;
    private bool isTutorialMessage;
    private bool turnedOn;
    private int _successfulMessages;
    private int _failedMessages;

    void Awake()
    {
        _phone = FindObjectOfType<Phone>();
        _screenIdle = FindObjectOfType<ScreenIdle>();
        _messageTimer = FindObjectOfType<MessageTimer>();
        _messageGenerator = GetComponent<MessageGenerator>();
        _sceneParams = FindObjectOfType<SceneLoadParameters>();
        transform.localPosition = new Vector3(391, 0, 0);
    }

    /// <summary>
    /// difficulty is passed straight to MessageGenerator.GetNewMessage.
    /// </summary>
    public void GenerateNewMessage(int difficulty)
    {
        if (_phone.GetPhoneState() == PhoneState.Texting)
        {
            Debug.Log("Player is already texting, won't generate a new message on top of current message!");
            return;
        }

        _phone.SetPhoneState(PhoneState.Texting);

        // Phone.SetPhoneState ignores requests from states it has no case for, such as Results, so
        // the state is read again before going on.
        if (_phone.GetPhoneState() != PhoneState.Texting)
        {
            Debug.Log("Attempted to change state to Texting, but could not!");
            return;
        }
        
        _phone.SendNewNotification(PhoneNotificationType.NewMessage);

        _messageGenerator.GetNewMessage(difficulty);

        // The panel and timer start one second after the new-message notification.
        Invoke("BeginMessageScreen", 1f);
    }

    private void BeginMessageScreen()
    {
        acceptingInput = true;
        _messageInput.ToggleInputPanel(true);
        _messageTimer.StartTimer();
    }

    /// <summary>
    /// Input is switched off first so no further press reaches MessageInput, and the timer is
    /// stopped before the next message is scheduled. Outside Tutorial game mode the phone then
    /// starts its random 6–10 second countdown to the next message. The state returns to Idle only
    /// after 1.5 seconds.
    /// </summary>
    public void ResolveCurrentMessage(bool success)
    {
        _messageInput.ToggleInputPanel(false);
        acceptingInput = false;

        if (success)
        {
            _successfulMessages++;
            _phone.SendNewNotification(PhoneNotificationType.MessageSent);
            if (isTutorialMessage)
            {
                // A tutorial message may have hidden the timer; it is shown again once the message
                // resolves.
                if (!_messageTimer.gameObject.activeSelf)
                {
                    _messageTimer.gameObject.SetActive(true);
                }
                FindObjectOfType<TutorialScreens>().Advance();
                FindObjectOfType<TutorialScreens>().PassMessage();
            }
        }
        else
        {
            _failedMessages++;
            _phone.SendNewNotification(PhoneNotificationType.FriendLost);
            if (isTutorialMessage)
            {
                if (!_messageTimer.gameObject.activeSelf)
                {
                    _messageTimer.gameObject.SetActive(true);
                }
                StartCoroutine(FindObjectOfType<TutorialScreens>().FailMessage());
            }
            else
            {
                // Outside a tutorial, a failure also costs a friend on the idle screen.
                _screenIdle.LoseFriend();
            }
        }

        _messageTimer.StopTimer();

        if (_sceneParams.GetGameMode() != GameMode.Tutorial)
        {
            _phone.CountdownToNextMessage();
        }

        Invoke("ResetPhoneState", 1.5f);
    }

    public int GetSuccesfulMessagesCount()
    {
        return _successfulMessages;
    }

    public int GetFailedMessagesCount()
    {
        return _failedMessages;
    }

    private void ResetPhoneState()
    {   
        _phone.SetPhoneState(PhoneState.Idle);
    }

    /// <summary>
    /// Drops presses between messages and during the one-second delay before the panel opens.
    /// </summary>
    public void SendButtonInput(PrineVia.TBInputType action)
    {
        if (acceptingInput)
        {
            _messageInput.ReceiveInput(action);
        }
    }

    /// <summary>
    /// Down reads the player's reply aloud, Up reads the incoming message, and left and right are
    /// ignored.
    /// </summary>
    public void SendDirectionInput(DirectionalInputType type)
    {
        if (acceptingInput)
        {
            if (type == DirectionalInputType.Down)
            {
                _messageInput.ReceiveDirectionInput(type);
            }
            else if(type == DirectionalInputType.Up)
            {
                TTSManager.Speak(NPCmessage.text);
            }
        }
    }

    public void UpdateNPCText(string s)
    {
        NPCmessage.text = s;
    }

    public void StartNewResponse(string r)
    {
        _messageInput.PrepareForResponse(r);
    }

    /// <summary>
    /// Deactivates this object at the end of a tween while turnedOn is false.
    /// </summary>
    public void OnTweenFinished()
    {
        if (!turnedOn)
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike GenerateNewMessage, this skips the phone-state checks, always asks for difficulty 0,
    /// and shows or hides the timer as useTimer says.
    /// </summary>
    public void GenerateTutorialMessage(bool useTimer)
    {
        _phone.SetPhoneState(PhoneState.Texting);

        _phone.SendNewNotification(PhoneNotificationType.NewMessage);

        _messageGenerator.GetNewMessage(0);

        _messageTimer.gameObject.SetActive(useTimer);

        Invoke("BeginTutorialMessage", 1f);
        isTutorialMessage = true;
    }

    /// <summary>
    /// The timer starts only when GenerateTutorialMessage left it active.
    /// </summary>
    private void BeginTutorialMessage()
    {
        acceptingInput = true;
        _messageInput.ToggleInputPanel(true, true);
        if (_messageTimer.gameObject.activeSelf)
        {
            _messageTimer.StartTimer();
        }
    }
}
