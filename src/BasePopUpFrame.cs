/*
 * Pop-up base that stores an id and a selection callback on Open and keeps itself drawn above its
 * siblings. Awake and every Open set a flag; LateUpdate then moves the pop-up to the last sibling
 * slot and clears the flag once it has a parent.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class BasePopUpFrame : BaseFrame {
    protected System.Action<int, object> _onSelectEvent;
    private int _popUpId;
    public int PopupId { get { return _popUpId; } }

    protected object[] mParams;
    
    protected override void Awake() {
        base.Awake();

        IsUpdatableSiblingIndex = true;
        UpdateSiblingIndex();
    }

    /// <summary>
    /// Params are stored before the shared overload runs; opening through the two-argument overload
    /// leaves the previous mParams in place.
    /// </summary>
    public virtual void Open(int popupId, object[] param, System.Action<int, object> onselectEvent) {
        mParams = param;
        Open(popupId, onselectEvent);
    }
    
    public virtual void Open(int popupId, System.Action<int, object> onselectEvent) {
        _popUpId = popupId;
        _onSelectEvent = onselectEvent;
        
        gameObject.SetActive(true);

        IsUpdatableSiblingIndex = true;
    }
    
    public virtual void Close() {
        gameObject.SetActive(false);
    }
    
    private bool IsUpdatableSiblingIndex = true;
    public virtual void UpdateSiblingIndex() {
		// Without a parent the flag stays set, so LateUpdate keeps retrying each frame until the
		// pop-up is parented.
		if( null == transform.parent ) {
			return;
		}
		
        // Asking for index childCount puts the pop-up in the last slot, so it draws above the
        // other children.
        transform.SetSiblingIndex(transform.parent.childCount);

        IsUpdatableSiblingIndex = false;
    }

    public void LateUpdate() {
        if(IsUpdatableSiblingIndex == false) {
            return;
        }

        UpdateSiblingIndex();
    }

}
