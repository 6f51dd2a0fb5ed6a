using UnityEngine;
using System;

namespace ELROREL.UI
{
	/// <summary>
	/// 菜单组件
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MyMenu")]
	public class MyMenu : MyBaseObject
	{
		public UILabel myLabel; //菜单文本

		public string spriteName_Open; //菜单背景名(打开)
		
		public string spriteName_Close; //菜单背景名(关闭)

		public GameObject panel_Menu; //菜单面板

		public UIPlayTween tween_Menu; //菜单补间播放器

		public MyMenuItem[] items; //菜单子项
		
		public Action<MyMenu> onClick; //单击委托

		public Action<MyMenuItem> onClickItem; //单击子项委托

		private UIButton _myButton; //本地UIButton引用

		/// <summary>
		/// 菜单是否已打开
		/// </summary>
		public bool isOpenMenu { get { return panel_Menu.activeSelf; } }

		/// <summary>
		/// 菜单本地按钮是否可用
		/// </summary>
		public bool isEnabled 
		{ 
			// Setting this always closes the menu as well.
			get { return myButton.isEnabled; }
			set 
			{ 
				myButton.isEnabled = value; 
				ResetUI(); 
			}
		}



		/// <summary>
		/// 获取菜单本地按钮
		/// </summary>
		public UIButton myButton
		{
			get
			{
				if( _myButton == null)
				{
					_myButton = GetComponent<UIButton>();
				}
				return _myButton;
			}
		}

		/// <summary>
		/// 唤醒时执行
		/// </summary>
		protected void Awake()
		{
			//初始化
			tween_Menu.resetOnPlay = true; //设置补间播放器在播放时重置为初始状态			

			//设置委托
			UIEventListener.Get( myGameObject).onClick += onClickHandler; //设置单击委托
		}

		/// <summary>
		/// 销毁时执行
		/// </summary>
		protected void OnDestroy()
		{
			//清理委托
			UIEventListener.Get(myGameObject).onClick -= onClickHandler; //清理单击委托
		}

		/// <summary>
		/// 重置UI
		/// </summary>
		public void ResetUI()
		{
			CloseMenu();
		}

		/// <summary>
		/// 打开菜单
		/// </summary>
		public void OpenMenu()
		{
			panel_Menu.SetActive( true); //菜单面板<显示>
			tween_Menu.Play( true); //菜单补间播放器<播放>

			if( !string.IsNullOrEmpty(spriteName_Open)) //如果存在<菜单背景名(打开)>
			{
				myButton.normalSprite = spriteName_Open; //设置<菜单背景名>(打开)
			}
		}

		/// <summary>
		/// 关闭菜单
		/// </summary>
		public void CloseMenu()
		{
			// Closing hides the panel at once without playing the tween.
			panel_Menu.SetActive( false); //菜单面板<隐藏>

			if( !string.IsNullOrEmpty(spriteName_Close)) //如果存在<菜单背景名(关闭)>
			{
				myButton.normalSprite = spriteName_Close; //设置<菜单背景名>(关闭)
			}
		}

		/// <summary>
		/// 单击
		/// </summary>
		public void ClickItem( MyMenuItem item)
		{
			if( onClickItem != null)
			{
				onClickItem( item);
			}
		}

		/// <summary>
		/// 处理单击
		/// </summary>
		private void onClickHandler( GameObject go)
		{
			if( isOpenMenu)
			{
				CloseMenu();
			}
			else
			{
				OpenMenu();
			}

			// Runs after the toggle, so isOpenMenu already reports the new state inside the
			// callback.
			if( onClick != null) //如果存在<单击委托>
			{
				onClick( this); //执行<单击委托>
			}
		}
	}
}
