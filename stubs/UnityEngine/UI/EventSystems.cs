// Stand-in for Unity's EventSystem: the selected object, input modules driven each frame, event data,
// and ExecuteEvents sending navigation, submit and select events to handler components.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit (BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel (BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove (AxisEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected (BaseEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect (BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect (BaseEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour { }

	public enum MoveDirection { Left, Up, Right, Down, None }

	public class BaseEventData
	{
		EventSystem m_EventSystem;

		public BaseEventData (EventSystem eventSystem) { m_EventSystem = eventSystem; }

		public bool used { get; private set; }
		public void Use () { used = true; }
		public void Reset () { used = false; }

		public BaseInputModule currentInputModule { get { return m_EventSystem.currentInputModule; } }

		public GameObject selectedObject
		{
			get { return m_EventSystem.currentSelectedGameObject; }
			set { m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class AxisEventData : BaseEventData
	{
		public Vector2 moveVector;
		public MoveDirection moveDir;

		public AxisEventData (EventSystem eventSystem) : base(eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }

		public PointerEventData (EventSystem eventSystem) : base(eventSystem) { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1> (T1 handler, BaseEventData eventData);

		public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
		public static readonly EventFunction<ICancelHandler> cancelHandler = (h, d) => h.OnCancel(d);
		public static readonly EventFunction<IMoveHandler> moveHandler = (h, d) => h.OnMove(ValidateEventData<AxisEventData>(d));
		public static readonly EventFunction<IUpdateSelectedHandler> updateSelectedHandler = (h, d) => h.OnUpdateSelected(d);
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
		public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));

		/// <summary>
		/// Data of another type gives null here, so the handler receives null; Unity's
		/// ValidateEventData throws an ArgumentException instead.
		/// </summary>
		public static T ValidateEventData<T> (BaseEventData data) where T : class
		{
			return data as T;
		}

		// Every active, enabled handler of type T on target gets the event; a throwing handler is
		// logged and the rest still run. Returns whether any handler was found.
		public static bool Execute<T> (GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null)
				return false;
			List<T> handlers = new List<T>();
			foreach (Component c in target.GetComponents<Component>())
			{
				Behaviour b = c as Behaviour;
				// Only active, enabled Behaviours are taken; Unity also sends to a handler
				// component that is not a Behaviour.
				if (c is T && b != null && b.isActiveAndEnabled)
					handlers.Add((T)(object)c);
			}
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}
	}

	public class EventSystem : UIBehaviour
	{
		// The most recently enabled EventSystem.
		public static EventSystem current { get; set; }

		public GameObject firstSelectedGameObject;
		public bool sendNavigationEvents = true;

		GameObject m_CurrentSelected;
		BaseEventData m_DummyData;

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
		public BaseInputModule currentInputModule { get; private set; }
		public bool alreadySelecting { get; private set; }

		void OnEnable ()
		{
			current = this;
		}

		void OnDisable ()
		{
			if (currentInputModule != null)
			{
				currentInputModule.DeactivateModule();
				currentInputModule = null;
			}
			if (current == this)
				current = null;
		}

		public void SetSelectedGameObject (GameObject selected)
		{
			if (m_DummyData == null)
				m_DummyData = new BaseEventData(this);
			SetSelectedGameObject(selected, m_DummyData);
		}

		// The old selection gets OnDeselect, the new one OnSelect; nothing happens when it is the same.
		public void SetSelectedGameObject (GameObject selected, BaseEventData pointer)
		{
			if (alreadySelecting)
			{
				Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			if (selected == m_CurrentSelected)
				return;
			alreadySelecting = true;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
			m_CurrentSelected = selected;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			alreadySelecting = false;
		}

		// Ticks the modules on this object, switches to the first that wants to be active when there
		// is no usable current one, then lets the current one process (in the frame it was activated too).
		void Update ()
		{
			List<BaseInputModule> modules = new List<BaseInputModule>();
			foreach (BaseInputModule m in GetComponents<BaseInputModule>())
			{
				if (!m.isActiveAndEnabled)
					continue;
				m.UpdateModule();
				modules.Add(m);
			}
			// A module is picked only when there is no usable current one, so another module never
			// takes over; Unity re-checks every frame, falls back to the first supported module,
			// and skips Process in the frame it changes modules.
			if (currentInputModule == null || !currentInputModule.isActiveAndEnabled)
			{
				foreach (BaseInputModule m in modules)
				{
					if (m.IsModuleSupported() && m.ShouldActivateModule())
					{
						if (currentInputModule != null)
							currentInputModule.DeactivateModule();
						currentInputModule = m;
						m.ActivateModule();
						break;
					}
				}
			}
			if (currentInputModule != null && currentInputModule.isActiveAndEnabled)
				currentInputModule.Process();
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		BaseEventData m_BaseEventData;
		AxisEventData m_AxisEventData;

		protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

		public virtual void UpdateModule () { }
		public virtual bool IsModuleSupported () { return true; }
		public virtual bool ShouldActivateModule () { return enabled && gameObject.activeInHierarchy; }
		public virtual void ActivateModule () { }
		public virtual void DeactivateModule () { }
		public abstract void Process ();

		protected BaseEventData GetBaseEventData ()
		{
			if (m_BaseEventData == null)
				m_BaseEventData = new BaseEventData(eventSystem);
			m_BaseEventData.Reset();
			return m_BaseEventData;
		}

		// Inside the dead zone the direction is None and the vector stays zero.
		protected AxisEventData GetAxisEventData (float x, float y, float moveDeadZone)
		{
			if (m_AxisEventData == null)
				m_AxisEventData = new AxisEventData(eventSystem);
			m_AxisEventData.Reset();
			m_AxisEventData.moveDir = DetermineMoveDirection(x, y, moveDeadZone);
			m_AxisEventData.moveVector = m_AxisEventData.moveDir == MoveDirection.None ? Vector2.zero : new Vector2(x, y);
			return m_AxisEventData;
		}

		// None when both axes are inside the dead zone, else the larger axis decides.
		protected static MoveDirection DetermineMoveDirection (float x, float y, float deadZone)
		{
			// Each axis is tested alone, so (0.3, 0.3) with dead zone 0.4 gives None here, while
			// Unity tests the vector's length, 0.42, and gives Up.
			if (Math.Abs(x) < deadZone && Math.Abs(y) < deadZone)
				return MoveDirection.None;
			if (Math.Abs(x) > Math.Abs(y))
				return x > 0 ? MoveDirection.Right : MoveDirection.Left;
			return y > 0 ? MoveDirection.Up : MoveDirection.Down;
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		public class MouseButtonEventData
		{
			public PointerEventData buttonData;
		}

		protected void ClearSelection ()
		{
			eventSystem.SetSelectedGameObject(null, GetBaseEventData());
		}
	}
}
