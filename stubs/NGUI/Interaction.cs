// Stand-in for NGUI 3: the interaction scripts (buttons, click animation and sound, slider, grid, scroll view), driven by the OnPress/OnClick messages the host sends.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints its widget with pressed while pressed and with defaultColor otherwise, and runs onClick when it gets the OnClick message
/// while enabled (and its collider, if any, is enabled).
/// </summary>
public class UIButton : MonoBehaviour
{
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] Color mDefaultColor;
	[SerializeField] bool mInitDone;
	[SerializeField] string mNormalSprite;

	/// <summary>
	/// The colour of the widget when not pressed; starts as the widget's own colour. Setting it recolours the widget.
	/// </summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; SetColor(value); }
	}

	/// <summary>
	/// The sprite shown in the normal state; setting it also sets this object's UISprite.
	/// </summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget widget = GetComponent<UIWidget>();
		mDefaultColor = widget != null ? widget.color : Color.white;
	}

	void SetColor(Color c)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = c;
	}

	void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		Init();
		SetColor(isPressed ? pressed : mDefaultColor);
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>
/// On click plays the default clip of the first Animation in its children and runs onFinished once the clip's length has passed (the next frame when there is no clip).
/// </summary>
public class UIPlayAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	void OnClick()
	{
		if (!enabled) return;
		Animation anim = GetComponentInChildren<Animation>();
		float length = 0f;
		if (anim != null)
		{
			anim.Play();
			if (anim.clip != null) length = anim.clip.length;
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
/// Plays a clip on click in NGUI; no clip can be given here, so a click plays nothing (the game only switches it on and off).
/// </summary>
public class UIPlaySound : MonoBehaviour
{
}

/// <summary>
/// A 0..1 value; onChange runs when it changes while the slider is enabled and active.
/// </summary>
public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>
/// Reposition lays the active children out in a row, in child order, one cell of 200 apart (NGUI's default cell, the only one used).
/// </summary>
public class UIGrid : MonoBehaviour
{
	const float CellWidth = 200f;

	public void Reposition()
	{
		int x = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(CellWidth * x++, 0f, child.localPosition.z);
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
