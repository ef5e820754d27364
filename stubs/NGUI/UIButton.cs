// Stands in for NGUI's UIButton: sprite names per state, enabled state, and onClick run on an "OnClick" message.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// As in NGUI, a button is usable while it is enabled and its collider (if any) is enabled.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
