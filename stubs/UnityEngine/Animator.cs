// Stands in for part of the Unity engine: Animator and AnimatorStateInfo (one layer of one-second clips).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int shortNameHash;
		public float normalizedTime;
		public bool IsName(string name) => Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == shortNameHash;
	}

	// The current state is the last trigger set or bool set true ("idle" when none); a bool set false
	// falls back to the most recent other true bool. normalizedTime grows with Time.time * speed.
	public class Animator : Behaviour
	{
		static readonly int _idle = StringToHash("idle");
		readonly Dictionary<int, object> _params = new Dictionary<int, object>();
		readonly List<int> _trueBools = new List<int>();	// in the order they were set true
		[System.NonSerialized] int _state = _idle;
		[System.NonSerialized] float _stateTime, _last = -1f;
		float _speed = 1f;

		// Any stable hash (FNV-1a).
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return (int)h;
			}
		}

		public Animator() { _last = Time.time; }

		public float speed { get => _speed; set { Advance(); _speed = value; } }

		void Advance()
		{
			float now = Time.time;
			if (_last >= 0f) _stateTime += (now - _last) * _speed;
			_last = now;
		}

		void Enter(int state) { Advance(); _state = state; _stateTime = 0f; }

		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void SetTrigger(int id) => Enter(id);
		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public void SetBool(int id, bool value)
		{
			bool was = GetBool(id);
			_params[id] = value;
			if (value == was) return;
			if (value) { _trueBools.Add(id); Enter(id); return; }
			_trueBools.Remove(id);
			if (_state == id) Enter(_trueBools.Count > 0 ? _trueBools[_trueBools.Count - 1] : _idle);
		}
		bool GetBool(int id) => _params.TryGetValue(id, out object v) && v is bool b && b;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			return new AnimatorStateInfo { shortNameHash = _state, normalizedTime = _stateTime };
		}
	}
}
