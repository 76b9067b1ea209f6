/*
 * Guarded setters that write a new value through a ref field only when it actually changes,
 * optionally clamping it to bounds, then run an optional change callback. Each returns true
 * exactly when the stored value was replaced, so callers can chain updates or skip work on no-ops.
 */
using System;
using UnityEngine;

public static class CoreValidator
{
	/// <summary>
	/// Unless forceCheck is set, a newValue equal to the current one is ignored even if the current
	/// value lies outside the range. Example: cur 5, new 12, range 0..10 gives 10, fires
	/// changedFunc, returns true.
	/// </summary>
	public static bool Clamp<T>(ref T curValue, T newValue, T min, T max, Action changedFunc = null, bool forceCheck = false) where T : IComparable<T>
	{
		if (forceCheck || curValue.CompareTo(newValue) != 0)
		{
			T clamped = newValue;
			if (clamped.CompareTo(min) < 0)
			{
				clamped = min;
			}
			if (clamped.CompareTo(max) > 0)
			{
				clamped = max;
			}
			if (clamped.CompareTo(curValue) != 0)
			{
				curValue = clamped;
				if (changedFunc != null)
				{
					changedFunc();
				}
				return true;
			}
		}
		return false;
	}

	public static bool Floor<T>(ref T curValue, T newValue, T min, Action changedFunc = null, bool forceCheck = false) where T : IComparable<T>
	{
		if (forceCheck || curValue.CompareTo(newValue) != 0)
		{
			T clamped = newValue;
			if (clamped.CompareTo(min) < 0)
			{
				clamped = min;
			}
			if (clamped.CompareTo(curValue) != 0)
			{
				curValue = clamped;
				if (changedFunc != null)
				{
					changedFunc();
				}
				return true;
			}
		}
		return false;
	}

	public static bool Ceil<T>(ref T curValue, T newValue, T max, Action changedFunc = null, bool forceCheck = false) where T : IComparable<T>
	{
		if (forceCheck || curValue.CompareTo(newValue) != 0)
		{
			T clamped = newValue;
			if (clamped.CompareTo(max) > 0)
			{
				clamped = max;
			}
			if (clamped.CompareTo(curValue) != 0)
			{
				curValue = clamped;
				if (changedFunc != null)
				{
					changedFunc();
				}
				return true;
			}
		}
		return false;
	}

	public static bool Different<T>(ref T curValue, T newValue, Action changedFunc = null)
	{
		if (!object.Equals(curValue, newValue))
		{
			curValue = newValue;
			if (changedFunc != null)
			{
				changedFunc();
			}
			return true;
		}
		return false;
	}
}
