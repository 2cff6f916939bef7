using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers used across the scripts, called as extension methods (Round also as a static
/// method).
/// </summary>
public static class ExtensionMethods
{
	/// <summary>
	/// Rounds to the given number of decimal digits.
	/// </summary>
	public static float Round(this float value, int digits)
	{
		return (float)System.Math.Round(value, digits);
	}

	/// <summary>
	/// Searches every descendant, depth first; returns null if none has the name.
	/// </summary>
	public static Transform FindChildRecursive(this Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = child.FindChildRecursive(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The root of the hierarchy; the transform itself when it has no parent.
	/// </summary>
	public static Transform FindUppermostParent(this Transform t)
	{
		while (t.parent != null)
		{
			t = t.parent;
		}
		return t;
	}

	/// <summary>
	/// Shuffles the list in place and returns the same list (lists of poros too, not only ints).
	/// </summary>
	public static List<T> ShuffleIntList<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
		return list;
	}

	public static int Sum(this int[] a)
	{
		int sum = 0;
		for (int i = 0; i < a.Length; i++)
		{
			sum += a[i];
		}
		return sum;
	}

	/// <summary>
	/// The index of the largest element (the first one on a tie).
	/// </summary>
	public static int MaxIndex(this int[] a)
	{
		int max = 0;
		for (int i = 1; i < a.Length; i++)
		{
			if (a[i] > a[max])
			{
				max = i;
			}
		}
		return max;
	}
}
