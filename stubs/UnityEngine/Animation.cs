// Stand-in for the Unity engine's legacy Animation component: it keeps its clips and their states and each frame
// moves the playing ones on by Time.deltaTime × speed; nothing is posed or drawn. The clips of the original
// prefabs are not here: a clip asked for by name (Play, PlayQueued, CrossFade, GetClip) that was never added is
// taken as a blank clip of that name, which lasts one second.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		List<AnimationState> m_states = new List<AnimationState>();
		List<string> m_queued = new List<string>();

		/// <summary>The default clip, which Play() plays.</summary>
		public AnimationClip clip { get; set; }

		/// <summary>Whether the default clip starts by itself.</summary>
		public bool playAutomatically { get; set; } = true;

		/// <summary>
		/// The states of this component. Instantiate copies the list but not the states in it, so a copy
		/// makes its own states from the same clips the first time it is used.
		/// </summary>
		List<AnimationState> States
		{
			get
			{
				if (m_states.Count > 0 && m_states[0].m_animation != this)
				{
					m_states = m_states.ConvertAll(s => new AnimationState(this, s.clip, s.name));
					m_queued = new List<string>();
				}
				return m_states;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return States.Exists(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		/// <summary>Adds the clip under the name, or puts it in place of the clip already under that name.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if (state == null)
				States.Add(new AnimationState(this, clip, newName));
			else
			{
				state.clip = clip;
				state.wrapMode = clip.wrapMode;
			}
		}

		public AnimationClip GetClip(string name)
		{
			return StateFor(name).clip;
		}

		/// <summary>Plays the default clip; false when there is none.</summary>
		public bool Play()
		{
			if (clip == null)
				return false;
			if (this[clip.name] == null)
				AddClip(clip, clip.name);
			return Play(clip.name);
		}

		/// <summary>Plays the clip and stops the others; a clip already playing goes on from where it is.</summary>
		public bool Play(string animation)
		{
			AnimationState state = StateFor(animation);
			foreach (AnimationState other in States)
				if (other != state)
					other.Stop();
			state.enabled = true;
			state.weight = 1f;
			state.m_fadeOutLeft = -1f;
			return true;
		}

		/// <summary>Plays the clip once every other one has stopped (at once when none plays).</summary>
		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = StateFor(animation);
			if (isPlaying)
				m_queued.Add(animation);
			else
				Play(animation);
			return state;
		}

		/// <summary>Plays the clip and lets the others play on for the fade, then stops them.</summary>
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = StateFor(animation);
			foreach (AnimationState other in States)
			{
				if (other == state || !other.enabled)
					continue;
				if (fadeLength > 0f)
					other.m_fadeOutLeft = fadeLength;
				else
					other.Stop();
			}
			state.enabled = true;
			state.weight = 1f;
			state.m_fadeOutLeft = -1f;
		}

		/// <summary>Queued as PlayQueued; with nothing posed, the fade in has nothing to blend.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			return PlayQueued(animation);
		}

		/// <summary>Stops every clip, rewinds it, and drops the queued ones.</summary>
		public void Stop()
		{
			foreach (AnimationState state in States)
				state.Stop();
			m_queued.Clear();
		}

		AnimationState StateFor(string name)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				AddClip(new AnimationClip { name = name }, name);
				state = this[name];
			}
			return state;
		}

		void Start()
		{
			if (playAutomatically)
				Play();
		}

		void Update()
		{
			foreach (AnimationState state in States.ToArray())
				if (state.enabled)
					state.Advance(Time.deltaTime);
			if (m_queued.Count > 0 && !isPlaying)
			{
				string next = m_queued[0];
				m_queued.RemoveAt(0);
				Play(next);
			}
		}
	}
}
