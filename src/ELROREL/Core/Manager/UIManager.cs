using System.Collections.Generic;
using UnityEngine;
using ELROREL.UI;

namespace ELROREL.Core.Manager
{
	/// <summary>
	/// UI管理: screens from Resources/UI/, made once under the scene's "UIRoot" and kept in a buffer.
	/// UIRoot sits at the origin with scale 1, so its local coordinates are world coordinates:
	/// a 1280x720 virtual screen centered at 0 (x -640..640, y -360..360).
	/// </summary>
	public class UIManager
	{
		public const float UI_WIDTH = 1280f; //虚拟屏幕宽

		public const float UI_HEIGHT = 720f; //虚拟屏幕高

		private static UIManager _Instance;
		public static UIManager Instance
		{
			get
			{
				if( _Instance == null)
				{
					_Instance = new UIManager();
				}
				return _Instance;
			}
		}

		private Transform _uiRoot;

		private Dictionary<string, GameObject> _uiBuffer = new Dictionary<string, GameObject>(); //UI缓存

		private MySwitchScene _switchScene;

		/// <summary>
		/// UI根 (made again after a scene load destroyed it)
		/// </summary>
		public Transform uiRoot
		{
			get
			{
				if( _uiRoot == null)
				{
					GameObject go = new GameObject( "UIRoot");
					go.layer = LayerMask.NameToLayer( "NGUI");
					_uiRoot = go.transform;
				}
				return _uiRoot;
			}
		}

		/// <summary>
		/// 打开UI: the kept one is shown again; a missing or destroyed one is made from its prefab
		/// </summary>
		public GameObject OpenUI( string name)
		{
			GameObject go;
			if( !_uiBuffer.TryGetValue( name, out go) || go == null)
			{
				go = Object.Instantiate( Resources.Load<GameObject>( "UI/" + name), uiRoot);
				_uiBuffer[name] = go;
			}
			go.SetActive( true);
			return go;
		}

		public T OpenUI<T>( string name) where T : Component
		{
			return OpenUI( name).GetComponent<T>();
		}

		/// <summary>
		/// 关闭UI (hidden, stays in the buffer)
		/// </summary>
		public void CloseUI( GameObject go)
		{
			go.SetActive( false);
		}

		/// <summary>
		/// 关闭UI并清除缓存 (destroyed and dropped from the buffer)
		/// </summary>
		public void CloseUIAndClearUIBuffer( GameObject go)
		{
			foreach( string key in new List<string>( _uiBuffer.Keys))
			{
				if( _uiBuffer[key] == go)
				{
					_uiBuffer.Remove( key);
				}
			}
			Object.Destroy( go);
		}

		/// <summary>
		/// 提示框
		/// </summary>
		public MyAlert Alert()
		{
			return OpenUI<MyAlert>( "MyAlert");
		}

		/// <summary>
		/// 切换场景UI: its own root object, kept through scene loads, hidden until played
		/// </summary>
		public MySwitchScene SwitchScene()
		{
			if( _switchScene == null)
			{
				GameObject go = Object.Instantiate( Resources.Load<GameObject>( "UI/MySwitchScene"));
				Object.DontDestroyOnLoad( go);
				go.SetActive( false);
				_switchScene = go.GetComponent<MySwitchScene>();
			}
			return _switchScene;
		}

		/// <summary>
		/// 世界坐标转UI坐标: the camera's viewport (0..1) mapped onto the 1280x720 screen centered at 0
		/// </summary>
		public static Vector3 WorldPositionToUIPosition( Vector3 worldPos, Camera camera)
		{
			Vector3 viewport = camera.WorldToViewportPoint( worldPos);
			return new Vector3( (viewport.x - 0.5f) * UI_WIDTH, (viewport.y - 0.5f) * UI_HEIGHT, 0f);
		}

		/// <summary>
		/// 设置层 (the whole hierarchy)
		/// </summary>
		public static void SetGameObjectLayer( Transform t, int layer)
		{
			t.gameObject.layer = layer;
			for( int i = 0; i < t.childCount; i++)
			{
				SetGameObjectLayer( t.GetChild( i), layer);
			}
		}
	}
}
