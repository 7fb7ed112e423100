/*
 * Keeps a list of BaseListItem entries parented under a grid content rect inside a scroll view,
 * and sizes and scrolls that content by hand. Items are added and removed by index;
 * CalcurateContentSize must run after adding or toggling items, since it sets the content height
 * that SetFocus reads. Removed or cleared items are unparented and handed to
 * ResourceManager.Release.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GridLayoutGroupHelper : MonoBehaviour {
	[SerializeField]
	RectTransform _scrollRect;
	[SerializeField]
	RectTransform _content;
	[SerializeField]
	GridLayoutGroup	_gridLayoutGroup;
	
	float _height;
	
	List<BaseListItem> _items = new List<BaseListItem>();
	/// <summary>
	/// A null item is ignored and gets no index.
	/// </summary>
	public void AddItem(BaseListItem item) {
		if(item == null) {
			return;
		}
		
		_items.Add(item);
		Util.LinkTransform(_content, item.RectTransform);
	}

    public void SetActiveItem(int index, bool isActive) {
        // Out-of-range or destroyed entries are ignored.
        if(index < 0 || index >= _items.Count || null == _items[index]) {
			return;
		}

        _items[index].gameObject.SetActive( isActive );
    }

	/// <summary>
	/// Counts only active items, with the spacing between them, e.g. 3 items, 2 active, cell 100,
	/// spacing 10 gives 210.
	/// </summary>
	public void CalcurateContentSize() {
		float width = _gridLayoutGroup.cellSize.x;
		_height = 0f;
		int activeCount = 0;
		foreach( BaseListItem item in _items ) {
            // activeInHierarchy also reflects parents, so if the content itself is inactive the
            // height comes out 0.
            if( false == item.gameObject.activeInHierarchy  ) {
                continue;
            }
            
			_height += _gridLayoutGroup.cellSize.y;
			activeCount++;
		}

		// 간격 계산
		if( activeCount > 0 ) {
			_height += (activeCount-1) * _gridLayoutGroup.spacing.y;
		}
		
		// Width is one cell, so the content is laid out as a single column.
		_content.sizeDelta = new Vector2(width, _height);

		// E.g. a height of 210 places the grid at local y -105.
		_gridLayoutGroup.transform.localPosition = new Vector3(_gridLayoutGroup.transform.localPosition.x, -_height/2f, _gridLayoutGroup.transform.localPosition.z);
    }
	
	
	public BaseListItem RemoveItem(int index) {
		if(index < 0 || index >= _items.Count || null == _items[index] ) {
			return null;
		}
		
		BaseListItem item = _items[index];
        // The returned item has already been passed to Release before the caller gets it.
        item.RectTransform.parent = null;
		_items.RemoveAt(index);
		ResourceManager.Instance.Release(item.gameObject);
		
		JJDebug.Log("Remove Item : " + index);
		
		return item;
	}
	
	public BaseListItem GetItem(int index) {
		// No range check; a bad index throws ArgumentOutOfRangeException from the list.
		return _items[index];
	}
	
	public void Clear() {
		foreach( BaseListItem item in _items ) {
            item.RectTransform.parent = null;
			ResourceManager.Instance.Release(item.gameObject);
		}
		_items.Clear();
	}
	
	/// <summary>
	/// Starts from the scroll position that shows the top; e.g. content 1000, view 400 gives -300,
	/// then focus 2 with cell 100 and spacing 10 adds 220.
	/// </summary>
	public void SetFocus(int focusIndex) {
		
		
		float minHeight = (_content.sizeDelta.y - _scrollRect.sizeDelta.y) * -0.5f;

		float allHeight = minHeight;
		
		// An index of 0 or less keeps the top position.
		if(focusIndex > 0) {
			allHeight += _gridLayoutGroup.cellSize.y * (focusIndex);
            allHeight += focusIndex * _gridLayoutGroup.spacing.y;
		}
		
		_content.transform.localPosition = new Vector3(_content.transform.localPosition.x, allHeight, _content.transform.localPosition.z);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
