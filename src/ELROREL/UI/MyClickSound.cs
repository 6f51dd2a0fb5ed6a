/*
 * On an OnClick callback, plays the named sound effect through the shared sound manager; a null or
 * empty name plays nothing.
 */
using UnityEngine;
using ELROREL.Core;

namespace ELROREL.UI
{
	[AddComponentMenu("ELROREL/UI/MyClickSound")]
	public class MyClickSound : MonoBehaviour {
			
		public string clickSound; //单击音效

		void OnClick()
		{
			if( !string.IsNullOrEmpty(clickSound))
			{
				gbb.GetSoundManager.PlayEF( clickSound, 1f, 1f);
			}
		}
	}
}
