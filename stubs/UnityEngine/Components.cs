// Stand-in for Unity 4's UnityEngine: built-in components (Renderer, Collider, Rigidbody, ParticleSystem, Camera, AudioSource, Animation).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] Material m_Material;
		bool m_Instanced;

		/// <summary>This renderer's own material: the first read copies the assigned (shared) one, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material(Shader.Find("Diffuse"));
					m_Instanced = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_Instanced = true;
			}
		}
	}

	public class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
	}

	/// <summary>A body without gravity or drag: forces change its velocity, which moves it every fixed step.</summary>
	public class Rigidbody : Component
	{
		Vector3 m_Velocity;

		/// <summary>A continuous force (ForceMode.Force) applied over one fixed step, mass 1.</summary>
		public void AddForce(Vector3 force)
		{
			m_Velocity += force * Time.fixedDeltaTime;
		}

		internal void Integrate(float dt)
		{
			if (!destroyed && Engine.IsLive(gameObject) && m_Velocity != Vector3.zero)
				transform.position += m_Velocity * dt;
		}
	}

	/// <summary>Nothing is simulated or drawn: Play and Stop have nothing to do.</summary>
	public class ParticleSystem : Component
	{
		[field: SerializeField] public float startLifetime { get; set; } = 5f;
		[field: SerializeField] public float startSize { get; set; } = 1f;

		public void Play() { }
		public void Stop() { }
	}

	/// <summary>An orthographic camera: orthographicSize is half the view height in world units.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged "MainCamera", in hierarchy order.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject root in Engine.Roots.ToArray())
				{
					Camera found = FindMain(root);
					if (found != null) return found;
				}
				return null;
			}
		}

		static Camera FindMain(GameObject go)
		{
			if (go.destroyed || !go.activeSelf) return null;
			if (go.tag == "MainCamera")
			{
				foreach (Component c in go.components)
				{
					Camera camera = c as Camera;
					if ((object)camera != null && camera.enabled) return camera;
				}
			}
			foreach (Transform child in go.transform.children)
			{
				Camera found = FindMain(child.gameObject);
				if (found != null) return found;
			}
			return null;
		}

		[field: SerializeField] public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect r = rect;
			float width = r.width * Screen.width, height = r.height * Screen.height;
			float halfHeight = orthographicSize, halfWidth = halfHeight * width / height;
			return new Vector3(
				r.x * Screen.width + (local.x / halfWidth + 1f) * 0.5f * width,
				r.y * Screen.height + (local.y / halfHeight + 1f) * 0.5f * height,
				local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = rect;
			float width = r.width * Screen.width, height = r.height * Screen.height;
			float halfHeight = orthographicSize, halfWidth = halfHeight * width / height;
			Vector3 local = new Vector3(
				((position.x - r.x * Screen.width) / width * 2f - 1f) * halfWidth,
				((position.y - r.y * Screen.height) / height * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}
	}

	/// <summary>Nothing sounds: a one-shot clip is logged. No default clip can be given here, so Play has nothing to play.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] float m_Volume = 1f;

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) Debug.Log("AudioSource: play " + clip.name);
		}
	}

	/// <summary>Legacy animation: clips are registered by name; playing completes at once.</summary>
	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] List<string> m_ClipNames = new List<string>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>The default clip, played by Play().</summary>
		[field: SerializeField] public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			int index = m_ClipNames.IndexOf(newName);
			if (index >= 0) m_Clips[index] = clip;
			else
			{
				m_ClipNames.Add(newName);
				m_Clips.Add(clip);
			}
			states.Remove(newName);
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (states.TryGetValue(name, out state)) return state;
				int index = m_ClipNames.IndexOf(name);
				if (index < 0 || m_Clips[index] == null) return null;
				return states[name] = new AnimationState(m_Clips[index]);
			}
		}

		/// <summary>Plays the default clip; false when there is none.</summary>
		public bool Play()
		{
			AnimationClip defaultClip = clip;
			if (defaultClip == null) return false;
			int index = m_Clips.IndexOf(defaultClip);
			if (index < 0) AddClip(defaultClip, defaultClip.name);
			return Play(index >= 0 ? m_ClipNames[index] : defaultClip.name);
		}

		/// <summary>Plays the named clip; false when the animation has no such state.</summary>
		public bool Play(string animation)
		{
			return this[animation] != null;
		}
	}

	public sealed class AnimationState
	{
		readonly AnimationClip clip;

		internal AnimationState(AnimationClip clip)
		{
			this.clip = clip;
		}

		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
	}
}
