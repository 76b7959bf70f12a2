// Stand-in for Unity 4's UnityEngine: EngineHost, the host's handle on the engine (not a Unity API): scenes, prefabs, frames, input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		public static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Environment.CurrentDirectory, "save");
		public static Vector3 MousePosition;
		public static bool QuitRequested;

		/// <summary>A fresh engine: every scene object, registered scene and resource gone, time 0, no input, PlayerPrefs loaded from DataPath.</summary>
		public static void Start()
		{
			Engine.Reset();
			Input.Reset();
			MousePosition = Vector3.zero;
			QuitRequested = false;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) { Engine.Scenes[name] = build; }

		/// <summary>Runs build now as a scene load: Awake/OnEnable of what it adds come after it returns, in the order added.</summary>
		public static void LoadScene(Action build) { Engine.RunLoad(build); }

		/// <summary>build runs at the first Resources.Load(path); its root is an asset, outside the scene, with no messages.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			Engine.PrefabBuilders[path] = build;
			Engine.Assets.Remove(path);
		}

		public static void RegisterResource(string path, Object asset) { Engine.Assets[path] = asset; }

		/// <summary>One frame of Time.fixedDeltaTime game time.</summary>
		public static void Step() { Engine.Step(); }

		/// <summary>Steps until seconds of game time have passed (at least one frame).</summary>
		public static void Run(float seconds)
		{
			double end = Engine.Now + seconds;
			do Engine.Step();
			while (Engine.Now < end - Engine.Epsilon);
		}

		/// <summary>GetKeyDown/GetKey (GetMouseButton for Mouse0 on) are true during the next Step only.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void Pause(bool paused) { Engine.SendToScene("OnApplicationPause", paused, true); }

		public static void Quit()
		{
			Engine.SendToScene("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		/// <summary>The live root objects of the scene, in creation order.</summary>
		public static IEnumerable<GameObject> Roots
		{
			get { return Engine.Roots.FindAll(go => !go.destroyed).ToArray(); }
		}
	}
}
