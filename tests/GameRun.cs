using System;
using System.IO;
using Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game in this process, as the host's start does it, with its own save folder; commands are the host's.
/// </summary>
class GameRun
{
	public static readonly string GameResources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

	public readonly string SaveDir;
	readonly StringWriter log = new StringWriter();

	public GameRun(string saveDir = null, string resources = null)
	{
		SaveDir = saveDir ?? NewFolder();
		EngineHost.DataPath = SaveDir;
		EngineHost.ResourcesPath = resources ?? GameResources;
		AppStore.AnswersPaid = false;
		Console.SetOut(log);
		Program.Start();
	}

	public string Log { get { return log.ToString(); } }

	public string Do(params string[] commands)
	{
		string result = null;
		foreach (string command in commands)
			result = Program.Execute(command);
		return result;
	}

	/// <summary>From the title to a level of world 0 (level 1 comes with its tutorial): Play, world 0, the level's tile, Play.</summary>
	public void PlayLevel(int level)
	{
		Do("wait 8", "click PlayButton", "wait 1", "click WorldNumber0", "wait 1", "click LevelTile" + (level - 1), "wait 1", "click PlayButton", "wait 3");
	}

	/// <summary>Level 1's tutorial: Next, the two taps that make its pair match, the drag that fuses them (a move).</summary>
	public void DragTheTutorialsPair()
	{
		Do("click NextButton", "wait 1", "tap 3 3", "wait 1", "tap 3 4", "wait 1", "drag 3 3 3 4", "wait 8");
	}

	public void Quit()
	{
		EngineHost.Quit();
	}

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>A copy of the game's level files with lines 2 on of the level's Data file replaced by dataLines, and its Layout by layout when given.</summary>
	public static string ResourcesWithLevel(int level, string[] dataLines, string layout = null)
	{
		string dir = NewFolder();
		foreach (string file in Directory.GetFiles(GameResources, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(dir, file.Substring(GameResources.Length + 1));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		string data = "LevelFiles/Data/Data" + level + ".txt";
		string[] lines = File.ReadAllLines(Path.Combine(GameResources, data));
		Array.Copy(dataLines, 0, lines, 1, dataLines.Length);
		File.WriteAllText(Path.Combine(dir, data), string.Join("\n", lines) + "\n");
		if (layout != null)
			File.WriteAllText(Path.Combine(dir, "LevelFiles/Layouts/Layout" + level + ".txt"), layout);
		return dir;
	}
}

/// <summary>
/// Runs a test in an application domain of its own, so that each start of the game begins with fresh statics, as a new process would.
/// </summary>
[Serializable]
class Isolated
{
	readonly Action test;

	Isolated(Action test)
	{
		this.test = test;
	}

	public static void Run(Action test)
	{
		AppDomain domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
		try
		{
			domain.DoCallBack(new Isolated(test).RunInside);
			string failure = (string)domain.GetData("failure");
			if (failure != null)
				throw new Xunit.Sdk.XunitException(failure);
		}
		finally
		{
			AppDomain.Unload(domain);
		}
	}

	void RunInside()
	{
		try
		{
			test();
		}
		catch (Exception e)
		{
			AppDomain.CurrentDomain.SetData("failure", e.ToString());
		}
	}
}
