/*
 * Plays the music and the sound effects, each on its own audio source with its own mute switch,
 * and loads audio clips by resource path.
 */
using Hive.Singletons;
using UnityEngine;

namespace Alpha
{
	public class SoundManager : UnitySingleton<SoundManager>
	{
		private AudioSource _music;
		private AudioSource _sfx;
		private AudioClip _lastSfx;
		private int _lastSfxFrame = -1;

		public bool MuteMusic
		{
			get { return _music.mute; }
			set { _music.mute = value; }
		}

		public bool MuteSfx
		{
			get { return _sfx.mute; }
			set { _sfx.mute = value; }
		}

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
			_music = gameObject.AddComponent<AudioSource>();
			_music.loop = true;
			_sfx = gameObject.AddComponent<AudioSource>();
		}

		public AudioClip GetClip(string path)
		{
			return Resources.Load<AudioClip>(path);
		}

		/// <summary>
		/// Plays a sound effect. unique: not when the same clip has already started this frame.
		/// </summary>
		public void PlaySfx(string path, bool unique = false)
		{
			PlaySfx(GetClip(path), unique);
		}

		public void PlaySfx(AudioClip clip, bool unique = false)
		{
			if (clip == null || (unique && clip == _lastSfx && _lastSfxFrame == Time.frameCount))
			{
				return;
			}
			_lastSfx = clip;
			_lastSfxFrame = Time.frameCount;
			_sfx.PlayOneShot(clip);
		}

		/// <summary>
		/// Plays the music in a loop, replacing the one playing; the same music keeps playing.
		/// </summary>
		public void PlayMusic(string path)
		{
			AudioClip clip = GetClip(path);
			if (_music.isPlaying && _music.clip == clip)
			{
				return;
			}
			_music.clip = clip;
			_music.Play();
		}
	}
}
