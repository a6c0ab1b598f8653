// Stand-in for the Unity engine's components and assets that the scripts touch: Renderer,
// Material, Collider, Collision, Animation, AudioSource, ParticleSystem, Rigidbody. Plain: they
// keep their state; only animation states advance, as the game's timing rests on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(string name)
		{
			this.name = name;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Collision
	{
		public readonly Collider collider;

		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// An empty body here, so no force is applied; in Unity the rigidbody is pushed away from
		/// the explosion point.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		/// <summary>
		/// Plays nothing in this stub, whereas Unity plays the clip once through this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		/// <summary>
		/// Removes nothing here; in Unity it clears every particle the system has emitted.
		/// </summary>
		public void Clear()
		{
		}
	}

	public enum WrapMode
	{
		Once,
		Loop
	}

	// The clip is art: the host gives its name, length and wrap mode.
	public class AnimationClip : Object
	{
		public readonly float length;
		public readonly WrapMode wrapMode;

		public AnimationClip(string name, float length, WrapMode wrapMode)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}
	}

	public class AnimationState
	{
		public readonly AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;

		public AnimationState(AnimationClip clip)
		{
			this.clip = clip;
		}

		public float length { get { return clip.length; } }
		public string name { get { return clip.name; } }

		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}

		// A looping state wraps round; one played once stops at its end, or at its start when
		// running backwards.
		internal void Advance(float deltaTime)
		{
			time += deltaTime * speed;
			if (clip.wrapMode == WrapMode.Loop) {
				while (time >= length) {
					time -= length;
				}
				while (time < 0f) {
					time += length;
				}
			} else if ((speed > 0f && time >= length) || (speed < 0f && time <= 0f)) {
				enabled = false;
				time = 0f;
			}
		}
	}

	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState(clip);
			if (this.clip == null) {
				this.clip = clip;
			}
		}

		public AnimationState this[string name]
		{
			get {
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public bool isPlaying
		{
			get {
				foreach (AnimationState state in states.Values) {
					if (state.enabled) {
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		// Playing a state stops the others; it goes on from its current time.
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) {
				return false;
			}
			foreach (AnimationState other in states.Values) {
				other.enabled = false;
			}
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in states.Values) {
				state.enabled = false;
				state.time = 0f;
			}
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in states.Values) {
				if (state.enabled) {
					state.Advance(deltaTime);
				}
			}
		}

		internal override void EngineStart()
		{
			if (playAutomatically) {
				Play();
			}
		}

		internal override Component CloneFor(GameObject owner)
		{
			Animation clone = (Animation)base.CloneFor(owner);
			clone.states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> pair in states) {
				AnimationState copy = new AnimationState(pair.Value.clip);
				copy.speed = pair.Value.speed;
				copy.time = pair.Value.time;
				clone.states[pair.Key] = copy;
			}
			return clone;
		}
	}
}
