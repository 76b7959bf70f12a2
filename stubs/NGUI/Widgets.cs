// Stand-in for NGUI 3: the widgets (UIRect, UIWidget, sprites, textures, labels, panels) and UIAtlas; nothing is drawn, their values are kept.
using UnityEngine;

/// <summary>
/// Base of widgets and panels. State lives in serialized fields so that Instantiate copies it.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>
	/// NGUI refreshes anchors and geometry here (the game calls it to force that); nothing is drawn, so there is nothing to rebuild.
	/// </summary>
	public void Update()
	{
	}
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>
	/// The alpha of the widget's colour (not clamped, as NGUI).
	/// </summary>
	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}
}

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	/// <summary>
	/// Filled part of the sprite, clamped to 0..1 as NGUI does.
	/// </summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = System.Math.Max(0f, System.Math.Min(1f, value)); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mEffectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;

	/// <summary>
	/// Alpha applied to every widget of the panel, clamped to 0..1 as NGUI does.
	/// </summary>
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = System.Math.Max(0f, System.Math.Min(1f, value)); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}

/// <summary>
/// A sprite atlas; the game only passes it around (loaded with Resources.Load(path, typeof(UIAtlas))).
/// </summary>
public class UIAtlas : MonoBehaviour
{
}
