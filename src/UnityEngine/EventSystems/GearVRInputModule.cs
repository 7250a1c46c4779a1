/*
 * Supplies a uGUI input module that drives only the selected object. Each frame it sends an update
 * event; then, if navigation events are on, it sends a move event from the horizontal and vertical
 * axes, and submit or cancel only when nothing earlier used the event. Mouse movement and clicks
 * are tracked only to decide when the module activates, and pointer events are not processed. Held
 * directions repeat at inputActionsPerSecond, while a fresh press moves at once.
 */
namespace UnityEngine.EventSystems
{
    [AddComponentMenu("Event/Gear VR Input Module")]
    public class GearVRInputModule : PointerInputModule
    {
        [System.Obsolete("Mode is no longer needed on input module as it handles both mouse and keyboard simultaneously.", false)]
        public enum InputMode
        {
            Mouse,
            Buttons
        }

        [System.Obsolete("Mode is no longer needed on input module as it handles both mouse and keyboard simultaneously.", false)]
        public InputMode inputMode
        {
            // Always reports Mouse; the mode has no effect on processing.
            get { return InputMode.Mouse; }
        }

        [SerializeField]
        private bool m_AllowActivationOnMobileDevice;
        /// <summary>
        /// When true, the module counts as supported even with no mouse present.
        /// </summary>
        public bool allowActivationOnMobileDevice { get { return m_AllowActivationOnMobileDevice; } set { m_AllowActivationOnMobileDevice = value; } }


        [SerializeField]
        private float m_InputActionsPerSecond = 10;
        /// <summary>
        /// Sets the repeat delay for held directions: at 10, moves are at least 0.1 seconds of
        /// unscaled time apart.
        /// </summary>
        public float inputActionsPerSecond { get { return m_InputActionsPerSecond; } set { m_InputActionsPerSecond = value; } }

        /// <summary>
        /// The axis names are also read as buttons, to detect the frame a direction is first
        /// pressed.
        /// </summary>
        [SerializeField]
        private string m_HorizontalAxis = "Horizontal";

        /// <summary>
        /// Name of the vertical axis for movement (if axis events are used).
        /// </summary>
        [SerializeField]
        private string m_VerticalAxis = "Vertical";

        /// <summary>
        /// Name of the submit button.
        /// </summary>
        [SerializeField]
        private string m_SubmitButton = "Submit";

        /// <summary>
        /// Name of the cancel button.
        /// </summary>
        [SerializeField]
        private string m_CancelButton = "Cancel";

        public string horizontalAxis { get { return m_HorizontalAxis; } set { m_HorizontalAxis = value; } }
        public string verticalAxis { get { return m_VerticalAxis; } set { m_VerticalAxis = value; } }
        public string submitButton { get { return m_SubmitButton; } set { m_SubmitButton = value; } }
        public string cancelButton { get { return m_CancelButton; } set { m_CancelButton = value; } }



        /// <summary>
        /// Unscaled time after which the next held-direction move is allowed.
        /// </summary>
        private float m_NextAction;

        /// <summary>
        /// UpdateModule shifts these each frame, and any difference between them counts as mouse
        /// movement for activation.
        /// </summary>
        private Vector2 m_LastMousePosition;
        private Vector2 m_MousePosition;

        protected GearVRInputModule()
        { }

        public override void UpdateModule()
        {
            m_LastMousePosition = m_MousePosition;
            m_MousePosition = Input.mousePosition;
        }

        public override bool IsModuleSupported()
        {
            // Check for mouse presence instead of whether touch is supported,
            // as you can connect mouse to a tablet and in that case we'd want
            // to use ButtonInputModule instead of TouchInputModule
            return m_AllowActivationOnMobileDevice || Input.mousePresent;
        }

        public override bool ShouldActivateModule()
        {
            if (!base.ShouldActivateModule())
                return false;

            // Any submit or cancel press, off-zero axis, mouse movement or left click this frame
            // asks for activation.
            var shouldActivate = Input.GetButtonDown(m_SubmitButton);
            shouldActivate |= Input.GetButtonDown(m_CancelButton);
            shouldActivate |= !Mathf.Approximately(Input.GetAxisRaw(m_HorizontalAxis), 0.0f);
            shouldActivate |= !Mathf.Approximately(Input.GetAxisRaw(m_VerticalAxis), 0.0f);
            shouldActivate |= (m_MousePosition - m_LastMousePosition).sqrMagnitude > 0.0f;
            shouldActivate |= Input.GetMouseButtonDown(0);
            return shouldActivate;
        }

        public override void ActivateModule()
        {
            base.ActivateModule();
            // Setting both to the current position starts with no movement, so stale values don't
            // count as motion.
            m_MousePosition = Input.mousePosition;
            m_LastMousePosition = Input.mousePosition;

            // Falls back to the event system's first selected object so navigation has a target.
            GameObject obj = eventSystem.currentSelectedGameObject;
            if (obj == null)
                obj = eventSystem.firstSelectedGameObject;

            eventSystem.SetSelectedGameObject(obj, GetBaseEventData());
        }

        public override void DeactivateModule()
        {
            base.DeactivateModule();
            ClearSelection();
        }

        public override void Process()
        {
            // An update event used by the selected object ends this frame's processing before move
            // and submit.
            bool usedEvent = SendUpdateEventToSelectedObject();

            if (!eventSystem.sendNavigationEvents)
                return;

            if (!usedEvent)
                usedEvent |= SendMoveEventToSelectedObject();

            if (!usedEvent)
                SendSubmitEventToSelectedObject();
        }

        /// <summary>
        /// Process submit keys.
        /// </summary>
        private bool SendSubmitEventToSelectedObject()
        {
            if (eventSystem.currentSelectedGameObject == null)
                return false;

            var data = GetBaseEventData();
            // Submit and cancel can both fire in one frame and share the same event data, whose
            // used flag is returned.
            if (Input.GetButtonDown(m_SubmitButton))
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);

            if (Input.GetButtonDown(m_CancelButton))
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
            return data.used;
        }

        private bool AllowMoveEventProcessing(float time)
        {
            // A fresh press bypasses the repeat timer; otherwise moves wait for m_NextAction.
            bool allow = Input.GetButtonDown(m_HorizontalAxis);
            allow |= Input.GetButtonDown(m_VerticalAxis);
            allow |= (time > m_NextAction);
            return allow;
        }

        private Vector2 GetRawMoveVector()
        {
            Vector2 move = Vector2.zero;
            move.x = Input.GetAxisRaw(m_HorizontalAxis);
            move.y = Input.GetAxisRaw(m_VerticalAxis);

            // On the press frame a small tilt is snapped to a full step: a raw 0.3 becomes 1 and
            // passes the 0.6 dead zone given to GetAxisEventData, while on later frames it stays
            // 0.3, below that dead zone.
            if (Input.GetButtonDown(m_HorizontalAxis))
            {
                if (move.x < 0)
                    move.x = -1f;
                if (move.x > 0)
                    move.x = 1f;
            }
            if (Input.GetButtonDown(m_VerticalAxis))
            {
                if (move.y < 0)
                    move.y = -1f;
                if (move.y > 0)
                    move.y = 1f;
            }
            return move;
        }

        /// <summary>
        /// Process keyboard events.
        /// </summary>
        private bool SendMoveEventToSelectedObject()
        {
            float time = Time.unscaledTime;

            if (!AllowMoveEventProcessing(time))
                return false;

            Vector2 movement = GetRawMoveVector();
            var axisEventData = GetAxisEventData(movement.x, movement.y, 0.6f);
            // Only a nonzero move vector is sent.
            if (!Mathf.Approximately(axisEventData.moveVector.x, 0f)
                || !Mathf.Approximately(axisEventData.moveVector.y, 0f))
            {
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
            }
            // Rearmed whenever processing was allowed, even if no move was sent.
            m_NextAction = time + 1f / m_InputActionsPerSecond;
            return axisEventData.used;
        }

        private void ProcessMouseEvent()
        {
        }

        private static bool UseMouse(bool pressed, bool released, PointerEventData pointerData)
        {
            return false;
        }

        private void ProcessMousePress(PointerInputModule.MouseButtonEventData data)
        {


        }

        private bool SendUpdateEventToSelectedObject()
        {
            // Returns false with no selection, letting Process go on to move and submit.
            if (eventSystem.currentSelectedGameObject == null)
                return false;

            var data = GetBaseEventData();
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
            return data.used;
        }
    }
}
