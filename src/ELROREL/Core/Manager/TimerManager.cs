using System;
using System.Collections.Generic;

namespace ELROREL.Core.Manager
{
	/// <summary>
	/// 计时器管理 (driven by its owner's Update)
	/// </summary>
	public class TimerManager
	{
		private List<Timer> _timers = new List<Timer>();

		/// <summary>
		/// 注册: callback every interval seconds, loop times (-1 = forever)
		/// </summary>
		public void Regist( Action<Timer> callback, float interval, int loop = 1)
		{
			_timers.Add( new Timer( callback, interval, loop));
		}

		public void Update( float deltaTime)
		{
			// A copy: callbacks may regist new timers
			foreach( Timer timer in _timers.ToArray())
			{
				timer.time += deltaTime;
				while( timer.loop != 0 && timer.time >= timer.interval)
				{
					timer.time -= timer.interval;
					if( timer.loop > 0)
					{
						timer.loop--;
					}
					timer.callback( timer);
				}
				if( timer.loop == 0)
				{
					_timers.Remove( timer);
				}
			}
		}
	}
}
