/*
 * Lets the user pick a sort order from options the caller supplies. Open receives a map from
 * SORT_INDEX to label together with the current sort index. Click_SortMenu reports the chosen
 * index, and the back key or confirm reports -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Sort : BasePopUpFrame
{
    [SerializeField]
    List<Text> Sort_Icon;
    [SerializeField]
    List<GameObject> Sort_Select;

	Dictionary<SORT_INDEX, string> Sort_List = new Dictionary<SORT_INDEX, string>();
	List<SORT_INDEX> convert_sortlist = new List<SORT_INDEX>();
	
    public void OnClickConfirmButton()
    {
        Util.Invoke(_onSelectEvent, PopupId, -1);
    }
    void OnEnable()
    {
        InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
    }
    void OnDisable()
    {
        InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
    }

    public override void Close()
    {
        base.Close();
    }

	public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
    {   
        base.Open(popupId, param, onselectEvent);

		Sort_List = (Dictionary<SORT_INDEX, string>)param[0];
		int current_sort = (int)param[1];

		// Slot i stands for SORT_INDEX value i. A slot missing from the map hides its parent
		// object, and only the slot equal to current_sort shows its marker; Sort_Select needs at
		// least as many entries as Sort_Icon.
		for(int i = 0; i < Sort_Icon.Count; ++i)
		{
			if(Sort_List.ContainsKey((SORT_INDEX)i))
			{
				Sort_Icon[i].transform.parent.gameObject.SetActive(true);
				Sort_Icon[i].text = Sort_List[(SORT_INDEX)i];
				Sort_Select[i].SetActive(i == current_sort);
			}
			else
			{
				Sort_Icon[i].transform.parent.gameObject.SetActive(false);
			}
		}
    }

    public void Click_SortMenu(int index)
    {
		Util.Invoke(_onSelectEvent, PopupId, index);
    }
}
