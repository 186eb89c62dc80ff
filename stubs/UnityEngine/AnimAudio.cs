// Stand-in for the engine's animation, audio and particle components, as clocks and state only: an
// Animator's state time grows with game time over its clip's length, an AudioSource stops once a clip that
// does not loop has run its length. No sound is played and nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1;
	}

	// Stand-in only: the host sets the clips.
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public struct AnimatorStateInfo
	{
		internal string stateName;

		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }

		public bool IsName(string name) { return stateName == name; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
		[System.NonSerialized] private string _state;
		[System.NonSerialized] private float _stateTime;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		private float Length(string state)
		{
			AnimationClip clip = runtimeAnimatorController == null ? null
				: runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == state);
			return clip != null ? clip.length : 1;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (_state == stateName) return;
				normalizedTime = 0;
			}
			_state = stateName;
			_stateTime = normalizedTime * Length(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = Length(_state);
			return new AnimatorStateInfo { stateName = _state, length = length, normalizedTime = _stateTime / length };
		}

		internal void Tick(float dt) { if (_state != null) _stateTime += dt; }

		public void SetBool(string name, bool value) { _parameters[name] = value; }
		public void SetFloat(string name, float value) { _parameters[name] = value; }
		public void SetInteger(string name, int value) { _parameters[name] = value; }
		/// <summary>
		/// Any name is accepted and stored here, and an unset one reads as the default. Unity
		/// instead logs a warning for a parameter the controller does not define.
		/// </summary>
		public bool GetBool(string name) { return Get(name, false); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public int GetInteger(string name) { return Get(name, 0); }

		private T Get<T>(string name, T fallback)
		{
			object v;
			return _parameters.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		[System.NonSerialized] private bool _playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return _playing; } }

		public void Play()
		{
			if (clip == null) return;
			_playing = true;
			time = 0;
		}

		public void Stop() { _playing = false; }

		internal void Tick(float dt)
		{
			// A looping source's time never advances here, while in Unity it keeps running and
			// wraps at the clip's end.
			if (!_playing || loop) return;
			time += dt;
			if (time >= clip.length) _playing = false;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
