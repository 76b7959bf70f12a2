// Stand-in for Unity 4's UnityEngine: the engine core (scene lists, message dispatch, lifecycle, coroutines, frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class PendingDestroy { public Object obj; public double due; }
		internal sealed class SceneLoad { public Action build; public AsyncOperation operation; public int frame; }

		// Frame phases, in order; Outside is between two frames (host calls).
		internal const int PhaseFixed = 1, PhaseStart = 2, PhaseUpdate = 3, PhaseCoroutines = 4, PhaseLate = 5, PhaseEndOfFrame = 6, PhaseDestroy = 7, PhaseOutside = 8;
		internal const double Epsilon = 1e-5;

		internal static readonly List<GameObject> Roots = new List<GameObject>();
		/// <summary>Awoken, not destroyed behaviours, in waking order.</summary>
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> StartQueue = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
		internal static readonly List<PendingDestroy> DestroyQueue = new List<PendingDestroy>();
		internal static readonly List<SceneLoad> Loads = new List<SceneLoad>();
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

		// While LoadDepth > 0 (a scene build), activation work waits until the build returns.
		static readonly List<MonoBehaviour> pendingBehaviours = new List<MonoBehaviour>();
		static readonly List<GameObject> pendingTrees = new List<GameObject>();
		internal static int LoadDepth, AssetDepth;

		internal static int Frame;
		internal static int Phase = PhaseOutside;
		internal static double Now;

		internal static void Reset()
		{
			foreach (GameObject root in Roots.ToArray()) MarkDestroyed(root);
			foreach (Object asset in Assets.Values)
			{
				GameObject go = asset as GameObject;
				if ((object)go != null && go.isAsset) MarkDestroyed(go);
			}
			Roots.Clear(); Behaviours.Clear(); StartQueue.Clear(); Coroutines.Clear(); Bodies.Clear();
			DestroyQueue.Clear(); Loads.Clear(); Scenes.Clear(); PrefabBuilders.Clear(); Assets.Clear();
			pendingBehaviours.Clear(); pendingTrees.Clear();
			LoadDepth = AssetDepth = 0;
			Frame = 0;
			Phase = PhaseOutside;
			Now = 0;
			Time.fixedDeltaTime = 0.02f;
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}

		// ---- Lifecycle ----

		/// <summary>In the scene (not an asset), not destroyed, active with all its parents.</summary>
		internal static bool IsLive(GameObject go)
		{
			for (Transform t = go.transform; (object)t != null; t = t.parentRaw)
			{
				GameObject g = t.gameObject;
				if (g.destroyed || g.isAsset || !g.activeSelfRaw) return false;
			}
			return true;
		}

		/// <summary>Brings the behaviours of go and its descendants in line with their activity.</summary>
		internal static void Refresh(GameObject go)
		{
			if (LoadDepth > 0) { pendingTrees.Add(go); return; }
			RefreshTree(go);
		}

		static void RefreshTree(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if ((object)behaviour != null) UpdateState(behaviour);
			}
			foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
		}

		/// <summary>Awake once when first live; OnEnable/OnDisable when live-and-enabled changes; coroutines stop when not live.</summary>
		internal static void UpdateState(MonoBehaviour behaviour)
		{
			if (behaviour.destroyed) return;
			if (LoadDepth > 0) { pendingBehaviours.Add(behaviour); return; }
			bool live = IsLive(behaviour.gameObject);
			if (live && !behaviour.awoken)
			{
				behaviour.awoken = true;
				Behaviours.Add(behaviour);
				Send(behaviour, "Awake");
				if (behaviour.destroyed) return;
				live = IsLive(behaviour.gameObject);
			}
			bool on = live && behaviour.enabled;
			if (on && !behaviour.enabledState)
			{
				behaviour.enabledState = true;
				if (!behaviour.started) StartQueue.Add(behaviour);
				Send(behaviour, "OnEnable");
			}
			else if (!on && behaviour.enabledState)
			{
				behaviour.enabledState = false;
				Send(behaviour, "OnDisable");
			}
			if (!live) StopAll(behaviour);
		}

		internal static void RunLoad(Action build)
		{
			LoadDepth++;
			try { build(); }
			finally
			{
				LoadDepth--;
				if (LoadDepth == 0)
				{
					while (pendingBehaviours.Count > 0 || pendingTrees.Count > 0)
					{
						MonoBehaviour[] behaviours = pendingBehaviours.ToArray();
						pendingBehaviours.Clear();
						foreach (MonoBehaviour b in behaviours) UpdateState(b);
						GameObject[] trees = pendingTrees.ToArray();
						pendingTrees.Clear();
						foreach (GameObject go in trees) RefreshTree(go);
					}
				}
			}
		}

		internal static GameObject BuildAsset(Func<GameObject> build)
		{
			AssetDepth++;
			try { return build(); }
			finally { AssetDepth--; }
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if ((object)go != null)
			{
				if ((object)go.transform.parentRaw != null) go.transform.parentRaw.children.RemoveRef(go.transform);
				DestroyTree(go);
			}
			else if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed: destroy the GameObject '" + component.name + "' instead.");
			}
			else if ((object)component != null)
			{
				DestroyComponent(component);
				component.gameObject.components.RemoveRef(component);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			Roots.RemoveRef(go);
		}

		static void DestroyComponent(Component component)
		{
			if (component.destroyed) return;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null)
			{
				StopAll(behaviour);
				if (behaviour.enabledState)
				{
					behaviour.enabledState = false;
					Send(behaviour, "OnDisable");
				}
				if (behaviour.awoken) Send(behaviour, "OnDestroy");
				Behaviours.RemoveRef(behaviour);
			}
			Rigidbody body = component as Rigidbody;
			if ((object)body != null) Bodies.RemoveRef(body);
			component.destroyed = true;
		}

		// ---- Messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly object[] noArgs = new object[0];

		/// <summary>Methods named name of any visibility, in the type and its bases, most derived first.</summary>
		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] methods;
			if (byName.TryGetValue(name, out methods)) return methods;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			return byName[name] = list.ToArray();
		}

		internal static object Send(MonoBehaviour target, string name)
		{
			return Send(target, name, null, false);
		}

		/// <summary>Calls target's method name: with value when it takes one matching parameter, else without parameters. Exceptions are logged.</summary>
		internal static object Send(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Methods(target.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo chosen = null;
			object[] args = noArgs;
			if (hasValue)
			{
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] parameters = m.GetParameters();
					if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
					{
						chosen = m;
						args = new[] { value };
						break;
					}
				}
			}
			if (chosen == null)
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 0) { chosen = m; break; }
			if (chosen == null) return null;
			try
			{
				return chosen.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError((e.InnerException ?? e).ToString());
				return null;
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
				if (!b.destroyed && b.enabledState && b.started) Send(b, message);
		}

		/// <summary>Sends message (with value) to every awoken behaviour on a live object.</summary>
		internal static void SendToScene(string message, object value, bool hasValue)
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
				if (!b.destroyed && IsLive(b.gameObject)) Send(b, message, value, hasValue);
		}

		static void RunStarts()
		{
			for (int guard = 0; StartQueue.Count > 0 && guard < 100; guard++)
			{
				MonoBehaviour[] queue = StartQueue.ToArray();
				StartQueue.Clear();
				foreach (MonoBehaviour b in queue)
				{
					if (b.destroyed || b.started || !b.enabledState) continue;
					b.started = true;
					IEnumerator routine = Send(b, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(b, routine, null);
				}
			}
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.destroyed || !IsLive(owner.gameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			owner.coroutines.Add(co);
			Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(Coroutine co)
		{
			co.stopped = true;
			co.owner.coroutines.RemoveRef(co);
		}

		static void StopAll(MonoBehaviour behaviour)
		{
			foreach (Coroutine co in behaviour.coroutines.ToArray()) Stop(co);
		}

		/// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					more = false;
				}
				if (co.stopped) return;
				if (!more)
				{
					Finish(co);
					return;
				}
				object wait = co.routine.Current;
				co.wait = wait;
				co.yieldFrame = Frame;
				co.yieldPhase = Phase;
				WaitForSeconds seconds = wait as WaitForSeconds;
				if (seconds != null) co.resumeAt = Now + seconds.seconds;
				Coroutine nested = wait as Coroutine;
				if (nested == null || !nested.finished) return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.finished = true;
			co.owner.coroutines.RemoveRef(co);
			foreach (Coroutine waiter in Coroutines.ToArray())
				if (!waiter.done && ReferenceEquals(waiter.wait, co)) Advance(waiter);
		}

		static bool Ready(Coroutine co)
		{
			object wait = co.wait;
			if (wait is WaitForFixedUpdate) return Phase == PhaseFixed && Frame > co.yieldFrame;
			if (wait is WaitForEndOfFrame) return Phase == PhaseEndOfFrame && (Frame > co.yieldFrame || co.yieldPhase < PhaseEndOfFrame);
			if (Phase != PhaseCoroutines || Frame <= co.yieldFrame) return false;
			if (wait is WaitForSeconds) return Now >= co.resumeAt - Epsilon;
			if (wait is Coroutine) return ((Coroutine)wait).finished;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			return true;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in Coroutines.ToArray())
				if (!co.done && Ready(co)) Advance(co);
			Coroutines.RemoveAll(co => co.done);
		}

		// ---- Frame ----

		internal static void Step()
		{
			Frame++;
			// Each frame here runs exactly one fixed step and advances game time by
			// fixedDeltaTime, so frame time and fixed time always match; Unity runs as many fixed
			// steps per frame as real time calls for, possibly none, and its frame time varies.
			float dt = Time.fixedDeltaTime;
			Input.BeginFrame();

			Phase = PhaseFixed;
			RunStarts();
			Broadcast("FixedUpdate");
			// Bodies only move by their stored velocity after FixedUpdate; no collisions are
			// detected, so no OnCollisionEnter or OnTriggerEnter messages are sent, which Unity's
			// physics step would send.
			foreach (Rigidbody body in Bodies.ToArray()) body.Integrate(dt);
			ResumeCoroutines();

			Phase = PhaseStart;
			RunStarts();

			Phase = PhaseUpdate;
			Broadcast("Update");

			Phase = PhaseCoroutines;
			// A load queued during frame N runs whole, in this phase of frame N+1, and its
			// operation reports isDone at once, so a coroutine yielding it resumes in that same
			// pass; in Unity an asynchronous load may take several frames.
			foreach (SceneLoad load in Loads.ToArray())
			{
				if (load.frame >= Frame) continue;
				Loads.Remove(load);
				try { RunLoad(load.build); }
				catch (Exception e) { Debug.LogError(e.ToString()); }
				load.operation.isDone = true;
			}
			ResumeCoroutines();

			Phase = PhaseLate;
			Broadcast("LateUpdate");

			Phase = PhaseEndOfFrame;
			ResumeCoroutines();

			Phase = PhaseDestroy;
			for (int guard = 0; guard < 100; guard++)
			{
				List<PendingDestroy> due = DestroyQueue.FindAll(d => d.due <= Now + Epsilon);
				if (due.Count == 0) break;
				DestroyQueue.RemoveAll(d => due.Contains(d));
				foreach (PendingDestroy d in due) DestroyNow(d.obj);
			}

			Now += dt;
			Input.EndFrame();
			Phase = PhaseOutside;
		}
	}
}
