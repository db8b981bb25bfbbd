// Stand-in for the NGUI UI plug-in: the widgets (UIWidget, UIBasicSprite, UISprite, UILabel, UITexture).
// They hold what the game sets and reads; nothing is drawn or laid out.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

// The atlas a sprite draws from; here only a named object.
public class UIAtlas : MonoBehaviour { }

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	// Sprite sizes come from the atlas art, which the stand-in does not have: the size stays.
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public Color effectColor = Color.black;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
