// Stands in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture): the fields the game sets; no drawing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
	public virtual Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }
	public string text = "";
	public Effect effectStyle;
	// NON-STOCK: the language font by name (stock NGUI keeps a Font/UIFont); Constant.ChangeFont sets it.
	public string fontName;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget { }
