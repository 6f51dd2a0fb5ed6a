using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 菜单子项
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MyMenuItem")]
	public class MyMenuItem : MyBaseObject 
	{
		public MyMenu parent; //父类菜单

		public UILabel myLabel; //项文本

		private UIButton _myButton; //本地UIButton引用

		/// <summary>
		/// 本地按钮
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
			// Clicks go to the parent menu. An item with no parent assigned ignores clicks.
			UIEventListener.Get( myGameObject).onClick += onClickHandler; //设置单击委托
		}

		/// <summary>
		/// 销毁时执行
		/// </summary>
		protected void OnDestroy()
		{
			UIEventListener.Get( myGameObject).onClick -= onClickHandler; //清理单击委托
		}

		/// <summary>
		/// 处理单击
		/// </summary>
		private void onClickHandler( GameObject go)
		{
			if( parent != null) //如果存在<父类菜单>
			{
				// The parent forwards the item to its onClickItem delegate if one is set.
				parent.ClickItem( this); //执行父类菜单<单击子项>
			}
		}
	}
}
