// Stand-in for NGUI 3: the widgets (sprites, textures, labels), panels and UIAtlas; nothing is drawn, their values are kept.
using UnityEngine;

/// <summary>
/// Base of the widgets. State lives in serialized fields so that Instantiate copies it.
/// </summary>
public class UIWidget : MonoBehaviour
{
	[field: SerializeField] public Color color { get; set; } = Color.white;
	[field: SerializeField] public int depth { get; set; }
	[field: SerializeField] public int width { get; set; } = 100;
	[field: SerializeField] public int height { get; set; } = 100;

	/// <summary>
	/// The alpha of the widget's colour (not clamped, as NGUI).
	/// </summary>
	public float alpha
	{
		get { return color.a; }
		set
		{
			Color c = color;
			c.a = value;
			color = c;
		}
	}

	/// <summary>
	/// NGUI refreshes anchors and geometry here (the game calls it to force that); nothing is drawn, so there is nothing to rebuild.
	/// </summary>
	public void Update()
	{
	}
}

public class UISprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	[field: SerializeField] public UIAtlas atlas { get; set; }
	[field: SerializeField] public string spriteName { get; set; } = "";

	/// <summary>
	/// Filled part of the sprite, clamped to 0..1 as NGUI does.
	/// </summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	[field: SerializeField] public Texture mainTexture { get; set; }
}

public class UI2DSprite : UIWidget
{
	[field: SerializeField] public Sprite sprite2D { get; set; }
}

public class UILabel : UIWidget
{
	[field: SerializeField] public string text { get; set; } = "";
	[field: SerializeField] public int fontSize { get; set; } = 16;
	[field: SerializeField] public Color effectColor { get; set; } = Color.black;
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	[field: SerializeField] public int depth { get; set; }

	/// <summary>
	/// Alpha applied to every widget of the panel, clamped to 0..1 as NGUI does.
	/// </summary>
	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

/// <summary>
/// A sprite atlas; the game only passes it around (loaded with Resources.Load(path, typeof(UIAtlas))).
/// </summary>
public class UIAtlas : MonoBehaviour
{
}
