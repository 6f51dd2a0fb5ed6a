using System;
using UnityEngine;
using ELROREL.Core;

namespace ELROREL.UI
{
	/// <summary>
	/// 提示框 (UIManager.Alert)
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MyAlert")]
	public class MyAlert : MyBaseObject
	{
		public UILabel label; //文本

		public GameObject but_OK; //确定按钮

		private Action _callback; //回调

		/// <summary>
		/// 唤醒时执行
		/// </summary>
		void Awake()
		{
			UIEventListener.Get( but_OK).onClick += onOKClickHandler;
		}

		/// <summary>
		/// 显示 (a new Show replaces the pending callback)
		/// </summary>
		public void Show( string text, Action callback = null)
		{
			myGameObject.SetActive( true);
			label.text = text;
			_callback = callback;
		}

		/// <summary>
		/// 处理确定: closes, then runs the callback once
		/// </summary>
		private void onOKClickHandler( GameObject go)
		{
			gbb.GetUIManager.CloseUI( myGameObject);
			Action callback = _callback;
			_callback = null;
			if( callback != null)
			{
				callback();
			}
		}
	}
}
