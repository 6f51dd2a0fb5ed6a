using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 缩放UI
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("ELROREL/UI/ZoomUI")]
	public class ZoomUI : MyBaseObject
	{
		public UIWidget container; //容器Widget

		public ZoomRefer refer = ZoomRefer.Height; //参考

		public int contentWidth; //内容宽度

		public int contentHeight; //内容高度

		private bool _needZoom; //是否需要缩放

		/// <summary>
		/// 启用时执行
		/// </summary>
		protected void OnEnable()
		{
			// Scaling is computed once per enable. Later container resizes are ignored until the
			// component is re-enabled.
			_needZoom = true;
		}

		/// <summary>
		/// 更新时执行
		/// </summary>
		protected void Update()
		{
			//如果存在<容器Widget> 并且 <是否需要缩放>
			if( container != null && _needZoom)
			{
				//如果容器宽度和高度与内容不一致
				if( container.width != contentWidth || container.height != contentHeight)
				{
					float scale = 1f; //缩放

					if (refer == ZoomRefer.Width) //按宽度
					{
						scale = container.width >= contentWidth ? 1f : (float)container.width / (float)contentWidth;
					}
					else //按高度
					{
						// Scale only shrinks and never exceeds 1. For example, container height
						// 540 with content 720 gives 0.75.
						scale = container.height >= contentHeight ? 1f : (float)container.height / (float)contentHeight;
					}

					myTransform.localScale = new Vector3( scale, scale, scale); //设置本地缩放
					_needZoom = false; //标记不需要缩放
				}
			}
		}
	}
}
