// Plain stand-in for Unity's AudioClip and AudioSource (UnityEngine): a clip has a name and a length
// (the host makes blank clips with AudioClip.Create; they hold no samples); a source keeps its settings
// and a play position that runs on unscaled time, so a one-shot stops playing once its clip length has
// passed. No sound is made.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float m_Length;

		private AudioClip()
		{
		}

		/// <summary>
		/// A blank clip of lengthSamples / frequency seconds (the samples are not kept).
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Length = (float)lengthSamples / frequency;
			return clip;
		}

		/// <summary>
		/// Length in seconds.
		/// </summary>
		public float length
		{
			get { return m_Length; }
		}
	}

	public sealed class AudioSource : Behaviour
	{
		private enum PlayState
		{
			Stopped,
			Playing,
			Paused
		}

		private AudioClip m_Clip;
		private float m_Volume = 1f;
		private float m_PanStereo;
		private bool m_Loop;
		// Playback (a copy made by Instantiate starts stopped).
		[NonSerialized]
		private PlayState m_State = PlayState.Stopped;
		// Play position when playback (re)started or was paused, and the clock at that moment.
		[NonSerialized]
		private float m_Position;
		[NonSerialized]
		private float m_StartClock;

		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				// Changing the clip stops playback, as in Unity.
				if (m_Clip != value)
				{
					Stop();
				}
				m_Clip = value;
			}
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float panStereo
		{
			get { return m_PanStereo; }
			set { m_PanStereo = Mathf.Clamp(value, -1f, 1f); }
		}

		public bool loop
		{
			get { return m_Loop; }
			set
			{
				if (m_Loop != value)
				{
					m_Position = time;
					m_StartClock = Time.unscaledTime;
					m_Loop = value;
				}
			}
		}

		/// <summary>
		/// Play position in seconds.
		/// </summary>
		public float time
		{
			get
			{
				Refresh();
				if (m_State != PlayState.Playing)
				{
					return m_Position;
				}
				float position = m_Position + (Time.unscaledTime - m_StartClock);
				float length = m_Clip != null ? m_Clip.length : 0f;
				if (m_Loop && length > 0f)
				{
					position %= length;
				}
				return position;
			}
			set
			{
				float length = m_Clip != null ? m_Clip.length : 0f;
				m_Position = Mathf.Clamp(value, 0f, length);
				m_StartClock = Time.unscaledTime;
			}
		}

		/// <summary>
		/// True from Play until Stop, a pause, or (not looping) the end of the clip.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				Refresh();
				return m_State == PlayState.Playing;
			}
		}

		/// <summary>
		/// Plays the clip from the current position; a source without a clip, or on an inactive
		/// object, does not play.
		/// </summary>
		public void Play()
		{
			if (m_Clip == null || !isActiveAndEnabled)
			{
				return;
			}
			if (m_State == PlayState.Playing)
			{
				m_Position = 0f;
			}
			m_State = PlayState.Playing;
			m_StartClock = Time.unscaledTime;
		}

		public void Stop()
		{
			m_State = PlayState.Stopped;
			m_Position = 0f;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				m_Position = time;
				m_State = PlayState.Paused;
			}
		}

		public void UnPause()
		{
			if (m_State == PlayState.Paused)
			{
				m_State = PlayState.Playing;
				m_StartClock = Time.unscaledTime;
			}
		}

		/// <summary>
		/// Ends playback of a finished one-shot, and of a source whose object or component was
		/// turned off.
		/// </summary>
		private void Refresh()
		{
			if (m_State == PlayState.Stopped)
			{
				return;
			}
			if (!isActiveAndEnabled)
			{
				Stop();
				return;
			}
			if (m_State == PlayState.Playing && !m_Loop)
			{
				float length = m_Clip != null ? m_Clip.length : 0f;
				if (m_Position + (Time.unscaledTime - m_StartClock) >= length)
				{
					Stop();
				}
			}
		}
	}
}
