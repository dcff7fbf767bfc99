/*
 * Turns a pointer press and release on this UI element into a swipe event that carries a planar
 * direction. Handlers are attached to the EventTrigger in code, and a pointer exit cancels the
 * gesture.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class Swiper : MonoBehaviour
{
	public delegate void SwipedHandler(Direction.Planar direction);

	[SerializeField]
	private float minSwipeDistance;

	public event SwipedHandler SwipedListeners;


	private EventTrigger eventTrigger;
	private Canvas parentCanvas;

	private bool dragInProgress;
	private Vector2 downPosition;

	private void Awake()
	{
		eventTrigger = GetComponent<EventTrigger>();

		AddTrigger(EventTriggerType.PointerDown, OnPointerDown);
		AddTrigger(EventTriggerType.PointerUp, OnPointerUp);
		AddTrigger(EventTriggerType.PointerExit, OnPointerExit);

		parentCanvas = GetComponentInParent<Canvas>();
	}

	private void AddTrigger(EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> call)
	{
		var entry = new EventTrigger.Entry {eventID = type};
		entry.callback.AddListener(call);
		eventTrigger.triggers.Add(entry);
	}

	public void OnPointerDown(BaseEventData data)
	{
		// The screen position is stored raw and converted to local space only on release.
		downPosition = ((PointerEventData)data).position;
		dragInProgress = true;
	}

	public void OnPointerUp(BaseEventData data)
	{
		if (!dragInProgress) return;

		dragInProgress = false;

		Vector2 localDown;
		// Both points are converted into this rect's local space using the canvas camera, so the
		// distance is in UI units rather than pixels.
		RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, downPosition,
			parentCanvas.worldCamera, out localDown);

		Vector2 localPointerPosition;
		RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, ((PointerEventData)data).position,
			parentCanvas.worldCamera, out localPointerPosition);

		Vector2 delta = localPointerPosition - localDown;

		// Squared lengths are compared to avoid a square root; with minSwipeDistance 50, a delta
		// of (30, 30) gives 1800, which is under 2500 and is ignored.
		if (delta.sqrMagnitude < minSwipeDistance * minSwipeDistance) return;
		var direction = VectorUtils.GetDirection2D(delta);

		// A delta that resolves to no planar direction raises no event.
		if (direction == Direction.PlanarCenter.Center) return;

		if (SwipedListeners != null) SwipedListeners((Direction.Planar)direction);
	}

	public void OnPointerExit(BaseEventData data)
	{
		// Leaving the element drops the drag, so a release outside it is not taken as a swipe.
		dragInProgress = false;
	}
}
