/*
 * Static shortcuts to the single UIManager and SoundManager, plus a random pitch. Example: range
 * 0.1 gives a pitch from 0.9 to 1.1.
 */
using ELROREL.Core.Manager;

namespace ELROREL.Core
{
	/// <summary>
	/// 全局快捷入口
	/// </summary>
	public static class gbb
	{
		public static UIManager GetUIManager { get { return UIManager.Instance; } }

		public static SoundManager GetSoundManager { get { return SoundManager.Instance; } }

		/// <summary>
		/// 随机音调: 1 ± range
		/// </summary>
		public static float GetRandomPitch( float range)
		{
			return 1f + UnityEngine.Random.Range( -range, range);
		}
	}
}
