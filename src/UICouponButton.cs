/*
 * Scales the button to zero over 0.2 seconds, after which iTween calls deactivate by name to hide
 * it.
 */
using UnityEngine;

public class UICouponButton : MonoBehaviour {

	public void Close()
	{
		iTween.ScaleTo(gameObject,iTween.Hash(
			"scale",Vector3.zero,"time",0.2f,"oncomplete","deactivate")
			);	
	}

	public void deactivate()
	{
		gameObject.SetActive(false);
	}
}
