// Stand-in for Unity 4's UnityEngine: assets (Material, Shader, textures, clips, TextAsset) and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>The shader with that name (one instance per name).</summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
			{
				shader = new Shader { name = name };
				shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AnimationClip : Object
	{
		/// <summary>Length in seconds (computed from the curves in Unity; set by the host here).</summary>
		public float length { get; set; }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from ResourcesPath/path.ext (any extension), else the asset or prefab the host registered under path, else null.</summary>
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>As Load(path), of that type; a component type gets that component of a prefab.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				TextAsset text = LoadText(path);
				if (text != null) return text;
			}
			Object asset;
			if (!Engine.Assets.TryGetValue(path, out asset))
			{
				Func<GameObject> build;
				if (!Engine.PrefabBuilders.TryGetValue(path, out build)) return null;
				asset = Engine.BuildAsset(build);
				Engine.Assets[path] = asset;
			}
			if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			return null;
		}

		/// <summary>Every asset of type T at path or below it, ordered by path.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var paths = new SortedSet<string>(StringComparer.Ordinal);
			string prefix = path.TrimEnd('/') + "/";
			foreach (string key in Engine.Assets.Keys)
				if (key == path || key.StartsWith(prefix)) paths.Add(key);
			foreach (string key in Engine.PrefabBuilders.Keys)
				if (key == path || key.StartsWith(prefix)) paths.Add(key);
			string dir = Path.Combine(EngineHost.ResourcesPath, path);
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					string relative = file.Substring(EngineHost.ResourcesPath.Length).TrimStart('/', '\\').Replace('\\', '/');
					paths.Add(relative.Substring(0, relative.Length - Path.GetExtension(relative).Length));
				}
			}
			var found = new List<T>();
			foreach (string key in paths)
			{
				T asset = Load(key, typeof(T)) as T;
				if (asset != null) found.Add(asset);
			}
			return found.ToArray();
		}

		static TextAsset LoadText(string path)
		{
			string full = Path.Combine(EngineHost.ResourcesPath, path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (name.Length == 0 || !Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, name + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (Path.GetFileNameWithoutExtension(file) == name)
					return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
			return null;
		}
	}
}
