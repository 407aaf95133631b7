// Stand-in for UnityEngine (Unity engine): animations, particle systems, sound, lights and renderers, timed by Time (nothing is drawn or heard).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1;
	}

	// A clip plays once, for length / speed seconds of game time.
	public class AnimationState
	{
		public readonly string name;
		public readonly AnimationClip clip;
		float rate = 1, startTime, startOffset;
		bool playing;

		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

		public float length { get { return clip.length; } }
		public float speed {
			get { return rate; }
			set { startOffset = time; startTime = Time.time; rate = value; }
		}
		public float time {
			get { return playing ? startOffset + (Time.time - startTime) * rate : startOffset; }
			set { startOffset = value; startTime = Time.time; }
		}

		internal bool isPlaying {
			get {
				if (playing && (rate > 0 && time >= length || rate < 0 && time <= 0)) { playing = false; startOffset = 0; }
				return playing;
			}
		}
		internal void Play() { if (!isPlaying) { playing = true; time = rate < 0 ? length : 0; } }
		internal void Stop() { playing = false; startOffset = 0; }
	}

	public class Animation : Behaviour
	{
		// Clips are shared with clones (as assets are); the play states belong to one Animation only.
		class States
		{
			public Animation owner;
			public Dictionary<string, AnimationClip> clips;
			public readonly Dictionary<string, AnimationState> map = new Dictionary<string, AnimationState>();
		}
		States states;

		States Current {
			get {
				if (states == null || states.owner != this)
					states = new States { owner = this, clips = states == null ? new Dictionary<string, AnimationClip>() : new Dictionary<string, AnimationClip>(states.clips) };
				return states;
			}
		}

		public AnimationState this[string name] {
			get {
				AnimationState state;
				if (!Current.map.TryGetValue(name, out state)) {
					AnimationClip clip;
					if (!Current.clips.TryGetValue(name, out clip)) clip = Current.clips[name] = new AnimationClip { name = name };
					state = Current.map[name] = new AnimationState(name, clip);
				}
				return state;
			}
		}

		// Host side: a clip (and its length) for the given name.
		public void AddClip(AnimationClip clip, string newName) {
			Current.clips[newName] = clip;
			Current.map.Remove(newName);
		}

		public bool Play(string animation) {
			AnimationState state = this[animation];
			foreach (AnimationState other in Current.map.Values) if (other != state) other.Stop();
			state.Play();
			return true;
		}

		// No blending: the others stop at once.
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public bool IsPlaying(string name) {
			AnimationState state;
			return Current.map.TryGetValue(name, out state) && state.isPlaying;
		}

		public bool isPlaying {
			get {
				foreach (AnimationState state in Current.map.Values) if (state.isPlaying) return true;
				return false;
			}
		}
	}

	// Emits for duration seconds of game time after Play (no particles are simulated).
	public class ParticleSystem : Component
	{
		public float duration = 1;
		public float startLifetime = 5;
		public Color startColor = Color.white;
		float startTime;
		bool playing;

		public bool isPlaying {
			get {
				if (playing && Time.time - startTime >= duration) playing = false;
				return playing;
			}
		}
		public void Play() { if (!isPlaying) { playing = true; startTime = Time.time; } }
		public void Stop() { playing = false; }
		public void Clear() {}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	// Plays its clip for clip.length real seconds (until Stop when looping); no clip, no sound.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		float level = 1, startTime;
		bool playing;

		public float volume {
			get { return level; }
			set { level = value < 0 ? 0 : value > 1 ? 1 : value; }
		}
		public bool isPlaying {
			get {
				if (playing && (clip == null || !loop && Time.realtimeSinceStartup - startTime >= clip.length)) playing = false;
				return playing;
			}
		}
		public void Play() { playing = true; startTime = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Material() {}
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		// As Unity's: material is this renderer's own copy of sharedMaterial, made on first use (a clone makes its own).
		static readonly ConditionalWeakTable<Renderer, Material> instances = new ConditionalWeakTable<Renderer, Material>();
		public bool enabled = true;
		public Material sharedMaterial;

		public Material material {
			get {
				Material own;
				if (!instances.TryGetValue(this, out own)) {
					own = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					own.name = (sharedMaterial == null ? "Default-Material" : sharedMaterial.name) + " (Instance)";
					instances.Add(this, own);
				}
				return own;
			}
			set { instances.AddOrUpdate(this, value); }
		}
	}
}
