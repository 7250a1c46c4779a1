/*
 * Polls the gamepad every frame and turns presses into calls on the Phone on the same object. Each
 * face button is forwarded on its own, so several can fire in one frame. At most one direction is
 * sent per frame, checked in the order Up, Down, Left, Right. A direction counts from a D-pad
 * button press or from the first frame the right stick or D-pad axis moves to that side, and
 * per-direction flags stop a held input from repeating until it comes back.
 */
using UnityEngine;
using PrineVia;

public class PhoneInput : MonoBehaviour {
    private Phone phone;

    /// <summary>
    /// Set when the right stick has fired in a direction and cleared once its axis leaves that
    /// side.
    /// </summary>
    private bool stickRight;
    private bool stickLeft;
    private bool stickUp;
    private bool stickDown;

    /// <summary>
    /// Separate latches for the D-pad axes, so stick and pad don't block each other.
    /// </summary>
    private bool padRight;
    private bool padLeft;
    private bool padUp;
    private bool padDown;

    void Awake()
    {
        phone = GetComponent<Phone>();
    }

    void Update()
    {
        if (TBGamepad.ButtonWasPressed(TBInputType.Action1))
        {
            phone.OnFaceButtonInput(TBInputType.Action1);
        }

        if (TBGamepad.ButtonWasPressed(TBInputType.Action2))
        {
            phone.OnFaceButtonInput(TBInputType.Action2);
        }

        if (TBGamepad.ButtonWasPressed(TBInputType.Action3))
        {
            phone.OnFaceButtonInput(TBInputType.Action3);
        }

        if (TBGamepad.ButtonWasPressed(TBInputType.Action4))
        {
            phone.OnFaceButtonInput(TBInputType.Action4);
        }

        // Because of the else-if chain, a lower-priority check isn't run on a frame a higher one
        // fires, so its latches aren't refreshed that frame.
        if (PressedUp())
        {
            phone.OnDirectionalInput(DirectionalInputType.Up);
        }
        else if (PressedDown())
        {
            phone.OnDirectionalInput(DirectionalInputType.Down);
        }
        else if (PressedLeft())
        {
            phone.OnDirectionalInput(DirectionalInputType.Left);
        }
        else if (PressedRight())
        {
            phone.OnDirectionalInput(DirectionalInputType.Right);
        }

        if (TBGamepad.ButtonWasPressed(TBInputType.Start))
        {
            phone.OnStartInput();
        }
    }

    /// <summary>
    /// Checks the D-pad button first and returns at once, which skips the latch updates below for
    /// that frame. Any negative axis value counts, with no dead zone.
    /// </summary>
    private bool PressedLeft()
    {
        if (TBGamepad.ButtonWasPressed(TBInputType.DPadLeft))
        {
            return true;
        }

        // Example: stick readings 0, -0.5, -0.8, 0, -0.3 over five frames return true only on the
        // -0.5 and -0.3 frames.
        if (TBGamepad.GetAxis(TBInputType.RightStickX) < 0f)
        {
            if (!stickLeft)
            {
                stickLeft = true;
                return true;
            }
        }
        else
        {
            stickLeft = false;
        }

        if (TBGamepad.GetAxis(TBInputType.DPadX) < 0f)
        {
            if (!padLeft)
            {
                padLeft = true;
                return true;
            }
        }
        else
        {
            padLeft = false;
        }

        return false;
    }

    /// <summary>
    /// Same as PressedLeft, but for positive X values.
    /// </summary>
    private bool PressedRight()
    {
        if (TBGamepad.ButtonWasPressed(TBInputType.DPadRight))
        {
            return true;
        }

        if (TBGamepad.GetAxis(TBInputType.RightStickX) > 0f)
        {
            if (!stickRight)
            {
                stickRight = true;
                return true;
            }
        }
        else
        {
            stickRight = false;
        }

        if (TBGamepad.GetAxis(TBInputType.DPadX) > 0f)
        {
            if (!padRight)
            {
                padRight = true;
                return true;
            }
        }
        else
        {
            padRight = false;
        }

        return false;
    }

    /// <summary>
    /// Same pattern on the Y axes, where a positive value means up.
    /// </summary>
    private bool PressedUp()
    {
        if (TBGamepad.ButtonWasPressed(TBInputType.DPadUp))
        {
            return true;
        }

        if (TBGamepad.GetAxis(TBInputType.RightStickY) > 0f)
        {
            if (!stickUp)
            {
                stickUp = true;
                return true;
            }
        }
        else
        {
            stickUp = false;
        }

        if (TBGamepad.GetAxis(TBInputType.DPadY) > 0f)
        {
            if (!padUp)
            {
                padUp = true;
                return true;
            }
        }
        else
        {
            padUp = false;
        }

        return false;
    }

    /// <summary>
    /// Same pattern on the Y axes, where a negative value means down.
    /// </summary>
    private bool PressedDown()
    {
        if (TBGamepad.ButtonWasPressed(TBInputType.DPadDown))
        {
            return true;
        }

        if (TBGamepad.GetAxis(TBInputType.RightStickY) < 0f)
        {
            if (!stickDown)
            {
                stickDown = true;
                return true;
            }
        }
        else
        {
            stickDown = false;
        }

        if (TBGamepad.GetAxis(TBInputType.DPadY) < 0f)
        {
            if (!padDown)
            {
                padDown = true;
                return true;
            }
        }
        else
        {
            padDown = false;
        }

        return false;
    }
}
