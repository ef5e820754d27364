// Stands in for NGUI's UIPanel and UIScrollView (no clipping or dragging here).
using UnityEngine;

public class UIPanel : UIRect { }

public class UIScrollView : MonoBehaviour
{
	// Scrolls back to the start; nothing scrolls in the stand-in, so there is nothing to move.
	public void ResetPosition() { }
}
