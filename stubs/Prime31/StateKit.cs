// Stand-in for Prime31's StateKit: a state machine over a context, with states added by instance and changed to by type.
using System;
using System.Collections.Generic;

namespace Prime31.StateKit
{
	public abstract class SKState<T>
	{
		protected SKStateMachine<T> _machine;
		protected T _context;

		internal void setMachineAndContext(SKStateMachine<T> machine, T context)
		{
			_machine = machine;
			_context = context;
		}

		public virtual void begin() { }
		public virtual void reason() { }
		public abstract void update(float deltaTime);
		public virtual void end() { }
	}

	public sealed class SKStateMachine<T>
	{
		private readonly T context;
		private readonly Dictionary<Type, SKState<T>> states = new Dictionary<Type, SKState<T>>();

		public SKState<T> currentState { get; private set; }
		public SKState<T> previousState { get; private set; }

		public SKStateMachine(T context, SKState<T> initialState)
		{
			this.context = context;
			addState(initialState);
			currentState = initialState;
			currentState.begin();
		}

		public void addState(SKState<T> state)
		{
			state.setMachineAndContext(this, context);
			states[state.GetType()] = state;
		}

		public void update(float deltaTime)
		{
			currentState.reason();
			currentState.update(deltaTime);
		}

		public R changeState<R>() where R : SKState<T>
		{
			if (currentState is R same) return same;
			currentState.end();
			previousState = currentState;
			currentState = states[typeof(R)];
			currentState.begin();
			return (R)currentState;
		}
	}
}
