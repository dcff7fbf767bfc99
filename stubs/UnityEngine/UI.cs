// Stand-ins for Unity's UI, as state holders: Canvas, CanvasScaler, Graphic, Text (preferredWidth from the
// text's length), Image, Button (onClick, interactable, image, spriteState), ScrollRect, UnityEvent,
// EventTrigger with PointerEventData, and RectTransformUtility.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum HorizontalWrapMode { Wrap, Overflow }

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public static class RectTransformUtility
	{
		/// <summary>A screen point relative to the rectangle's position.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = screenPoint - (Vector2)rect.position;
			return true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerExit, PointerDown, PointerUp, PointerClick }

	public class EventSystem : Behaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class EventTrigger : Behaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		private void Execute(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == id) entry.callback.Invoke(data);
		}

		/// <summary>
		/// Only PointerDown and PointerUp are ever dispatched, so PointerExit and PointerClick
		/// entries never fire here, unlike in Unity, where pointer events for those types run them.
		/// </summary>
		public void OnPointerDown(PointerEventData data) { Execute(EventTriggerType.PointerDown, data); }
		public void OnPointerUp(PointerEventData data) { Execute(EventTriggerType.PointerUp, data); }
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}

	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public HorizontalWrapMode horizontalOverflow;

		public float preferredWidth { get { return (text ?? string.Empty).Length * fontSize * 0.5f; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public struct SpriteState { }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public SpriteState spriteState;

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class ScrollRect : Behaviour { }
}
