using UnityEngine;

namespace ELROREL.Core
{
	/// <summary>
	/// 循环背景音乐 (kept through scene loads, made on first use)
	/// </summary>
	[AddComponentMenu("ELROREL/Core/LoopAudioManager")]
	public class LoopAudioManager : MonoBehaviour
	{
		private static LoopAudioManager _Instance;
		public static LoopAudioManager Instance
		{
			get
			{
				// The first use makes a GameObject kept through scene loads.
				if( _Instance == null)
				{
					GameObject go = new GameObject( "LoopAudioManager");
					DontDestroyOnLoad( go);
					_Instance = go.AddComponent<LoopAudioManager>();
				}
				return _Instance;
			}
		}

		private AudioSource _source; //音源

		void Awake()
		{
			// AddComponent runs Awake at once, so _Instance is set here before the getter assigns
			// it; a copy placed in a scene also becomes the instance.
			_Instance = this;
			_source = gameObject.AddComponent<AudioSource>();
			// Loaded from Resources/Sound/Background; the clip is null if that asset is missing.
			_source.clip = Resources.Load<AudioClip>( "Sound/Background");
			_source.loop = true;
		}

		/// <summary>
		/// 播放
		/// </summary>
		public static void Play()
		{
			Instance._source.Play();
		}

		/// <summary>
		/// 停止
		/// </summary>
		public static void Stop()
		{
			Instance._source.Stop();
		}
	}
}
