// Stand-in for Unity's UI widgets (Text, Image, Selectable, Button, Slider): they hold their state and
// answer navigation and submit events; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		float m_FillAmount = 1;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	// Only explicit neighbours: there is no layout to search.
	public struct Navigation
	{
		public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }

		public Mode mode;
		public Selectable selectOnUp;
		public Selectable selectOnDown;
		public Selectable selectOnLeft;
		public Selectable selectOnRight;
	}

	public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
	{
		public bool interactable = true;
		public Navigation navigation;

		/// <summary>
		/// The neighbour is returned whatever the mode, even None; Unity returns it only in
		/// Explicit mode and otherwise searches the layout or gives null.
		/// </summary>
		public Selectable FindSelectableOnUp () { return navigation.selectOnUp; }
		public Selectable FindSelectableOnDown () { return navigation.selectOnDown; }
		public Selectable FindSelectableOnLeft () { return navigation.selectOnLeft; }
		public Selectable FindSelectableOnRight () { return navigation.selectOnRight; }

		public virtual void OnMove (AxisEventData eventData)
		{
			switch (eventData.moveDir)
			{
			case MoveDirection.Up: Navigate(eventData, FindSelectableOnUp()); break;
			case MoveDirection.Down: Navigate(eventData, FindSelectableOnDown()); break;
			case MoveDirection.Left: Navigate(eventData, FindSelectableOnLeft()); break;
			case MoveDirection.Right: Navigate(eventData, FindSelectableOnRight()); break;
			}
		}

		void Navigate (AxisEventData eventData, Selectable next)
		{
			if (next != null && next.isActiveAndEnabled && next.interactable)
				EventSystem.current.SetSelectedGameObject(next.gameObject, eventData);
		}

		public virtual void OnSelect (BaseEventData eventData) { }
		public virtual void OnDeselect (BaseEventData eventData) { }

		public virtual void Select ()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting)
				return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, ISubmitHandler, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		void Press ()
		{
			if (isActiveAndEnabled && interactable)
				onClick.Invoke();
		}

		public virtual void OnSubmit (BaseEventData eventData) { Press(); }
		/// <summary>
		/// Any click presses here; Unity's Button ignores clicks that are not made with the left
		/// button.
		/// </summary>
		public virtual void OnPointerClick (PointerEventData eventData) { Press(); }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0;
		public float maxValue = 1;
		public bool wholeNumbers;

		float m_Value;

		// Clamped to minValue..maxValue (rounded with wholeNumbers); onValueChanged only on a change.
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
					v = (float)Math.Round(v);
				if (v == m_Value)
					return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}

		public float normalizedValue
		{
			get { return Mathf.Approximately(minValue, maxValue) ? 0 : (value - minValue) / (maxValue - minValue); }
			set { this.value = minValue + (maxValue - minValue) * Mathf.Clamp01(value); }
		}

		float stepSize { get { return wholeNumbers ? 1 : (maxValue - minValue) * 0.1f; } }

		// Left and right step the value; up and down navigate.
		public override void OnMove (AxisEventData eventData)
		{
			if (!isActiveAndEnabled || !interactable)
			{
				base.OnMove(eventData);
				return;
			}
			switch (eventData.moveDir)
			{
			// Left and right always step here; Unity steps only on a horizontal slider with no
			// neighbour that way, and navigates otherwise.
			case MoveDirection.Left:
				value -= stepSize;
				eventData.Use();
				break;
			case MoveDirection.Right:
				value += stepSize;
				eventData.Use();
				break;
			default:
				base.OnMove(eventData);
				break;
			}
		}
	}
}
