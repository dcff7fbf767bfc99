/*
 * Stops game time for a set span of real time, then restores it. A two-state machine is ticked
 * every LateUpdate with unscaled time, because scaled time stands still while Time.timeScale is 0.
 */
using UnityEngine;
using Prime31.StateKit;

public class EffectsManager : MonoBehaviour {
    public BackgroundLinesManager BackgroundLines { get; private set; }
	public HeightLinesManager HeightLines { get; private set; }

	private SKStateMachine<EffectsManager> freezeStateMachine;
	private float freezeStartTime;
	private float freezeDelay;
    
	void Awake() {
        BackgroundLines = GetComponentInChildren<BackgroundLinesManager>();
		HeightLines = GetComponentInChildren<HeightLinesManager>();

		freezeStateMachine = new SKStateMachine<EffectsManager>(this, new EmptyState());
		freezeStateMachine.addState(new FreezeState());
	}
	
	void LateUpdate() {
		freezeStateMachine.update(Time.unscaledDeltaTime);
	}

	public void Freeze(float delay) {
		// A non-positive delay leaves time running.
		if (delay <= 0)
			return;

        Game.Level.AllowLevelActivation();
        
		freezeDelay = delay;
		// Calling Freeze again during a freeze restarts the span from now.
		freezeStartTime = Time.unscaledTime;

		SetFreeze(true);
		freezeStateMachine.changeState<FreezeState>();
	}

	private void SetFreeze(bool freeze) {
		Time.timeScale = freeze ? 0f : 1f;
	}

	private class EmptyState : SKState<EffectsManager> {
		public override void update(float deltaTime) {}
	}

	private class FreezeState : SKState<EffectsManager> {
		public override void update(float deltaTime) {
			if (Time.unscaledTime > _context.freezeStartTime + _context.freezeDelay) {
				// If the game was paused in the meantime, time stays stopped so the pause is kept.
				if (Game.State != GameState.Paused)
					_context.SetFreeze(false);

				_context.freezeStateMachine.changeState<EmptyState>();
			}
		}
	}
}
