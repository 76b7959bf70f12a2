/*
 * Holds static per-session player state and the small data classes used around it. Coins are
 * written to PlayerPrefs on each change, and points and colour merges are pushed to
 * ScreenManager's game screen. UseMove advances enemy turns, spends a move when the level counts
 * moves, then asks ManagerMono whether the level is finished. Task holds a level's goal, its
 * limiter and three ascending point thresholds, and HasCompletedTask turns the current points and
 * merge counts into a star result from 0 to 3.
 */
using UnityEngine;

public class Player 
{	
	public static SavedLevelData[] AllSavedLevelData;
	public static SavedWorldData[] AllSavedWorldData;
	public static Inventory Inventory = new Inventory();
	public static int Points;
	public static int Coins = 0;
	public static int MovesLeft;
	public static float TimeLeft;
	/// <summary>
	/// One counter per colour id from 0 to 4; AddMergedColors indexes it directly by id.
	/// </summary>
	public static int[] ColorsMerged = new int[5];
	public static bool HasCompleteLevel;
	public static int CurrentColorToMerge;
	public static bool DidAction;

	public static void AddCoins(int amount)
	{
		Coins += amount;
		PlayerPrefs.SetInt("PlayersCoins", Coins);
	}

	public static void RemoveCoins(int amount)
	{
		Coins -= amount;
		// Clamps at zero: 30 coins minus 50 stores 0, not -20.
		if(Coins < 0)
		{
			Coins = 0;
		}
		PlayerPrefs.SetInt("PlayersCoins", Coins);
	}
	
	public static void AddPoints(int amount, bool showPoints, Vector3 pos = default(Vector3))
	{
		// The display runs before Points changes. Only positive amounts feed the point
		// achievement, while negative amounts still lower Points.
		ManagerMono.Instance.DisplayPointsForMove(amount, showPoints, pos);
		Points += amount;
		ScreenManager.Instance.GameScreen.SetNewPoints = Points;
		if(amount > 0)
		{
			AchievementManager.AddToPointAchievementTotal(amount);
		}
	}

	public static void SetPoints(int amount, Vector3 pos = default(Vector3))
	{
		// Overwrites the total without the points display or achievement tracking that AddPoints
		// performs.
		Points = amount;
		ScreenManager.Instance.GameScreen.SetNewPoints = Points;
	}

	public static void AddMergedColors(TileColor[] colors)
	{
		int[] colorCounts = new int[5];
		
		// A -1 in slot 0 selects slots 1 and 3; otherwise slots 0 and 2 are used. The ids must lie
		// in 0 to 4. Example: ids 2 and 2 add 2 to ColorsMerged[2].
		if(colors[0].id != -1)
		{
			colorCounts[colors[0].id]++;
			colorCounts[colors[2].id]++;
		}
		else
		{
			colorCounts[colors[1].id]++;
			colorCounts[colors[3].id]++;
		}

		for(int i = 0; i < Player.ColorsMerged.Length; i++)
		{
			Player.ColorsMerged[i] += colorCounts[i];
		}
		
		ScreenManager.Instance.GameScreen.UpdateObjectiveInfo();
	}

	public static void Reset()
	{
		// Coins, MovesLeft, CurrentColorToMerge and DidAction keep their values.
		HasCompleteLevel = false;
		Points = 0;
		TimeLeft = 0f;
		ScreenManager.Instance.GameScreen.SetNewPoints = 0;
		for(int i = 0; i < Player.ColorsMerged.Length; i++)
		{
			Player.ColorsMerged[i] = 0;
		}
	}

	public static void UseMove()
	{	
		DidAction = true;
		ManagerMono.IncrementEnemyTurnCount();
		
		// MovesLeft drops only for move-limited tasks, and it drops before CheckIfFinishedLevel so
		// the check sees the new count.
		if(ManagerMono.Instance.currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Moves)
		{
			MovesLeft--;
			ScreenManager.Instance.GameScreen.Moves.text = MovesLeft.ToString();
		}
		ManagerMono.Instance.CheckIfFinishedLevel();
	}
}

public class SavedLevelData
{
	public int StarsEarned;
	public int IsUnlocked;
	public int BestPoints;
	public int BestMovesToSpare;

	public SavedLevelData(int starEarned, int isUnlocked, int bestPoints, int bestMovesToSpare)
	{
		StarsEarned = starEarned;
		IsUnlocked = isUnlocked;
		BestPoints = bestPoints;
		BestMovesToSpare = bestMovesToSpare;
	}
}

public class SavedWorldData
{
	public int IsUnlocked;
	public int StarsEarned;
	public int LevelUpTo;

	public SavedWorldData(int starsEarned, int isUnlocked, int levelUpTo)
	{
		StarsEarned = starsEarned;
		IsUnlocked = isUnlocked;
		LevelUpTo = levelUpTo;
	}
}
class SecureData
{
	private static string username = "example_user";
	private static string password = "YOUR_PASSWORD";


    public static string GetUsername()
    {
        return username;
    }
    public static string GetPassword()
    {
        return password;
    }
}

public class ServerResponse
{
	private bool _success;
	private string _response;

	/// <summary>
	/// The parameterless form leaves Success false and Response null.
	/// </summary>
	public ServerResponse(){}

	public ServerResponse(bool success, string response)
    {
    	_success = success;
    	_response = response;
    }

    public bool Success
    {
    	get{ return _success; }
    }

    public string Response
    {
    	get{ return _response; }
    }
}

public class Task 
{
	public enum TaskType{ Points, Merges, KillEnemies, BreakFrost };
	public enum TaskLimiter{ Moves, Timed };
	private TaskType _taskType;
	private int[] _pointsToClear;
	private int[] _colorsToClear;
	private int _movesAllowed, _timeAllowed;
	private TaskLimiter _taskLimiter;
	private string _taskDescription, _taskIconSpriteName, _mergeColorIconSpriteName;
	
	public Task(string[] points, int moves, int time, TaskType taskType, TaskLimiter taskLimiter, string taskDesciption)
	{
		_taskType = taskType;
		_taskDescription = taskDesciption;
	
		_movesAllowed = moves;
		_timeAllowed = time;
		
		_taskLimiter = taskLimiter;
		if(_taskLimiter == TaskLimiter.Moves)
		{
			_taskIconSpriteName = "MovesIcon";
		}
		else if(_taskLimiter == TaskLimiter.Timed)
		{
			_taskIconSpriteName = "TimedIcon";
		}

		// There are always three thresholds. More than three strings throws
		// IndexOutOfRangeException, fewer leave zeros, and int.Parse throws on non-numeric text.
		// This constructor leaves _colorsToClear null, so the merge getters and the Merges case
		// need the other constructor.
		_pointsToClear = new int[3];
		for(int i = 0; i < points.Length; i++)
		{
			_pointsToClear[i] = int.Parse(points[i]);
		}
	}

	public Task(int[] colorsToPass, string[] points, int moves, int time, TaskType taskType, TaskLimiter taskLimiter, string taskDesciption)
	{
		_taskType = taskType;
		_taskDescription = taskDesciption;

		_movesAllowed = moves;
		_timeAllowed = time;
		_taskLimiter = taskLimiter;
		if(_taskLimiter == TaskLimiter.Moves)
		{
			_taskIconSpriteName = "MovesIcon";
		}
		else if(_taskLimiter == TaskLimiter.Timed)
		{
			_taskIconSpriteName = "TimedIcon";
		}
		SetMergeColorIconSpriteName(colorsToPass);

		_colorsToClear = colorsToPass;
		_pointsToClear = new int[3];
		for(int i = 0; i < points.Length; i++)
		{
			_pointsToClear[i] = int.Parse(points[i]);
		}
	}

	private void SetMergeColorIconSpriteName(int[] colorsToPass)
	{
		for(int i = 0; i < colorsToPass.Length; i++)
		{
			// Uses the first colour with a positive target; example: {0,0,5,0,0} gives Inventory2.
			// With no positive entry, the name stays null.
			if(colorsToPass[i] > 0)
			{
				_mergeColorIconSpriteName = "Inventory" + i.ToString();
				break;
			}
		}
	}
	
	public int[] GetPointsToClear()
	{
		return _pointsToClear;
	}

	public int[] GetMergeTargets()
	{
		return _colorsToClear;
	}

	public int GetMergesToClear()
	{
		// Like the icon choice, only the first positive target counts; -1 means no merge target is
		// set.
		for(int i = 0; i < _colorsToClear.Length; i++)
		{
			if(_colorsToClear[i] > 0)
			{
				return _colorsToClear[i];
			}
		}
		return -1;
	}

	public int GetNumberOfColorToMerge()
	{
		for(int i = 0; i < _colorsToClear.Length; i++)
		{
			if(_colorsToClear[i] > 0)
			{
				return i;
			}
		}
		return -1;
	}

	public TaskLimiter GetTaskLimiter()
	{
		return _taskLimiter;
	}

	public string GetTaskIconSpriteName()
	{
		return _taskIconSpriteName;
	}

	public string GetMergeColorIconSpriteName()
	{
		return _mergeColorIconSpriteName;
	}

	public int GetMovesAllowed()
	{
		return _movesAllowed;
	}

	public int GetTimeAllowed()
	{
		return _timeAllowed;
	}

	public string GetTaskDescription()
	{
		return _taskDescription;
	}

	public int HasCompletedTask(int points, int[] colorsMerged)
	{
		switch(_taskType)
		{
			case TaskType.Points:
				// Thresholds are checked from highest to lowest. Example: with {1000,2000,3000},
				// 2500 points gives 2, and anything under 1000 falls through to the final return
				// of 0.
				if(points >= _pointsToClear[2])
				{
					return 3;
				}
				else if(points >= _pointsToClear[1])
				{
					return 2;
				}
				else if(points >= _pointsToClear[0])
				{
					return 1;
				}
			break;

			case TaskType.Merges:
			bool complete = true;
				// Every one of the five colours must reach its target, so colorsMerged needs at
				// least five entries.
				for(int i = 0; i < 5; i++)
				{
					if(colorsMerged[i] < _colorsToClear[i])
					{
						complete = false;
						break;
					}
				}
				if(complete)
				{
					if(points >= _pointsToClear[2])
					{
						return 3;
					}
					else if(points >= _pointsToClear[1])
					{
						return 2;
					}
					else if(points >= _pointsToClear[0])
					{
						return 1;
					}
					// Meeting the goal with points below the first threshold yields 0, the same as
					// not meeting the goal.
					return 0;
				}
			break;
			
			case TaskType.KillEnemies:
				bool noEnemiesLeft = true;
				for(int i = 0; i < Tile.MaxCount.x; i++)
				{
					for(int j = ManagerMono.ExtraTilesAboveCount; j < Tile.MaxCount.y; j++)
					{
						if(ManagerMono.Tiles[i, j] != null)
						{
							if(ManagerMono.IsTileAnEnemy(ManagerMono.Tiles[i, j]))
							{
								noEnemiesLeft = false;
								// This break leaves only the row loop; later columns are still
								// scanned, but noEnemiesLeft cannot turn back to true.
								break;
							}
						}
					}
				}
				if(noEnemiesLeft)
				{
					if(points >= _pointsToClear[2])
					{
						return 3;
					}
					else if(points >= _pointsToClear[1])
					{
						return 2;
					}
					else if(points >= _pointsToClear[0])
					{
						return 1;
					}
					return 0;
				}
			break;

			case TaskType.BreakFrost:
				bool noFrostLeft = true;
				for(int i = 0; i < Tile.MaxCount.x; i++)
				{
					for(int j = ManagerMono.ExtraTilesAboveCount; j < Tile.MaxCount.y; j++)
					{
						// Only tiles whose effect status is Frosted count, and rows above
						// ExtraTilesAboveCount are not checked.
						if(ManagerMono.Tiles[i, j] != null && ManagerMono.Tiles[i, j].GetEffectStatus() == TileEffectStatus.Frosted)
						{
							noFrostLeft = false;
							break;
						}
					}
				}
				if(noFrostLeft)
				{
					if(points >= _pointsToClear[2])
					{
						return 3;
					}
					else if(points >= _pointsToClear[1])
					{
						return 2;
					}
					else if(points >= _pointsToClear[0])
					{
						return 1;
					}
					return 0;
				}
			break;
		}
		return 0;
	}

	public TaskType GetTaskType()
	{
		return _taskType;
	}
}
