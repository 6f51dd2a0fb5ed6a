namespace ELROREL.UI
{
	/// <summary>
	/// 缩放参考
	/// </summary>
	public enum ZoomRefer
	{
		Width, //按宽度
		Height //按高度
	}
}
