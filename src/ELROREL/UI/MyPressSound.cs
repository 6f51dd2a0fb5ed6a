/*
 * Plays one sound on press and another on release, each through the shared sound manager; leaving
 * either name empty keeps that moment silent.
 */
using UnityEngine;
using ELROREL.Core;

namespace ELROREL.UI
{
	[AddComponentMenu("ELROREL/UI/MyPressSound")]
	public class MyPressSound : MonoBehaviour {
			
		public string pressDownSound; //按下音效

		public string pressUpSound; //抬起音效

		/// <summary>
		/// isPressed is true on press down and false on release.
		/// </summary>
		void OnPress( bool isPressed)
		{
			if( isPressed)
			{
				if( !string.IsNullOrEmpty(pressDownSound))
				{
					gbb.GetSoundManager.PlayEF( pressDownSound, 1f, 1f);
				}
			}
			else
			{
				if( !string.IsNullOrEmpty(pressUpSound))
				{
					gbb.GetSoundManager.PlayEF( pressUpSound, 1f, 1f);
				}
			}
		}
	}
}
