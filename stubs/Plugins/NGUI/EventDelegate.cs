// Replaces NGUI's EventDelegate: a target MonoBehaviour and a method name, called by reflection
// (private methods too), or a plain callback; lists of them run with Execute. The target and
// method name are what a copy (Instantiate) keeps.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call.Target as MonoBehaviour;
		mMethodName = call.Method.Name;
	}

	/// <summary>
	/// Calls the method; a destroyed target is skipped.
	/// </summary>
	public void Execute()
	{
		if (mCallback == null)
		{
			if (mTarget == null) return;
			MethodInfo method = null;
			for (Type type = mTarget.GetType(); method == null && type != null; type = type.BaseType)
				method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method == null)
			{
				Debug.LogError(string.Format("Could not find method '{0}' on {1}", mMethodName, mTarget.GetType()));
				return;
			}
			mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
		}
		mCallback();
	}

	/// <summary>
	/// Runs every delegate of the list in order.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) list[i].Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}
