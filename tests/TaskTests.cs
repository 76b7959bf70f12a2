/*
 * Checks the stars Task.HasCompletedTask returns for a points task and a merges task against their
 * thresholds.
 */
using Xunit;

public class TaskTests
{
	[Fact]
	public void PointsTaskGivesTheStarsOfTheHighestThresholdReached()
	{
		var task = new Task(new[] { "500", "1000", "1500" }, 15, -1, Task.TaskType.Points, Task.TaskLimiter.Moves, "");

		// With thresholds 500, 1000 and 1500, a score of 1499 reaches only 1000, which gives 2
		// stars.
		Assert.Equal(0, task.HasCompletedTask(499, new int[5]));
		Assert.Equal(1, task.HasCompletedTask(500, new int[5]));
		Assert.Equal(2, task.HasCompletedTask(1499, new int[5]));
		Assert.Equal(3, task.HasCompletedTask(1500, new int[5]));
	}

	[Fact]
	public void MergesTaskGivesNoStarUntilEveryColourTargetIsMerged()
	{
		var task = new Task(new[] { 0, 0, 10, 0, 0 }, new[] { "300", "1200", "2000" }, 20, -1, Task.TaskType.Merges, Task.TaskLimiter.Moves, "");

		// The target at index 2 is 10, so 9 merges give 0 stars even at 5000 points.
		Assert.Equal(0, task.HasCompletedTask(5000, new[] { 0, 0, 9, 0, 0 }));
		Assert.Equal(2, task.HasCompletedTask(1200, new[] { 0, 0, 10, 0, 0 }));
	}
}
