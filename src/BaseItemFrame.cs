using UnityEngine;

/// <summary>
/// Base of the list items that are built from their data.
/// </summary>
public class BaseItemFrame : MonoBehaviour
{
	public delegate void Item_Event(BaseItemFrame item_obj);

	protected virtual void Awake()
	{
	}

	public virtual void Set_Data(object[] item_data)
	{
	}
}
