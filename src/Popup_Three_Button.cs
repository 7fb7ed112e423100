/*
 * Shows a title, a message and button labels, and reports the index of the pressed button to the
 * caller; confirm and the back key report POPUP_EVENT.CANCEL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Three_Button : BaseTextPopUpFrame
{
    [SerializeField]
    List<Text> Button_Texts;

    public void OnClickConfirmButton()
    {
        Util.Invoke(_onSelectEvent, PopupId, (int)POPUP_EVENT.CANCEL);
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
        _titleLabel.text = param[0].ToString();
        _commentLabel.text = param[1].ToString();
        // Params from index 2 onward label the buttons in order, so param needs Button_Texts.Count
        // + 2 entries; three buttons need five.
        for (int i = 0; i < Button_Texts.Count; ++i)
        {
            Button_Texts[i].text = param[i + 2].ToString();
        }
    }

    public void Btn_Button(int index)
    {
        Util.Invoke(_onSelectEvent, PopupId, index);
    }
}
