// Stands in for part of the Unity engine: MonoBehaviour (lifecycle messages, coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awake, _isOn, _started;

		// The object became active (or inactive) in the scene.
		internal void Activated(bool on)
		{
			if (on && !_awake)
			{
				_awake = true;
				Scene.Call(this, "Awake");
			}
			if (!on) Scene.StopCoroutines(this, null);
			Sync();
		}

		// OnEnable/OnDisable when "enabled and active" changes.
		internal void Sync()
		{
			bool on = _awake && _enabled && !_destroyed && Scene.Live(gameObject);
			if (on == _isOn) return;
			_isOn = on;
			Scene.Call(this, on ? "OnEnable" : "OnDisable");
		}

		internal void Destroyed()
		{
			if (_isOn) { _isOn = false; Scene.Call(this, "OnDisable"); }
			if (_awake) Scene.Call(this, "OnDestroy");
			_destroyed = true;
			StopAllCoroutines();
			Scene.Invokes.RemoveAll(t => ReferenceEquals(t.Target, this));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!Scene.Live(gameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Scene.Coroutines.Add(c);
			c.Resume();
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			if (!Scene.Live(gameObject)) return StartCoroutine((IEnumerator)null);
			var m = Scene.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			if (c != null) c._method = methodName;
			return c;
		}

		// By name, only coroutines started by name stop; by enumerator, only the one started with it.
		public void StopCoroutine(string methodName) { Scene.StopCoroutines(this, c => c._method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Scene.StopCoroutines(this, c => c._routine == routine); }
		public void StopAllCoroutines() { Scene.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Scene.Invokes.Add(new Scene.Timer(this, methodName, Time._time + time)); }
	}
}
