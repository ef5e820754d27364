/*
 * Fits the camera viewport to a centred 16:9 area once at start, adding bars at the top and bottom
 * or at the sides.
 */
using UnityEngine;

public class cameraAspect : MonoBehaviour
{
	private void Start()
	{
		float targetAspect = 1.77777779f;
		float windowAspect = (float)Screen.width / (float)Screen.height;
		float scaleHeight = windowAspect / targetAspect;
		Camera camera = base.GetComponent<Camera>();
		// On a 4:3 screen, 1.333/1.778 = 0.75, so the height is 0.75 with y at 0.125; on wider
		// screens the else branch narrows the width instead.
		if (scaleHeight < 1f)
		{
			Rect rect = camera.rect;
			rect.width = 1f;
			rect.height = scaleHeight;
			rect.x = 0f;
			rect.y = (1f - scaleHeight) / 2f;
			camera.rect = rect;
			return;
		}
		float scaleWidth = 1f / scaleHeight;
		Rect rect2 = camera.rect;
		rect2.width = scaleWidth;
		rect2.height = 1f;
		rect2.x = (1f - scaleWidth) / 2f;
		rect2.y = 0f;
		camera.rect = rect2;
	}

	private void Update()
	{
	}
}
