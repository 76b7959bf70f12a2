// Stand-in for Unity 4's UnityEngine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfRaw = true;
		/// <summary>Created while a prefab was being built: an asset, never part of the scene.</summary>
		internal readonly bool isAsset;
		readonly Transform m_Transform;

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.AssetDepth > 0;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (!isAsset) Engine.Roots.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components) AddComponent(type);
		}

		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// Any string is kept as the tag in this stub, while Unity throws when code sets a tag that
		/// is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity accepts only 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return activeSelfRaw; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.parentRaw)
					if (!t.gameObject.activeSelfRaw) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfRaw == value) return;
			activeSelfRaw = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component component)
		{
			component.gameObjectRaw = this;
			components.Add(component);
			Rigidbody body = component as Rigidbody;
			if ((object)body != null) Engine.Bodies.Add(body);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null) Engine.UpdateState(behaviour);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>The first T on this object or a descendant, depth-first, active objects only.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			var found = new List<T>();
			if (activeInHierarchy) Collect(this, found, true);
			return found.Count > 0 ? found[0] : null;
		}

		/// <summary>Every T on this object and its descendants, depth-first in child order, active objects only.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			if (activeInHierarchy) Collect(this, found, false);
			return found.ToArray();
		}

		static bool Collect<T>(GameObject go, List<T> found, bool firstOnly) where T : Component
		{
			foreach (Component c in go.components)
			{
				T t = c as T;
				if ((object)t == null) continue;
				found.Add(t);
				if (firstOnly) return true;
			}
			foreach (Transform child in go.transform.children)
				if (child.gameObject.activeSelfRaw && Collect(child.gameObject, found, firstOnly)) return true;
			return false;
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, value, true);
		}

		/// <summary>Calls methodName on every script of an active object; a missing receiver is ignored.</summary>
		void Send(string methodName, object value, bool hasValue)
		{
			if (destroyed || !activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if ((object)behaviour != null && !behaviour.destroyed)
					Engine.Send(behaviour, methodName, value, hasValue);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>Finds an active object by name, or by path "a/b" (a leading '/' means a root).</summary>
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject root in Engine.Roots.ToArray())
			{
				Transform found = FindActive(root.transform, parts, rooted);
				if ((object)found != null) return found.gameObject;
			}
			return null;
		}

		static Transform FindActive(Transform t, string[] parts, bool rooted)
		{
			if (t.gameObject.destroyed || !t.gameObject.activeSelfRaw) return null;
			if (t.name == parts[0])
			{
				Transform match = FindActivePath(t, parts, 1);
				if ((object)match != null) return match;
			}
			if (rooted) return null;
			foreach (Transform child in t.children)
			{
				Transform found = FindActive(child, parts, false);
				if ((object)found != null) return found;
			}
			return null;
		}

		static Transform FindActivePath(Transform t, string[] parts, int index)
		{
			if (index == parts.Length) return t;
			foreach (Transform child in t.children)
			{
				if (!child.gameObject.activeSelfRaw || child.name != parts[index]) continue;
				Transform found = FindActivePath(child, parts, index + 1);
				if ((object)found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject root in Engine.Roots.ToArray())
			{
				GameObject found = FindTag(root, tag);
				if ((object)found != null) return found;
			}
			return null;
		}

		static GameObject FindTag(GameObject go, string tag)
		{
			if (go.destroyed || !go.activeSelfRaw) return null;
			if (go.tag == tag) return go;
			foreach (Transform child in go.transform.children)
			{
				GameObject found = FindTag(child.gameObject, tag);
				if ((object)found != null) return found;
			}
			return null;
		}
	}
}
