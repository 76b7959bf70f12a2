// Stand-in for NGUI 3: the interaction scripts (buttons, click animation and sound, slider, grid, scroll view), driven by the OnPress/OnClick messages the host sends.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>
/// Tints the target widget (tweenTarget, else this object) with pressed while pressed, and with defaultColor otherwise.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
	public GameObject tweenTarget;
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);
	[SerializeField] protected Color mDefaultColor;
	[SerializeField] protected bool mInitDone;

	/// <summary>
	/// The colour of the target when not pressed; starts as the widget's own colour. Setting it recolours the widget.
	/// </summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; SetColor(value); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
	}

	protected GameObject Target
	{
		get { return tweenTarget != null ? tweenTarget : gameObject; }
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget widget = Target.GetComponent<UIWidget>();
		mDefaultColor = widget != null ? widget.color : Color.white;
	}

	void SetColor(Color c)
	{
		UIWidget widget = Target.GetComponent<UIWidget>();
		if (widget != null) widget.color = c;
	}

	void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		Init();
		SetColor(isPressed ? pressed : mDefaultColor);
	}
}

/// <summary>
/// Runs onClick when it gets the OnClick message while enabled (and its collider, if any, is enabled).
/// </summary>
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string mNormalSprite;

	public override bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
	}

	/// <summary>
	/// The sprite shown in the normal state; setting it also sets the target's UISprite.
	/// </summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = Target.GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>
/// On click plays the target animation (else the first Animation in its children; clipName, else its default clip) and runs onFinished once the clip's length has passed (the next frame when there is no clip).
/// </summary>
public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	void OnClick()
	{
		if (!enabled) return;
		Animation anim = target != null ? target : GetComponentInChildren<Animation>();
		float length = 0f;
		if (anim != null)
		{
			if (string.IsNullOrEmpty(clipName))
			{
				anim.Play();
				if (anim.clip != null) length = anim.clip.length;
			}
			else
			{
				anim.Play(clipName);
				AnimationState state = anim[clipName];
				if (state != null) length = state.length;
			}
		}
		StartCoroutine(FinishCo(length));
	}

	IEnumerator FinishCo(float length)
	{
		if (length > 0f)
			yield return new WaitForSeconds(length);
		else
			yield return null;
		EventDelegate.Execute(onFinished);
	}
}

/// <summary>
/// On click plays audioClip through an AudioSource on this object, unless it or its button is disabled.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	void OnClick()
	{
		UIButton button = GetComponent<UIButton>();
		if (!enabled || audioClip == null || (button != null && !button.isEnabled)) return;
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) source = gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(audioClip, volume);
	}
}

/// <summary>
/// A 0..1 value; onChange runs when it changes while the bar is enabled and active.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = System.Math.Max(0f, System.Math.Min(1f, value));
			if (mValue == val) return;
			mValue = val;
			if (enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar
{
}

/// <summary>
/// Reposition lays the active children out in cells, in child order: along x (Horizontal) or down y (Vertical), wrapping after maxPerLine (0 = never).
/// </summary>
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int x = 0;
		int y = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>
/// ResetPosition moves the scroll view back to where it was when it woke (its content back to the start).
/// </summary>
public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;
	bool mAwake;

	void Awake()
	{
		mStartPosition = transform.localPosition;
		mAwake = true;
	}

	public void ResetPosition()
	{
		if (mAwake) transform.localPosition = mStartPosition;
	}
}
