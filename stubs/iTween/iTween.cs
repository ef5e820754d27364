// Stands in for the iTween add-on: Hash, MoveTo, ScaleTo (tweened in Update on the simulated clock), PointOnPath, PutOnPath.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only three ease types exist here; the iTween add-on has many more, and an "easetype" string
	/// naming any other makes Enum.Parse throw in Launch.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutExpo, linear }

	bool _isScale;
	Hashtable _args;
	bool _isLocal;
	float _time = 1f;
	float _delay;
	float _elapsed;
	bool _running;
	EaseType _ease = EaseType.easeOutExpo;
	Vector3 _from;
	Vector3 _to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	/// <summary>
	/// Reads time, delay, easetype and islocal here, and later position or scale, x, y, z, the look
	/// keys and the oncomplete keys; keys the iTween add-on also honours, such as speed, looptype,
	/// onstart, onupdate and path, have no effect in this stub.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, bool isScale)
	{
		iTween t = target.AddComponent<iTween>();
		t._isScale = isScale;
		t._args = args;
		t._isLocal = args["islocal"] is bool b && b;
		if (args.Contains("time")) t._time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t._delay = Convert.ToSingle(args["delay"]);
		object e = args["easetype"];
		if (e is EaseType et) t._ease = et;
		else if (e is string s) t._ease = (EaseType)Enum.Parse(typeof(EaseType), s, true);
	}

	Vector3 Current
	{
		get { return _isScale ? transform.localScale : _isLocal ? transform.localPosition : transform.position; }
		set { if (_isScale) transform.localScale = value; else if (_isLocal) transform.localPosition = value; else transform.position = value; }
	}

	// Start values are taken when the delay is over, as iTween does.
	void Begin()
	{
		_running = true;
		_from = _to = Current;
		object v = _args[_isScale ? "scale" : "position"];
		if (v is Transform tr) _to = _isScale ? tr.localScale : _isLocal ? tr.localPosition : tr.position;
		else if (v is Vector3 vec) _to = vec;
		if (_args.Contains("x")) _to.x = Convert.ToSingle(_args["x"]);
		if (_args.Contains("y")) _to.y = Convert.ToSingle(_args["y"]);
		if (_args.Contains("z")) _to.z = Convert.ToSingle(_args["z"]);
	}

	void Update()
	{
		if (!_running)
		{
			_delay -= Time.deltaTime;
			if (_delay > 0f) return;
			Begin();
			_elapsed = -_delay;
		}
		else _elapsed += Time.deltaTime;
		float p = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
		Vector3 before = Current;
		float k = Ease(_ease, p);
		Current = p >= 1f ? _to : new Vector3(_from.x + (_to.x - _from.x) * k, _from.y + (_to.y - _from.y) * k, _from.z + (_to.z - _from.z) * k);
		if (!_isScale) Look(Current - before);
		if (p < 1f) return;
		Destroy(this);
		string method = _args["oncomplete"] as string;
		if (method == null) return;
		GameObject go = _args["oncompletetarget"] as GameObject;
		if (go == null) go = gameObject;
		if (_args.Contains("oncompleteparams")) go.SendMessage(method, _args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	// "orienttopath" faces the direction of travel; otherwise "looktarget" is faced ("looktime" is not eased).
	void Look(Vector3 moved)
	{
		if (_args["orienttopath"] is bool o && o)
		{
			if (moved.sqrMagnitude > 0f) transform.LookAt(transform.position + moved);
		}
		else if (_args["looktarget"] is Transform lt) transform.LookAt(lt);
		else if (_args["looktarget"] is Vector3 lv) transform.LookAt(lv);
	}

	// easeOutExpo is the mirror of the "in" curve 2^(10(x-1)).
	static float Ease(EaseType e, float t)
	{
		if (e == EaseType.linear) return t;
		if (e == EaseType.easeInQuad) return t * t;
		float x = 1f - t;
		return 1f - (x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1)));
	}

	// Catmull-Rom through the nodes, with an extra control point mirrored past each end, as iTween does.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		if (n == 1) return path[0];
		int sections = n - 1;
		int i = Math.Min((int)Math.Floor(percent * sections), sections - 1);
		if (i < 0) i = 0;
		float u = percent * sections - i;
		Vector3 b = path[i], c = path[i + 1];
		Vector3 a = i > 0 ? path[i - 1] : b + (b - c);
		Vector3 d = i + 2 < n ? path[i + 2] : c + (c - b);
		return new Vector3(CatmullRom(a.x, b.x, c.x, d.x, u), CatmullRom(a.y, b.y, c.y, d.y, u), CatmullRom(a.z, b.z, c.z, d.z, u));
	}

	static float CatmullRom(float a, float b, float c, float d, float u)
	{
		return 0.5f * ((-a + 3f * b - 3f * c + d) * u * u * u + (2f * a - 5f * b + 4f * c - d) * u * u + (-a + c) * u + 2f * b);
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}
}
