// Stands in for part of the Unity engine: Coroutine (a running IEnumerator and what it waits for).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal string _method;
		internal bool _done, _endOfFrame;
		internal int _frame;
		internal double _resumeAt;
		internal Coroutine _waitFor;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
			_stack.Push(routine);
		}

		// Due in the coroutine pass (after Update) or in the end-of-frame pass.
		internal bool Due(bool endOfFrame)
		{
			if (_done || endOfFrame != _endOfFrame) return false;
			if (endOfFrame) return Time.frameCount >= _frame;
			return Time.frameCount > _frame && Time._time >= _resumeAt - 1e-6 && (_waitFor == null || _waitFor._done);
		}

		// Runs until the next yield; a yielded IEnumerator (a CustomYieldInstruction too) runs nested.
		internal void Resume()
		{
			_endOfFrame = false;
			_waitFor = null;
			_resumeAt = 0;
			while (_stack.Count > 0)
			{
				IEnumerator e = _stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
				if (_done) return;
				if (!more) { _stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { _stack.Push(nested); continue; }
				_frame = Time.frameCount;
				if (y is WaitForSeconds w) _resumeAt = Time._time + w._seconds;
				else if (y is WaitForEndOfFrame) { _endOfFrame = true; if (!Scene.InFrame) _frame++; }
				else if (y is Coroutine c) _waitFor = c;
				return;
			}
			Finish();
		}

		internal void Finish()
		{
			_done = true;
			Scene.Coroutines.Remove(this);
		}

		internal static void RunDue(bool endOfFrame)
		{
			foreach (var c in Scene.Coroutines.ToArray()) if (c.Due(endOfFrame)) c.Resume();
		}
	}
}
