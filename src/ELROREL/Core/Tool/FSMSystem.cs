using System.Collections.Generic;

namespace ELROREL.Core.Tool
{
	/// <summary>
	/// 有限状态机
	/// </summary>
	public class FSMSystem<TState, TTransition, TStateID> where TState : FSMState<TTransition, TStateID>
	{
		private Dictionary<TStateID, TState> _states = new Dictionary<TStateID, TState>();

		private TState _currentState;

		/// <summary>
		/// 当前状态: setting it exits the old state and enters the new one
		/// </summary>
		public TState currentState
		{
			get { return _currentState; }
			set
			{
				if( _currentState != null)
				{
					_currentState.Exit();
				}
				_currentState = value;
				if( _currentState != null)
				{
					_currentState.Enter();
				}
			}
		}

		public void AddState( TState state)
		{
			_states[state.id] = state;
		}

		public void Update( float deltaTime)
		{
			if( _currentState != null)
			{
				_currentState.Execute( deltaTime);
			}
		}

		/// <summary>
		/// 执行转换: the current state's transition names the next state
		/// </summary>
		public void PerformTransition( TTransition transition)
		{
			TStateID stateID;
			if( _currentState == null || !_currentState.GetOutputState( transition, out stateID))
			{
				Debuger.LogWarning( "[FSMSystem]: no transition " + transition);
				return;
			}
			Debuger.Log( "[FSMSystem]: " + _currentState.id + " --" + transition + "--> " + stateID);
			currentState = _states[stateID];
		}

		/// <summary>
		/// 消息交给当前状态
		/// </summary>
		public bool MessageHandler( FSMMessage message)
		{
			return _currentState != null && _currentState.MessageHandler( message);
		}
	}
}
