using System;
using System.Collections.Generic;

/// <summary>
/// A value that tells its listeners when it changes.
/// </summary>
public class ObservableValue<T>
{
	private T _value;

	public event Action<T> OnChangeEvent;

	public ObservableValue(T value)
	{
		_value = value;
	}

	public T Value
	{
		get { return _value; }
		set
		{
			if (EqualityComparer<T>.Default.Equals(_value, value))
				return;
			_value = value;
			Notify();
		}
	}

	/// <summary>
	/// Tells the listeners the current value again.
	/// </summary>
	public void Notify()
	{
		if (OnChangeEvent != null)
			OnChangeEvent(_value);
	}
}
