using UnityEngine;

/// <summary>
/// Base of the list items that are built from their data.
/// </summary>
public class BaseItemFrame : MonoBehaviour
{
	public delegate void Item_Event(BaseItemFrame item_obj);

	public Item_Event Click_Event;
	public Item_Event Press_Event;

	// The view the item is built from.
	protected string str_prefab_name;

	protected virtual void Awake()
	{
	}

	public virtual void Set_Data(object[] item_data)
	{
	}

	public virtual object[] Get_Data()
	{
		return null;
	}

	public void Set_Event_CallBack(Item_Event click, Item_Event press)
	{
		Click_Event = click;
		Press_Event = press;
	}

	public virtual void Default_ClickEvent(BaseItemFrame item_obj)
	{
	}

	public virtual void Default_PressEvent(BaseItemFrame item_obj)
	{
	}

	/// <summary>
	/// A tap on the item.
	/// </summary>
	public void OnClickItem()
	{
		if (Click_Event != null)
			Click_Event(this);
	}
}
