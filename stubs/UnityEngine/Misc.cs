// Stand-in for Unity 4's UnityEngine: Debug, Time, Screen, Application, Gizmos and the script attributes.
using System;

namespace UnityEngine
{
	/// <summary>Writes each message as it comes to Console.Out; errors are prefixed "Error: ".</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	/// <summary>Game time: every frame lasts fixedDeltaTime; time is the time at the start of the current frame.</summary>
	public static class Time
	{
		static float fixedStep = 0.02f;

		public static float time { get { return (float)Engine.Now; } }
		public static float deltaTime { get { return fixedStep; } }

		public static float fixedDeltaTime
		{
			get { return fixedStep; }
			set { if (value > 0f) fixedStep = value; }
		}
	}

	/// <summary>The screen size in pixels, set by the host.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		/// <summary>Runs the scene registered under levelName on a later frame; done once it has run. Unknown name: logs an error, returns null.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Action build;
			if (!Engine.Scenes.TryGetValue(levelName, out build))
			{
				Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var operation = new AsyncOperation();
			Engine.Loads.Add(new Engine.SceneLoad { build = build, operation = operation, frame = Engine.Frame });
			return operation;
		}

		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	/// <summary>Editor-only drawing: nothing is drawn in a player.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>Names the script in the editor's menu; there is no editor here.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	/// <summary>AddComponent adds the required component first when the object lacks it.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
