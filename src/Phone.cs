/*
 * Central state machine for the in-game phone. It holds a PhoneState, routes face, Start and
 * directional input according to it, and drives screen changes through ScreenContainer. Awake
 * attaches the phone to a PhonePositionTarget object when one exists, looks up the objects its
 * PhoneType needs and starts text-to-speech setup. In race modes it schedules each next message
 * after a random 6–10 second wait and forwards notifications to the widget. SetPhoneState decides
 * which transitions are accepted, and MessagesScreen re-reads the state to see whether its request
 * went through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrineVia;
using Object = UnityEngine.Object;

public class Phone : MonoBehaviour {
    public PhoneType phoneType;

    private WidgetNotification widgetNotification;
    private MessagesScreen messagesScreen;
    private MainMenuScreen mainMenu;
    private ScreenIdle screenIdle;
    private ScreenContainer screenContainer;
    private HelpMenu helpMenu;
    /// <summary>
    /// State held before the last accepted change; the Paused branch of SetPhoneState leaves it as
    /// it was.
    /// </summary>
    private PhoneState lastPhoneState;
    private PhoneState currentPhoneState;
    private bool _initializeError;

    /// <summary>
    /// Bounds in seconds of the random wait between one message resolving and the next being
    /// generated.
    /// </summary>
    private float _minTimeToNextMessage = 6f;
    private float _maxTimeToNextMessage = 10f;

    private int _speechId;
    private string _inputText = "\n\n\n\n";
    private float _pitch = 1f;
    private float _speechRate = 1f;
    private int _selectedLocale;
    private string[] _localeStrings;

    void Awake()
    {
        // Parents the phone to this object with zero local offset and rotation so it moves with
        // it; without one, the phone keeps its scene placement.
        GameObject phonePositionTarget = GameObject.Find("PhonePositionTarget");

        if (phonePositionTarget != null)
        {
            transform.parent = phonePositionTarget.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        // Race and TimeTrial look up the message, idle, container and notification objects;
        // MainMenu looks up only the menu and help objects and starts in the MainMenu state.
        switch (phoneType)
        {
            case PhoneType.Race:
            case PhoneType.TimeTrial:
                widgetNotification = FindObjectOfType<WidgetNotification>();
                messagesScreen = FindObjectOfType<MessagesScreen>();
                screenIdle = FindObjectOfType<ScreenIdle>();
                screenContainer = FindObjectOfType<ScreenContainer>();
                break;
            case PhoneType.MainMenu:
                currentPhoneState = PhoneState.MainMenu;
                mainMenu = FindObjectOfType<MainMenuScreen>();
                helpMenu = FindObjectOfType<HelpMenu>();
                break;
        }

        // TTSManager gets this object's name and the callback name OnTTSInit, which later receives
        // a status string.
        TTSManager.Initialize(name, "OnTTSInit");
    }

    public void CountdownToNextMessage()
    {
        StartCoroutine("MessageCountdownTimer");
    }

    /// <summary>
    /// Random.RandomRange on floats gives a wait between 6 and 10 seconds, and Random.Range(0, 2)
    /// on ints excludes the upper bound, so the difficulty is 0 or 1.
    /// </summary>
    IEnumerator MessageCountdownTimer()
    {
        yield return new WaitForSeconds(Random.RandomRange(_minTimeToNextMessage, _maxTimeToNextMessage));
        messagesScreen.GenerateNewMessage(Random.Range(0, 2));
    }
    
    /// <summary>
    /// Needs widgetNotification, which Awake only looks up for Race and TimeTrial phones.
    /// </summary>
    public void SendNewNotification(PhoneNotificationType type, string specialText = "", float duration = 1f)
    {
        widgetNotification.SetNotification(type, specialText);
        widgetNotification.ShowNotification(duration);
    }

    /// <summary>
    /// Only Texting and MainMenu react; in MainMenu any face button also closes the help panel
    /// before the menu sees it.
    /// </summary>
    public void OnFaceButtonInput(TBInputType action)
    {
        switch (currentPhoneState)
        {
            case PhoneState.Idle:
                break;
            case PhoneState.Texting:
                messagesScreen.SendButtonInput(action);
                break;
            case PhoneState.Notification:
                break;
            case PhoneState.MainMenu:
                helpMenu.HideHelpPanel();
                mainMenu.ReceiveButtonInput(action);
                break;
            case PhoneState.Start:
                break;
            case PhoneState.Options:
                break;
            case PhoneState.Credits:
                break;
            case PhoneState.Quit:
                break;
        }

    }

    public void OnStartInput()
    {
        switch (currentPhoneState)
        {
            // From the results screen, Start swaps in a fresh SceneLoadParameters from Resources
            // aimed at the main menu and loads the Loading scene. The old copy goes through
            // DestroyImmediate because SceneLoadParameters.Awake makes a new instance destroy
            // itself while another exists. With a deferred Destroy, the old copy would still be
            // present when the new one wakes.
            case PhoneState.Results:
                SceneLoadParameters oldParams = FindObjectOfType<SceneLoadParameters>();
                if (oldParams != null)
                {
                    Object.DestroyImmediate(oldParams.gameObject);
                }
                SceneLoadParameters loadParams = ((GameObject)Object.Instantiate(Resources.Load("SceneLoadParameters"), Vector3.zero, Quaternion.identity)).GetComponent<SceneLoadParameters>();
                loadParams.SetNewParams(TargetScene.MainMenu, GameMode.Race);
                FindObjectOfType<TBSceneManager>().ChangeScene("Loading");
                break;
            case PhoneState.Failure:
                break;
            case PhoneState.MainMenu:
                break;
            // Every state without its own case toggles pause, using Time.timeScale == 1 to tell
            // whether the level is running.
            default:
                if (Time.timeScale == 1)
                {
                    screenIdle.PauseLevel();
                }
                else
                {
                    screenIdle.OnResume();
                }
                break;
        }
    }

    /// <summary>
    /// Only Texting forwards directions; in MainMenu they just close the help panel.
    /// </summary>
    public void OnDirectionalInput(DirectionalInputType direction)
    {
        switch (currentPhoneState)
        {
            case PhoneState.Idle:
                break;
            case PhoneState.Texting:
                messagesScreen.SendDirectionInput(direction);
                break;
            case PhoneState.Notification:
                break;
            case PhoneState.MainMenu:
                helpMenu.HideHelpPanel();
                break;
            case PhoneState.Start:
                break;
            case PhoneState.Options:
                break;
            case PhoneState.Credits:
                break;
            case PhoneState.Quit:
                break;
        }


    }

    public PhoneState GetPhoneState()
    {
        return currentPhoneState;
    }

    /// <summary>
    /// Results is always accepted. Otherwise the current state decides. From Texting, any other
    /// state is taken and the screens change, while from Idle, any state is taken and the screens
    /// change. From Notification or MainMenu the state is taken without a screen change, and from
    /// any unlisted state, such as Results or Failure, the request is ignored. Example: Idle to
    /// Texting sets lastPhoneState to Idle and slides in the messages screen.
    /// </summary>
    public void SetPhoneState(PhoneState state)
    {
        if (state == PhoneState.Results)
        {
            lastPhoneState = currentPhoneState;
            currentPhoneState = state;
        }
        else
        {

            switch (currentPhoneState)
            {
                case PhoneState.Texting:
                    if (state != PhoneState.Texting)
                    {
                        lastPhoneState = currentPhoneState;
                        currentPhoneState = state;
                        screenContainer.ChangeScreens(currentPhoneState);
                    }
                    break;
                case PhoneState.Notification:
                    lastPhoneState = currentPhoneState;
                    currentPhoneState = state;
                    break;
                case PhoneState.Idle:
                    lastPhoneState = currentPhoneState;
                    currentPhoneState = state;
                    screenContainer.ChangeScreens(currentPhoneState);
                    break;
                case PhoneState.MainMenu:
                    lastPhoneState = currentPhoneState;
                    currentPhoneState = state;
                    break;
                // From Paused, asking for Paused again calls OnResume and any other target calls
                // PauseLevel; the requested state is then stored.
                case PhoneState.Paused:
                    if (state == PhoneState.Paused)
                    {
                        screenIdle.OnResume();
                    }
                    else if (state != PhoneState.Results)
                    {
                        screenIdle.PauseLevel();
                    }
                    currentPhoneState = state;
                    break;
            }
        }
    }

    /// <summary>
    /// Passes the start time on to the idle screen's lap timer.
    /// </summary>
    public void StartTimer(float startTime)
    {
        screenIdle.StartNewLapTimer(startTime);
    }

    /// <summary>
    /// message is parsed as an integer status: 0 fills _localeStrings with the available language
    /// names, -1 sets _initializeError, and other values are ignored. A non-numeric message makes
    /// int.Parse throw a FormatException.
    /// </summary>
    private void OnTTSInit(string message)
    {
        switch (int.Parse(message))
        {
            case 0:
                // get available languages
                List<TTSManager.Locale> locales = TTSManager.GetAvailableLanguages();
                _localeStrings = new string[locales.Count];
                for (int i = 0; i < _localeStrings.Length; i++)
                {
                    _localeStrings[i] = locales[i].Name;
                }

                break;
            case -1:
                _initializeError = true;
                break;
        }
    }
}
