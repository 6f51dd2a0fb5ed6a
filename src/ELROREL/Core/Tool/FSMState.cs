using System.Collections.Generic;

namespace ELROREL.Core.Tool
{
	/// <summary>
	/// 状态: its id and the transitions out of it
	/// </summary>
	public abstract class FSMState<TTransition, TStateID>
	{
		public TStateID id; //状态ID

		private Dictionary<TTransition, TStateID> _transitions = new Dictionary<TTransition, TStateID>();

		public void AddTransition( TTransition transition, TStateID stateID)
		{
			_transitions[transition] = stateID;
		}

		/// <summary>
		/// 获取转换后的状态 (false when this state has no such transition)
		/// </summary>
		public bool GetOutputState( TTransition transition, out TStateID stateID)
		{
			return _transitions.TryGetValue( transition, out stateID);
		}

		public virtual void Enter()
		{
		}

		public virtual void Execute( float deltaTime)
		{
		}

		public virtual void Exit()
		{
		}

		/// <summary>
		/// 处理消息, true when handled
		/// </summary>
		public virtual bool MessageHandler( FSMMessage message)
		{
			return false;
		}
	}
}
