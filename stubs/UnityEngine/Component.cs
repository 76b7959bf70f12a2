// Stand-in for Unity 4's UnityEngine: Component, Behaviour and MonoBehaviour (coroutine API).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRaw;

		public GameObject gameObject { get { return gameObjectRaw; } }
		public Transform transform { get { return gameObjectRaw.transform; } }

		internal override string GetName() { return gameObjectRaw != null ? gameObjectRaw.name : base.GetName(); }
		internal override void SetName(string value) { if (gameObjectRaw != null) gameObjectRaw.name = value; else base.SetName(value); }

		public T GetComponent<T>() where T : Component { return gameObjectRaw.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectRaw.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectRaw.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObjectRaw.SendMessage(methodName); }

		public Renderer renderer { get { return gameObjectRaw.renderer; } }
		public Collider collider { get { return gameObjectRaw.collider; } }
		public Animation animation { get { return gameObjectRaw.animation; } }
		public ParticleSystem particleSystem { get { return gameObjectRaw.particleSystem; } }
		public Rigidbody rigidbody { get { return gameObjectRaw.rigidbody; } }
		public Camera camera { get { return gameObjectRaw.camera; } }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		/// <summary>A disabled MonoBehaviour gets OnDisable and no more Update/FixedUpdate/LateUpdate.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				// Only a MonoBehaviour is passed to the engine, which sends OnEnable or OnDisable
				// as Unity does; for Camera, AudioSource or Animation this setter only stores the
				// flag, while in Unity it also stops that component's work.
				if ((object)behaviour != null) Engine.UpdateState(behaviour);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by the engine.
		internal bool awoken, enabledState, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			IEnumerator routine = Engine.Send(this, methodName, value, hasValue) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		/// <summary>Stops the coroutines of this behaviour that were started by this method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.methodName == methodName) Engine.Stop(co);
		}
	}
}
