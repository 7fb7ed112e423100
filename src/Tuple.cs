/*
 * Immutable pair with value equality: == and both Equals overloads compare the two items with
 * object.Equals, and GetHashCode combines their hashes so that equal pairs hash alike.
 */
using System;

public sealed class Tuple<T1, T2>
{
	private readonly T1 mFirst;
	private readonly T2 mSecond;
	
	public Tuple (T1 vaFirst, T2 vaSecond)
	{
		mFirst = vaFirst;
		mSecond = vaSecond;
	}
	
	public T1 First {
		get { return mFirst; }
	}
	
	public T2 Second {
		get { return mSecond; }
	}
	
	public override string ToString ()
	{
		return string.Format ("Tuple({0}, {1})", First, Second);
	}
	
	public override bool Equals (object vaObject)
	{
		if ( !(vaObject is Tuple<T1, T2> ) ) return false;
		Tuple<T1, T2> that = (Tuple<T1, T2>)vaObject;
		return this == that;
	}
	
	public bool Equals (Tuple<T1, T2> other)
	{
		return this == other;
	}

	// Equal tuples hash alike, so that they can be keys of a dictionary or a set.
	public override int GetHashCode ()
	{
		// Example: item hashes 2 and 3 give 2*31+3 = 65. A null item counts as 0, and overflow
		// wraps in the default unchecked context.
		return (First == null ? 0 : First.GetHashCode ()) * 31 + (Second == null ? 0 : Second.GetHashCode ());
	}
	
	public void Unpack (Action<T1, T2> unpackerDelegate)
	{
		unpackerDelegate.Invoke (mFirst, mSecond);
	}
	
	public static bool operator == (Tuple<T1, T2> a, Tuple<T1, T2> b)
	{
		// Two null references are equal, and null never equals a pair. Items are then compared
		// through object.Equals, so two null items match.
		if ( ReferenceEquals (a, null) ) return ReferenceEquals (b, null);
		if ( ReferenceEquals (b, null) ) return false;
		if ( a.First == null && b.First != null ) return false;
		if ( a.Second == null && b.Second != null ) return false;
		return object.Equals (a.First, b.First) && object.Equals (a.Second, b.Second);
	}
	
	public static bool operator != (Tuple<T1, T2> a, Tuple<T1, T2> b)
	{
		return !(a == b);
	}
}
