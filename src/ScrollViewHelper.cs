/*
 * Keeps list items under a content RectTransform and stacks the active ones down from the top. It
 * sizes the content to fit them and returns removed items to ResourceManager.
 */
using System.Collections.Generic;
using UnityEngine;
using ST;

public class ScrollViewHelper : MonoBehaviour
{
	[SerializeField]
	private RectTransform			_content;

	private List<BaseListItem>		_items = new List<BaseListItem>();

	public void AddItem( BaseListItem item )
	{
		if( item == null ) return;

		_items.Add( item );
		Util.LinkTransform( _content, item.RectTransform );
	}

	public void SetActiveItem( int index, bool isActive )
	{
		if( index < 0 || index >= _items.Count || _items[ index ] == null ) return;
		_items[index].gameObject.SetActive(isActive);
	}

	/// <summary>
	/// The width is that of the widest active item, and the height is the sum of active item
	/// heights with sub-items times 1.75. Inactive items are skipped in both passes.
	/// </summary>
	public void CalcurateContentSize()
	{
		//정렬 및 높이계산
		var maxwidth = 0f;
		var totalHeight = 0f;
		foreach( var item in _items )
		{
			if( !item.gameObject.activeInHierarchy )
				continue;

			if( item.GetItemWidthWithSubItems() > maxwidth )
				maxwidth = item.GetItemWidthWithSubItems();
			totalHeight += item.GetItemHeightWithSubItems() * 1.75f;
		}
		_content.sizeDelta = new Vector2( maxwidth, totalHeight );

		// The x position is half the widest width and y starts at 5. For an item with its own
		// height 40 and 100 with sub-items, it is placed at y -35, and the next item starts from
		// -35 - (100 - 10) = -125.
		var xPos = maxwidth / 2;
		var yPos = 5f;
		foreach( var item in _items )
		{
			if( !item.gameObject.activeInHierarchy )
				continue;

			var itemHeight = item.RectTransform.sizeDelta.y;
			yPos -= itemHeight;
			item.RectTransform.localPosition = new Vector3( xPos, yPos, item.RectTransform.localPosition.z );
			yPos -= item.GetItemHeightWithSubItems() - itemHeight * 0.25f;
		}
	}

	public BaseListItem RemoveItem( int index )
	{
		if( index < 0 || index >= _items.Count || _items[ index ] == null ) return null;

		var deleteItem = _items[ index ];
		// Detaches the item before releasing its GameObject, and still returns the removed item to
		// the caller.
		deleteItem.RectTransform.parent = null;
		_items.RemoveAt( index );
		ResourceManager.Instance.Release( deleteItem.gameObject );
		JJDebug.Log( "Remove Item : " + index );
		return deleteItem;
	}

	public BaseListItem GetItem( int index )
	{
		// Has no range check, so a bad index throws ArgumentOutOfRangeException from List.
		return _items[ index ];
	}

	public void Clear()
	{
		foreach( var item in _items )
		{
			item.RectTransform.parent = null;
			ResourceManager.Instance.Release( item.gameObject );
		}
		_items.Clear();
	}

	void Start()
	{

	}

	void Update()
	{

	}
}
