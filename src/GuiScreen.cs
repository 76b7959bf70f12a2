/*
 * Base for screens that wrap one GameObject plus lookup tables of its buttons, sprites and labels
 * keyed by name. The constructor moves the object under the UI camera, and the Show and Hide
 * overloads toggle active state; subclasses override Show, Hide and Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Notes:
/// In Update(), you should use <code>if(ScreenManager.Instance.CanClickButtons)</code> if you want to disable click[ing/ed] events
/// </summary>
public class GuiScreen
{
	/// <summary>
	/// Indexed by name in subclasses; a missing key throws KeyNotFoundException.
	/// </summary>
	protected Dictionary<string,UIButton> Buttons;
	protected Dictionary<string,UISprite> Sprites;
	protected Dictionary<string,UILabel> Labels;
	public GameObject GameObject;
	
	// Constructor
	public GuiScreen(GameObject go, Dictionary<string,UIButton> buttons,
	                 Dictionary<string,UISprite> sprites, Dictionary<string,UILabel> labels)
	{
		Buttons = buttons;
		Sprites = sprites;
		Labels = labels;
		GameObject = go;

		RemoveScreenCamera(go);
    }

    private void RemoveScreenCamera(GameObject go){
        // The object must have a parent, or this line throws.
        GameObject oldParent = go.transform.parent.gameObject;
        // Reparenting first keeps the screen alive when its old parent is destroyed.
        go.transform.parent = UICamera.mainCamera.transform;
        UnityEngine.Object.Destroy(oldParent);
    }

	// Methods
	public virtual void Show()
	{
		GameObject.SetActive(true);
	}

	protected void Show(GameObject go)
	{
		go.SetActive(true);
	}

	protected void Show(UIButton button)
	{
		button.gameObject.SetActive(true);
	}

	protected void Show (UISprite sprite)
	{
		sprite.gameObject.SetActive (true);
	}

	protected void Show(UILabel label)
	{
		label.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		GameObject.SetActive(false);
	}

	protected void Hide(GameObject go)
	{
		go.SetActive(false);
	}

	protected void Hide(UIButton button)
	{
		button.gameObject.SetActive(false);
	}

	protected void Hide(UISprite sprite)
	{
		sprite.gameObject.SetActive (false);
	}

	protected void Hide(UILabel label)
	{
		label.gameObject.SetActive(false);
	}

    /// <summary>
    /// Changes only the component's enabled flag; the button stays visible, unlike Hide.
    /// </summary>
    protected void Enable(UIButton button)
    {
        button.enabled = true;
    }

    protected void Disable(UIButton button)
    {
        button.enabled = false;
    }

	public virtual void Update()
	{

	}

	public virtual void FixedUpdate(){

	}
}
