using UnityEngine.EventSystems;

/// <summary>
/// A list of pages scrolled sideways by a drag: a horizontal drag of more than 100 pixels turns the page.
/// </summary>
public class List_ScrollNDrag : Drag_Module
{
	public override void OnBeginDrag(PointerEventData eventdata)
	{
		Drag_Move = eventdata.position;
		Drag_Distrect = Distrect.NONE;
	}

	public override void OnDrag(PointerEventData eventdata)
	{
		if (Drag_Distrect == Distrect.NONE)
			Drag_Distrect = Get_Drag_Distrect(eventdata);
	}

	public override void OnEndDrag(PointerEventData eventdata)
	{
		if (Drag_Distrect == Distrect.LEFT_N_RIGHT)
			Move_Scroll(eventdata);
	}
}
