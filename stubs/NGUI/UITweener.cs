// Stands in for NGUI's UITweener and TweenPosition: a linear tween on the simulated clock.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool _started;
	float _wait;
	float _factor;

	protected abstract void OnUpdate(float factor);

	public void ResetToBeginning()
	{
		_started = false;
		_factor = 0f;
		OnUpdate(0f);
	}

	// Replaces the finished callbacks (NGUI's EventDelegate.Set).
	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(del));
	}

	protected virtual void Update()
	{
		float dt = Time.deltaTime;
		if (!_started) { _started = true; _wait = delay; }
		if (_wait > 0f) { _wait -= dt; return; }
		_factor = duration > 0f ? Mathf.Clamp01(_factor + dt / duration) : 1f;
		OnUpdate(_factor);
		if (_factor < 1f) return;
		// Plays once: stops, then runs the finished callbacks.
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
