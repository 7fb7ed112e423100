/*
 * Replaces a Button's listeners with a handler that waits for the longer of its attached scale or
 * position tween before raising its own serialized event. A static flag shared by every
 * DelayButton blocks clicks on all of them until that event has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class DelayButton : MonoBehaviour
{
	Button _button;
	[SerializeField]
	Button.ButtonClickedEvent _onClickEvent;
	
	uTools.uButtonScale _uButtonScale;
	uTools.uTweenPosition _uTweenPosition;
	
	float _delayTime;

	/// <summary>
	/// Static, so one pending button locks every other DelayButton as well.
	/// </summary>
	static bool _isDelay = false;

    public bool Isdelay() { return _isDelay; }

	void Awake()
	{
		_button = GetComponent<Button>();
		if( _button != null)
		{
			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(OnClickButton);
		}
		
		_uButtonScale = GetComponent<uTools.uButtonScale>();
		_uTweenPosition = GetComponent<uTools.uTweenPosition>();
		
		if(_uButtonScale == null && _uTweenPosition == null)
		{
			// -1 marks no tween; the event then runs within the click itself.
			_delayTime = -1;
		}
		else
		{
			float duration1 = _uButtonScale == null ? 0 : _uButtonScale.duration;
			float duration2 = _uTweenPosition == null ? 0 : _uTweenPosition.duration;
			
			// E.g. scale 0.2 s and position 0.35 s give a 0.35 s delay.
			_delayTime = Mathf.Max(duration1, duration2);
		}
	}
	
	public void OnClickButton()
	{
		if(_isDelay)
			return;
		// Cleared in RunEvent, or in OnDestroy if the object goes before the Invoke fires.
		_isDelay = true;
		if( _delayTime <= 0 )
		{
			RunEvent();
		}
		else
		{
			// Invoked by method name, so renaming RunEvent silently stops the event and leaves the
			// lock set.
			Invoke("RunEvent", _delayTime);	
		}
	}

	void RunEvent()
	{
		if(_onClickEvent != null)
		{
			_onClickEvent.Invoke();
		}
		// Cleared after the event runs, so a click inside the event handler is still ignored.
		_isDelay = false;
	}

	void OnDestroy()
	{
		// Releases the shared lock only when a pending call would otherwise never run.
		if(IsInvoking("RunEvent"))
			_isDelay = false;
	}
}
