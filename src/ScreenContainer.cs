/*
 * Slides phone screens in and out with position tweens and remembers the one shown. Idle plays
 * that screen's tween in reverse. Texting does the same, then plays the messages screen forward
 * and makes it the shown one. Other states change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenContainer : MonoBehaviour {
    public GameObject _idleScreen;
    public uTools.uTweenPosition _messagesScreen;
    private uTools.uTweenPosition _activeScreen;

    public void ChangeScreens(PhoneState state)
    {
        switch (state)
        {
            case PhoneState.Idle:
                if (_activeScreen != null)
                {
                    _activeScreen.Play(uTools.PlayDirection.Reverse);
                    break;
                }
                break;
            case PhoneState.Texting:
                if (_activeScreen != null)
                {
                    _activeScreen.Play(uTools.PlayDirection.Reverse);
                }
                _messagesScreen.Play(uTools.PlayDirection.Forward);
                _activeScreen = _messagesScreen;
                break;
            default:
                break;
        }
    }
}
