/*
 * A single lazily created SoundManager plays sound effects through one AudioSource on a GameObject
 * that is kept across scene loads and rebuilt on first use if it was destroyed. Every PlayEF
 * overload ends in the clip, volume and pitch one: the pitch-only overload uses volume 1, and the
 * name overload loads its clip from Resources under "Sound/".
 */
using UnityEngine;

namespace ELROREL.Core.Manager
{
	/// <summary>
	/// 音效管理 (one AudioSource on a kept GameObject)
	/// </summary>
	public class SoundManager
	{
		private static SoundManager _Instance;
		/// <summary>
		/// Created on the first read and shared afterwards, so every caller plays through the same
		/// source.
		/// </summary>
		public static SoundManager Instance
		{
			get
			{
				if( _Instance == null)
				{
					_Instance = new SoundManager();
				}
				return _Instance;
			}
		}

		private AudioSource _source;
		private AudioSource source
		{
			get
			{
				// Made again if it was destroyed
				if( _source == null)
				{
					GameObject go = new GameObject( "SoundManager");
					Object.DontDestroyOnLoad( go);
					_source = go.AddComponent<AudioSource>();
				}
				return _source;
			}
		}

		public void PlayEF( AudioClip clip, float pitch)
		{
			PlayEF( clip, 1f, pitch);
		}

		public void PlayEF( AudioClip clip, float volume, float pitch)
		{
			// Pitch is stored on the shared source, so it stays for later plays until the next
			// call sets it again.
			source.pitch = pitch;
			source.PlayOneShot( clip, volume);
		}

		/// <summary>
		/// 播放音效 Resources/Sound/soundName
		/// </summary>
		public void PlayEF( string soundName, float volume, float pitch)
		{
			PlayEF( Resources.Load<AudioClip>( "Sound/" + soundName), volume, pitch);
		}

		public void StopEF()
		{
			// Stops whatever this one source is playing, including clips started by PlayOneShot.
			source.Stop();
		}
	}
}
