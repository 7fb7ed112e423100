/*
 * Text pop-up that fills its title, comment and yes/no labels before opening through the base
 * class. One overload uses localized yes/no captions, the other takes them from the caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseTextPopUpFrame : BasePopUpFrame {
    [SerializeField]
    protected Text _titleLabel;
    [SerializeField]
    protected Text _commentLabel;
    [SerializeField]
    protected Text _yeslabel;
    [SerializeField]
    protected Text _nolabel;

    public virtual void Open(int popupId, string title, string comment, System.Action<int, object> onselectEvent) {
		SetText(_titleLabel, title );
		SetText(_commentLabel, comment );
		SetText(_yeslabel, Util.Dial_Locale(LOCALE_INDEX.yes) );
		SetText(_nolabel, Util.Dial_Locale(LOCALE_INDEX.no) );

		// Labels are set before activation, so the pop-up never shows stale text.
		base.Open(popupId, onselectEvent);
    }
	
    public virtual void Open(int popupId, string title, string comment, string yes, string no, System.Action<int, object> onselectEvent) {
        SetText(_titleLabel, title);
        SetText(_commentLabel, comment);
        SetText(_yeslabel, yes);
        SetText(_nolabel, no);

        base.Open(popupId, onselectEvent);
    }

    /// <summary>
    /// Unassigned labels are skipped, and a null text becomes empty so the label is cleared rather
    /// than keeping old text.
    /// </summary>
    private void SetText(Text label, string text) {
        if(label != null) {
            label.text = string.IsNullOrEmpty(text) ? string.Empty : text;
        }
    }
}
