// Stand-in for Unity 4's UnityEngine: coroutine handles and yield instructions (run by Engine).
using System.Collections;

namespace UnityEngine
{
	/// <summary>Resumes the coroutine once this many seconds of game time have passed.</summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes the coroutine after the next fixed step.</summary>
	public sealed class WaitForFixedUpdate
	{
	}

	/// <summary>Resumes the coroutine at the end of the frame, after LateUpdate.</summary>
	public sealed class WaitForEndOfFrame
	{
	}

	/// <summary>A pending scene load; a coroutine yielding it resumes once isDone.</summary>
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>A running coroutine; yielding it waits until it finishes.</summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool finished, stopped;
		internal object wait;
		internal int yieldFrame, yieldPhase;
		internal double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal bool done { get { return finished || stopped; } }
	}
}
