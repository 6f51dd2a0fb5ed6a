using System;
using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 摇杆
	/// </summary>
	[AddComponentMenu("ELROREL/UI/MyJoystick")]
	public class MyJoystick : MyBaseObject
	{
		public UISprite sprite_JoystickButton; //摇杆按钮精灵

		public Transform transform_JoystickButton; //摇杆按钮Transform

		public GameObject gameObject_JoystickArrow; //摇杆方向箭头GameObject

		public Transform transform_JoystickArrow; //摇杆方向箭头Transform

		public float radius; //摇杆(dragPanel)半径

		public Action<bool> onControlState; //设置摇杆状态委托

		public Action<Vector3/*方向*/, float /*强度*/> onControlJoystick; //设置摇杆委托

		public float smooth = 60f; //平滑度

		private bool _isInControl;	//是否处于控制状态

		private Vector3 _localPoint; //局部坐标

		private Vector3 _distance; //距离

		private Vector3 _direction; //方向

		private float _intensity; //强度

		private float _magnitude; //幅度

		private float _angle; //角度

		/// <summary>
		/// 唤醒时执行
		/// </summary>
		void Awake()
		{
			// These handlers are added here and removed in OnDestroy with the same handler
			// references, so they must stay matched.
			UIEventListener.Get(myGameObject).onPress += onPressHandler; //设置按下委托
			UIEventListener.Get(myGameObject).onDragStart += onDragStartHandler; //设置开始拖拽委托
			UIEventListener.Get(myGameObject).onDrag += onDragHandler; //设置拖拽委托
			UIEventListener.Get(myGameObject).onDragEnd += onDragEndHandler; //设置结束拖拽委托
		}

		/// <summary>
		/// 更新时执行
		/// </summary>
		void Update()
		{
			// While held, the callback fires every frame with the last direction and intensity,
			// even if the finger does not move.
			if( _isInControl) //在控状态
			{
				if( onControlJoystick != null) //如果存在<设置摇杆委托>
				{
					onControlJoystick( _direction, _intensity); //执行<设置摇杆委托>
				}
			}
			else //不是在控状态
			{
				if( transform_JoystickButton.localPosition != Vector3.zero) //如果按钮局部坐标不为0
				{
					// Lerp clamps t to 1. With smooth 60 at 60 fps, t is 60 * 1/60 = 1, so the
					// button snaps to center in about one frame.
					transform_JoystickButton.localPosition = Vector3.Lerp( transform_JoystickButton.localPosition, Vector3.zero, Time.deltaTime * smooth); //执行<线性插值>，使按钮局部坐标自动回中
				}
			}
		}

		/// <summary>
		/// 销毁时执行
		/// </summary>
		void OnDestroy()
		{
			UIEventListener.Get(myGameObject).onPress -= onPressHandler; //清理按下委托
			UIEventListener.Get(myGameObject).onDragStart -= onDragStartHandler; //清理开始拖拽委托
			UIEventListener.Get(myGameObject).onDrag -= onDragHandler; //清理拖拽委托
			UIEventListener.Get(myGameObject).onDragEnd -= onDragEndHandler; //清理结束拖拽委托
		}

		/// <summary>
		/// 重置界面
		/// </summary>
		public void ResetUI()
		{
			_direction = Vector3.zero; //归零(方向)
			_intensity = 0f; //归零(强度)
			// Snaps the button to center immediately instead of letting Update ease it back.
			transform_JoystickButton.localPosition = Vector3.zero; //归零(按钮局部坐标)
			setJoystickState( false); //设置摇杆状态为false
		}

		/// <summary>
		/// 设置摇杆状态
		/// </summary>
		private void setJoystickState( bool state)
		{
			_isInControl = state;  //设置摇杆在控制状态
			// Released state shows the button at half alpha.
			sprite_JoystickButton.color = state ? Color.white : new Color( 1f, 1f, 1f, 0.5f); //根据摇杆状态设置<精灵透明度>
			gameObject_JoystickArrow.SetActive( state); //摇杆方向箭头游戏对象<设置状态>
			if( onControlState != null) //如果存在<设置摇杆状态委托>
			{
				onControlState( state); //执行<设置摇杆状态委托>
			}
		}

		/// <summary>
		/// 设置摇杆移动
		/// </summary>
		private void setJoystickMove()
		{
			// Takes the last NGUI hit point in this object's local space, so the joystick center
			// is the local origin.
			_localPoint = myTransform.worldToLocalMatrix.MultiplyPoint( UICamera.lastHit.point); //计算射线相交世界坐标系统的对象本地坐标
			_distance = _localPoint; //计算距离(距离 = 本地坐标 - (0, 0, 0))
			// A point exactly at the center gives a zero direction, and Atan2(0, 0) then yields an
			// angle of 0.
			_direction = _distance.normalized; //计算方向(就是距离的单位)
			_magnitude = _distance.magnitude; //计算幅度
			// Radius must be nonzero. Intensity is not clamped: with radius 100 and a point at
			// (150, 0), intensity is 1.5 while the button is placed at (100, 0).
			_intensity = _magnitude / radius; //计算强度
			if( _magnitude > radius) //如果幅度大于摇杆(dragPanel)半径
			{
				_localPoint = _direction * radius; //局部坐标 = 方向 * 摇杆(dragPanel)半径 
			}
			_angle = Mathf.Atan2( _direction.y, _direction.x) * Mathf.Rad2Deg; //计算角度(获取 Y轴,X轴 两坐标对应的反正切值，转化成角度)
			transform_JoystickButton.localPosition = _localPoint; //设置摇杆按钮局部坐标
			transform_JoystickArrow.localRotation = Quaternion.Euler( 0f, 0f, _angle); //设置摇杆方向箭头局部旋转(转化角度)
		}

		/// <summary>
		/// 处理按下
		/// </summary>
		private void onPressHandler( GameObject go, bool state)
		{
			// On release only the state is cleared; direction and intensity keep their last values
			// but are no longer reported.
			setJoystickState( state); //设置摇杆状态为指定状态
			if( state)
			{
				setJoystickMove(); //如果被按下，设置摇杆移动
			}
		}

		/// <summary>
		/// 处理开始拖拽
		/// </summary>
		private void onDragStartHandler( GameObject go)
		{
			setJoystickState( true); //设置摇杆状态为true
			setJoystickMove(); //执行<设置摇杆移动>
		}

		/// <summary>
		/// 处理拖拽
		/// </summary>
		private void onDragHandler( GameObject go, Vector2 delta)
		{
			setJoystickMove(); //执行<设置摇杆移动>
		}

		/// <summary>
		/// 处理结束拖拽
		/// </summary>
		private void onDragEndHandler( GameObject go)
		{
			setJoystickState( false); //设置摇杆状态为false
		}
	}
}
