/*
 * Loads a named scene, then runs the callback at once, before Unity completes the load on the next
 * frame.
 */
using System;
using UnityEngine.SceneManagement;

namespace ELROREL.Core.Manager
{
	/// <summary>
	/// 场景加载
	/// </summary>
	public static class LoadHelper
	{
		public static void LoadScene( string name, Action callback)
		{
			Debuger.Log( "[LoadHelper]: LoadScene " + name);
			SceneManager.LoadScene( name);
			if( callback != null)
			{
				callback();
			}
		}
	}
}
