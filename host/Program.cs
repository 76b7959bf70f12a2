using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The exe's start: plays Unity's part (the starting scene, the frames) and turns typed commands into touches, keys and waits.
	/// </summary>
	public static class Program
	{
		const string Usage = "commands: wait S | click NAME | tap X Y | drag X1 Y1 X2 Y2 ... | slider NAME VALUE | key KEY | pause | resume | show | login USER PASSWORD | register USER PASSWORD EMAIL | quit";

		static int Main(string[] args)
		{
			Run(Console.In);
			return 0;
		}

		public static void Run(TextReader commands)
		{
			Start();
			string line;
			while (!EngineHost.QuitRequested && Flushed() && (line = commands.ReadLine()) != null && line.Trim() != "quit")
			{
				string result = Execute(line);
				if (result != null)
					Console.WriteLine("> " + result);
			}
			EngineHost.Quit();
		}

		/// <summary>Unity's start: the engine, the scenes and prefabs it can load, the starting scene and its first frame.</summary>
		public static void Start()
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			EngineHost.Start();
			Screens.RegisterAll();
			Prefabs.RegisterAll();
			EngineHost.LoadScene(StartScene.Build);
			EngineHost.Step();
		}

		/// <summary>Runs one typed command; null for a blank line.</summary>
		public static string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return null;
			try
			{
				return Execute(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				return Usage;
			}
		}

		static string Execute(string[] words)
		{
			switch (words[0])
			{
				case "wait":
					EngineHost.Run(Number(words[1]));
					return "time " + Time.time.ToString("0.00");
				case "click":
					return Touch(words[1]);
				case "tap":
				{
					GameObject tile = TileAt(words[1], words[2]);
					return tile == null ? "no tile at " + words[1] + "," + words[2] : Touch(tile, "tile " + words[1] + "," + words[2]);
				}
				case "drag":
					return Drag(words);
				case "slider":
				{
					GameObject go = FindActive(words[1]);
					UISlider slider = go == null ? null : go.GetComponent<UISlider>();
					if (slider == null)
						return "no active slider " + words[1];
					slider.value = Number(words[2]);
					EngineHost.Step();
					return words[1] + " = " + slider.value.ToString("0.00");
				}
				case "key":
					EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					EngineHost.Step();
					return "key " + words[1];
				case "pause":
				case "resume":
					EngineHost.Pause(words[0] == "pause");
					EngineHost.Step();
					return words[0] + "d";
				case "show":
					return Show();
				case "login":
					WebService.Instance.LoginToServer(words[1], words[2]);
					return "login for " + words[1] + AwaitAnswer();
				case "register":
					WebService.Instance.RegisterToServer(words[1], words[2], words[3]);
					return "register for " + words[1] + AwaitAnswer();
				default:
					return Usage;
			}
		}

		/// <summary>
		/// The server answers in real time while game time runs as fast as it can: frames run at Unity's pace
		/// until WebService's Update has handed the answer on (its queue had an entry), at most 10 seconds.
		/// </summary>
		static string AwaitAnswer()
		{
			var queue = (System.Collections.ICollection)typeof(WebService)
				.GetField("_serverEventsToProcess", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(WebService.Instance);
			DateTime until = DateTime.UtcNow.AddSeconds(10);
			while (DateTime.UtcNow < until)
			{
				bool answered;
				lock (queue)
				{
					answered = queue.Count > 0;
					EngineHost.Step();
				}
				if (answered)
					return ": answered";
				Thread.Sleep((int)(Time.fixedDeltaTime * 1000));
			}
			return ": no answer in 10 s";
		}

		/// <summary>Output reaches a piped reader before the next command is read.</summary>
		static bool Flushed()
		{
			Console.Out.Flush();
			return true;
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>What NGUI sends on a touch of an object: press, click, release; a disabled collider is not hit.</summary>
		static string Touch(string name)
		{
			GameObject go = FindActive(name);
			return go == null ? "no active object " + name : Touch(go, name);
		}

		static string Touch(GameObject go, string label)
		{
			if (!Touchable(go))
				return label + " is not touchable (collider off)";
			UICamera.hoveredObject = go;
			go.SendMessage("OnPress", true);
			go.SendMessage("OnClick");
			go.SendMessage("OnPress", false);
			UICamera.hoveredObject = null;
			EngineHost.Step();
			return "touched " + label;
		}

		/// <summary>NGUI's drag: press on the first tile, OnDrag to it while hovering each next tile, release on the first.</summary>
		static string Drag(string[] words)
		{
			var tiles = new List<GameObject>();
			for (int i = 1; i + 1 < words.Length; i += 2)
			{
				GameObject tile = TileAt(words[i], words[i + 1]);
				if (tile == null)
					return "no tile at " + words[i] + "," + words[i + 1];
				tiles.Add(tile);
			}
			if (tiles.Count < 2 || words.Length % 2 == 0)
				return Usage;
			GameObject pressed = tiles[0];
			if (!Touchable(pressed))
				return "first tile is not touchable (collider off)";
			UICamera.hoveredObject = pressed;
			pressed.SendMessage("OnPress", true);
			EngineHost.Step();
			for (int i = 1; i < tiles.Count; i++)
			{
				GameObject tile = tiles[i], last = tiles[i - 1];
				UICamera.hoveredObject = tile != null && Touchable(tile) ? tile : null;
				Vector2 delta = tile == null || last == null ? Vector2.zero
					: new Vector2(tile.transform.position.x - last.transform.position.x, tile.transform.position.y - last.transform.position.y);
				if (pressed != null)
					pressed.SendMessage("OnDrag", delta);
				EngineHost.Step();
			}
			if (pressed != null)
				pressed.SendMessage("OnPress", false);
			UICamera.hoveredObject = null;
			EngineHost.Step();
			return "dragged over " + tiles.Count + " tiles";
		}

		static bool Touchable(GameObject go)
		{
			Collider collider = go.GetComponent<Collider>();
			return collider == null || collider.enabled;
		}

		static GameObject TileAt(string x, string y)
		{
			int ix = int.Parse(x, CultureInfo.InvariantCulture), iy = int.Parse(y, CultureInfo.InvariantCulture);
			Tile[,] tiles = ManagerMono.Tiles;
			if (tiles == null || ix < 0 || iy < 0 || ix >= tiles.GetLength(0) || iy >= tiles.GetLength(1) || tiles[ix, iy] == null)
				return null;
			GameObject model = tiles[ix, iy].GetModel();
			return model != null && model.activeInHierarchy ? model : null;
		}

		/// <summary>The first active object, depth first from the scene roots, whose name or path ends with NAME.</summary>
		static GameObject FindActive(string name)
		{
			foreach (GameObject root in EngineHost.Roots.ToList())
			{
				GameObject found = FindActive(root, root.name, name);
				if (found != null)
					return found;
			}
			return null;
		}

		static GameObject FindActive(GameObject go, string path, string name)
		{
			if (go == null || !go.activeInHierarchy)
				return null;
			if (go.name == name || path.EndsWith("/" + name, StringComparison.Ordinal))
				return go;
			foreach (Transform child in go.transform)
			{
				GameObject found = FindActive(child.gameObject, path + "/" + child.name, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>The active screens (children of the UI camera) with their active buttons, labels and sprites; in a level, the board.</summary>
		static string Show()
		{
			var text = new StringBuilder("screens:");
			Camera uiCamera = UICamera.mainCamera;
			if (uiCamera != null)
			{
				foreach (Transform screen in uiCamera.transform)
				{
					if (!screen.gameObject.activeInHierarchy)
						continue;
					text.Append("\n  ").Append(screen.name);
					Append(text, "buttons", screen.gameObject.GetComponentsInChildren<UIButton>(), b => "");
					Append(text, "labels", screen.gameObject.GetComponentsInChildren<UILabel>().Where(l => l.enabled), l => "=\"" + (l.text ?? "").Replace("\n", "\\n") + "\"");
					Append(text, "sprites", screen.gameObject.GetComponentsInChildren<UISprite>().Where(s => s.enabled), s => string.IsNullOrEmpty(s.spriteName) ? "" : "=" + s.spriteName);
				}
			}
			if (ManagerMono.Instance != null && ManagerMono.Instance.IsInALevel && ManagerMono.Tiles != null)
			{
				text.Append("\nboard (x across, y down; ^>v< = rotation of normal tiles, +effect):");
				Tile[,] tiles = ManagerMono.Tiles;
				for (int y = ManagerMono.ExtraTilesAboveCount; y < tiles.GetLength(1); y++)
				{
					text.Append("\n  y" + y + ":");
					for (int x = 0; x < tiles.GetLength(0); x++)
						text.Append(' ').Append(Cell(tiles[x, y]).PadRight(10));
				}
			}
			return text.ToString();
		}

		/// <summary>Each widget by name (parent/name where the name repeats, so that `click` can tell them apart) and its value.</summary>
		static void Append<T>(StringBuilder text, string title, IEnumerable<T> widgets, Func<T, string> value) where T : Component
		{
			List<T> list = widgets.ToList();
			string joined = string.Join(", ", list.Select(w =>
				(list.Count(o => o.name == w.name) > 1 ? w.transform.parent.name + "/" : "") + w.name + value(w)));
			if (joined.Length > 0)
				text.Append("\n    ").Append(title).Append(": ").Append(joined);
		}

		static string Cell(Tile tile)
		{
			if (tile == null)
				return ".";
			if (tile.GetModel() == null || tile.GetSprite() == null)
				return "x";
			string name = tile.GetSprite().spriteName;
			if (tile.GetConfig() != null && tile.GetConfig().type == TileTypes.Normal)
				name += "^>v<"[(int)tile.GetConfig().rotation & 3];
			UISprite effects = tile.GetSpriteEffects();
			if (effects != null && effects.enabled && !string.IsNullOrEmpty(effects.spriteName))
				name += "+" + effects.spriteName;
			return name;
		}
	}
}
