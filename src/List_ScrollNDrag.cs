using UnityEngine.EventSystems;

/// <summary>
/// A list of pages scrolled sideways by a drag: a horizontal drag of more than 100 pixels turns the page.
/// </summary>
public class List_ScrollNDrag : Drag_Module
{
	public override void OnBeginDrag(PointerEventData eventdata)
	{
		Drag_Move = eventdata.position;
		Drag_Direction = Direction.NONE;
	}

	public override void OnDrag(PointerEventData eventdata)
	{
		if (Drag_Direction == Direction.NONE)
			Drag_Direction = Get_Drag_Direction(eventdata);
	}

	public override void OnEndDrag(PointerEventData eventdata)
	{
		if (Drag_Direction == Direction.LEFT_N_RIGHT)
			Move_Scroll(eventdata);
	}
}
