/// <summary>
/// One level's task, filled by ManagerMono.InitialiseAllLevelDataCo from
/// LevelFiles/Data/Data{levelNumber} (levelNumber counts from 1; the list index from 0).
/// </summary>
public class LevelData
{
	private Task task;

	public LevelData(int levelNumber)
	{
	}

	public void SetTask(Task task)
	{
		this.task = task;
	}

	public Task GetTask()
	{
		return task;
	}
}
