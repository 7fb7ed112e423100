using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The flipper: a drag on it, or its button ("Shot"), shoots the current ball; the drag curves the shot. A ball held
/// for a charge leaves with its spin.
/// </summary>
public class FlipperController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private Vector2 _drag;

	public void Button_EventTrigeer(string evt)
	{
		if (evt == "Shot")
			Shot(Vector2.zero);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		_drag = Vector2.zero;
	}

	public void OnDrag(PointerEventData eventData)
	{
		_drag = eventData.position - eventData.pressPosition;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		Shot(_drag);
	}

	private void Shot(Vector2 drag)
	{
		InGameManager manager = InGameManager.Instance;
		if (manager.pauseGame || manager.BallControllers.Count == 0)
			return;
		BallController current = manager.BallControllers[manager.CurrentBallIndex];
		bool isCharged = current.Ball.State == BallState.BallCharge;
		current.FlipperShot(isCharged, drag);
		if (isCharged)
			manager.ClearFieldGuage();
	}
}
