using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 停留提示UI
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MyStayTips")]
	public class MyStayTips : MyBaseObject
	{
		public UILabel label; //文本

		public UIPlayTween playTween; //补间
		
		/// <summary>
		/// 唤醒时执行
		/// </summary>
		void Awake()
		{
			// Makes every Show restart the tween from the beginning.
			playTween.resetOnPlay = true;
		}

		/// <summary>
		/// 显示
		/// </summary>
		public void Show( string text)
		{
			// The object is activated before the tween plays; Hide deactivates it without a tween.
			myGameObject.SetActive( true); //设置<显示状态>
			label.text = text; //设置<文本>
			playTween.Play( true); //播放<补间>
		}

		/// <summary>
		/// 隐藏
		/// </summary>
		public void Hide()
		{
			myGameObject.SetActive( false); //设置<隐藏状态>
		}
	}
}
