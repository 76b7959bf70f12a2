/*
 * Creates objects for an editor-like hierarchy and attaches components to them. Sprite, Label,
 * Panel and Button all go through Child, so each such object is parented and takes its parent's
 * layer; most helpers return the added component so that calls can nest.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Small helpers to build scene and prefab hierarchies the way the Unity editor would have saved them.
	/// </summary>
	internal static class Build
	{
		public static GameObject Child(GameObject parent, string name, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
				// A null parent leaves a scene root on the default layer; otherwise the layer is
				// inherited, so a whole tree keeps its root's layer.
				go.layer = parent.layer;
			}
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static UIButton Button(GameObject parent, string name, MonoBehaviour handler, string method)
		{
			GameObject go = Child(parent, name);
			UIButton button = go.AddComponent<UIButton>();
			go.AddComponent<BoxCollider>();
			// With no handler, onClick stays empty for callers that wire it themselves.
			if (handler != null)
				button.onClick.Add(new EventDelegate(handler, method));
			return button;
		}

		public static UISprite Sprite(GameObject parent, string name, string spriteName = "")
		{
			UISprite sprite = Child(parent, name).AddComponent<UISprite>();
			sprite.spriteName = spriteName;
			return sprite;
		}

		public static UILabel Label(GameObject parent, string name, string text = "")
		{
			UILabel label = Child(parent, name).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		public static UIPanel Panel(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<UIPanel>();
		}

		/// <summary>A legacy Animation on go whose default clip is clipName, length seconds long.</summary>
		public static GameObject Animated(GameObject go, string clipName, float length = 0f)
		{
			Animation animation = go.AddComponent<Animation>();
			AnimationClip clip = new AnimationClip();
			clip.name = clipName;
			clip.length = length;
			// The clip is registered by name and also set as the default, so playing it either way
			// reaches the same empty clip.
			animation.AddClip(clip, clipName);
			animation.clip = clip;
			return go;
		}
	}
}
