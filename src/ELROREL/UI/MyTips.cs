using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 提示
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MyTips")]
	public class MyTips : MyBaseObject
	{
		public UILabel label; //标签

		public UIPlayTween playTween; //补间

		/// <summary>
		/// 唤醒时执行
		/// </summary>
		private void Awake()
		{
			// Each instance plays once on creation and destroys its own GameObject when the tween
			// finishes, so SetText should be called right after instantiating.
			playTween.Play(true); //播放<补间>
			playTween.onFinished.Add( new EventDelegate( onTweenFinishedHandler)); //设置补间完毕委托
		}

		/// <summary>
		/// 设置文本
		/// </summary>
		public void SetText( string text)
		{
			label.text = text;
		}

		/// <summary>
		/// 补间完毕
		/// </summary>
		private void onTweenFinishedHandler()
		{
			Destroy( myGameObject);
		}

		/// <summary>
		/// 销毁时执行
		/// </summary>
		private void OnDestroy()
		{
			playTween.onFinished.Clear(); //清理补间完毕委托
		}
	}
}
