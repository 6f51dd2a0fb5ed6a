using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 加载
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MyLoad")]
	public class MyLoad : MyBaseObject
	{
		/// <summary>
		/// 显示
		/// </summary>
		public void Show()
		{
			// Showing and hiding only toggle the active state; no tween plays.
			myGameObject.SetActive( true);
		}

		/// <summary>
		/// 隐藏
		/// </summary>
		public void Hide()
		{
			myGameObject.SetActive( false);
		}
	}
}
