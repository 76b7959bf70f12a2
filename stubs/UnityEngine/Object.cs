// Stand-in for Unity 4's UnityEngine: Object (fake null, Instantiate with the serialization copy rules, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys obj at the end of the frame in which t seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed) return;
			Engine.DestroyQueue.Add(new Engine.PendingDestroy { obj = obj, due = Engine.Now + Math.Max(0f, t) });
		}

		/// <summary>Scenes are only ever loaded additively here, so nothing is unloaded and there is nothing to keep.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return exists != null;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		// ---- Instantiate ----

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if ((object)go == null && (object)component == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.destroyed = false;
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}

			GameObject source = go ?? component.gameObject;
			var map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
					foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
						field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map, 0));
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = place ? position : source.transform.position;
			root.transform.localRotation = place ? rotation : source.transform.rotation;
			Engine.Refresh(root);
			return (object)go != null ? root : map[component];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfRaw = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if ((object)parent != null) copy.transform.SetParentRaw(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(componentCopy);
				map[c] = componentCopy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Public fields and [SerializeField] non-public ones of the type and its bases that Unity would serialize.</summary>
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (IsSerializable(f.FieldType, true)) list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (depth >= 7) return null;
			object instance;
			try { instance = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { instance = FormatterServices.GetUninitializedObject(t); }
			foreach (FieldInfo field in SerializedFields(t))
				field.SetValue(instance, CopyValue(field.GetValue(value), map, depth + 1));
			return instance;
		}
	}

	internal sealed class ReferenceComparer : IEqualityComparer<Object>
	{
		public static readonly ReferenceComparer Instance = new ReferenceComparer();
		public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
		public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
	}
}
