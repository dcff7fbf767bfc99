// Stand-in for Prime31's StateKit: a state machine over a context, with states added by instance and changed to by type.
using System;
using System.Collections.Generic;

namespace Prime31.StateKit
{
	public abstract class SKState<T>
	{
		protected T _context;

		internal void setMachineAndContext(SKStateMachine<T> machine, T context)
		{
			_context = context;
		}

		public abstract void update(float deltaTime);
	}

	public sealed class SKStateMachine<T>
	{
		private readonly T context;
		private readonly Dictionary<Type, SKState<T>> states = new Dictionary<Type, SKState<T>>();

		public SKState<T> currentState { get; private set; }

		public SKStateMachine(T context, SKState<T> initialState)
		{
			this.context = context;
			addState(initialState);
			currentState = initialState;
		}

		public void addState(SKState<T> state)
		{
			state.setMachineAndContext(this, context);
			states[state.GetType()] = state;
		}

		public void update(float deltaTime)
		{
			currentState.update(deltaTime);
		}

		/// <summary>
		/// Unlike StateKit, no begin or end hooks run on a change here, and states are never given
		/// the machine.
		/// </summary>
		public R changeState<R>() where R : SKState<T>
		{
			if (currentState is R same) return same;
			currentState = states[typeof(R)];
			return (R)currentState;
		}
	}
}
