// Stand-in for Unity 4's UnityEngine: Transform (hierarchy, local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		/// <summary>Setting the parent keeps the local position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentRaw; }
			// Unity keeps the world position, rotation and scale when parent is set and changes
			// the local values; this stub leaves the local values as they are, so the world pose
			// follows the new parent.
			set
			{
				if (ReferenceEquals(value, parentRaw)) return;
				for (Transform t = value; (object)t != null; t = t.parentRaw)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("Cannot make '" + name + "' a child of its own descendant '" + value.name + "'.");
						return;
					}
				}
				SetParentRaw(value);
				Engine.Refresh(gameObject);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			GameObject go = gameObject;
			if ((object)parentRaw != null) parentRaw.children.RemoveRef(this);
			else Engine.Roots.RemoveRef(go);
			parentRaw = value;
			if ((object)value != null) value.children.Add(this);
			else if (!go.isAsset && !go.destroyed) Engine.Roots.Add(go);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Finds a descendant by path "a/b/c", one child name per level, inactive ones included.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part) { next = child; break; }
				}
				if ((object)next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return (object)parentRaw == null ? m_LocalPosition : parentRaw.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentRaw == null ? m_LocalRotation : parentRaw.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public void Rotate(Vector3 eulerAngles)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		/// <summary>Local point to world space, through this transform and all its parents.</summary>
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return (object)parentRaw == null ? p : parentRaw.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = (object)parentRaw == null ? position : parentRaw.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
	}

	internal static class ListExtensions
	{
		/// <summary>Removes item by reference (Object.Equals treats destroyed objects as equal to each other).</summary>
		public static void RemoveRef<T>(this List<T> list, T item) where T : class
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (ReferenceEquals(list[i], item)) { list.RemoveAt(i); return; }
			}
		}
	}
}
