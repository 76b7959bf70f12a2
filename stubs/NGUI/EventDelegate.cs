// Stand-in for NGUI 3: EventDelegate, the serializable callback that buttons, sliders and animations run.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Either a callback (not kept by Instantiate) or a target's public parameterless method by name (kept by Instantiate, the target remapped to the copy).
/// </summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	[NonSerialized] Callback mCallback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (mCallback == null && target != null && !string.IsNullOrEmpty(methodName))
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (method == null || method.ReturnType != typeof(void))
			{
				Debug.LogError("EventDelegate: " + target.GetType().Name + " has no public void " + methodName + "()");
				return;
			}
			mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, method);
		}
		if (mCallback != null) mCallback();
	}

	/// <summary>
	/// Runs each delegate of the list in order; a delegate may change the list while it runs.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}
}
