/*
 * Passes messages and warnings to Unity's Debug log unchanged.
 */
using UnityEngine;

namespace ELROREL.Core
{
	/// <summary>
	/// 调试输出
	/// </summary>
	public static class Debuger
	{
		public static void Log( object message)
		{
			Debug.Log( message);
		}

		public static void LogWarning( object message)
		{
			Debug.LogWarning( message);
		}
	}
}
