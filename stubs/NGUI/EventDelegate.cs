// Stands in for NGUI's EventDelegate, plus the (Action<string>, string) form the game uses (not in stock NGUI).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback _callback;
	MonoBehaviour _target;
	string _methodName;
	Action<string> _action;
	string _arg;

	public EventDelegate(Callback call) { _callback = call; }

	public EventDelegate(MonoBehaviour target, string methodName) { _target = target; _methodName = methodName; }

	// NON-STOCK: calls `call(arg)` on Execute.
	public EventDelegate(Action<string> call, string arg) { _action = call; _arg = arg; }

	public bool Execute()
	{
		if (_callback != null) { _callback(); return true; }
		if (_action != null) { _action(_arg); return true; }
		if (_target == null || string.IsNullOrEmpty(_methodName)) return false;
		// Only parameterless methods are found here, while NGUI's EventDelegate can also call
		// methods that take parameters.
		MethodInfo m = _target.GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null) return false;
		m.Invoke(_target, null);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}
}
