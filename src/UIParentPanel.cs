/*
 * Base panel: Awake caches the UIPanel component, and Open and Close show or hide the whole
 * object. All three methods are virtual.
 */
using UnityEngine;

[System.Serializable]
public class UIParentPanel : MonoBehaviour {

	public UIPanel _panel { get; private set;}

	protected virtual void Awake()
	{
		_panel = GetComponent<UIPanel>();
	}


	public virtual void Open()
	{
		gameObject.SetActive(true);
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);
	}

}
