using System;

namespace ELROREL.Core.Manager
{
	/// <summary>
	/// 计时器 (one entry of TimerManager)
	/// </summary>
	public class Timer
	{
		public Action<Timer> callback; //回调

		public float interval; //间隔(秒)

		public int loop; //剩余次数, -1 = 无限

		public float time; //已累计时间

		/// <summary>
		/// time is not set here, so a new timer starts from zero.
		/// </summary>
		public Timer( Action<Timer> callback, float interval, int loop)
		{
			this.callback = callback;
			this.interval = interval;
			this.loop = loop;
		}
	}
}
