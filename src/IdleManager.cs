/*
 * Tracks the time of the last reported activity in unscaled seconds. Once started, a coroutine
 * polls every checkInterval and calls ResetByIdle when idleResetTime has passed since that
 * activity. The handlers and the public ReportAction all record activity the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.MessageKit;

public class IdleManager : MonoBehaviour {
	[SerializeField]
	private float idleResetTime;
	[SerializeField]
	private float checkInterval;
	
	private float lastActionTime;

	/// <summary>
	/// Stays false until the first ReportAction, so no idle reset can happen before any activity.
	/// </summary>
	private bool checkActive;

	void Start () {
	}
	
	void OnDestroy() {
	}

	private void InputActionHandler(InputActionType inputActionType) {
		ReportAction();
	}

	private void PlayerActionHandler(PlayerActionType playerActionType) {
		ReportAction();
	}
	
	private void MenuActionHandler() {
		ReportAction();
	}
	
	private void PrepareGameHandler() {
		ReportAction();
	}
	
	private void StartCheck() {
		StartCoroutine(CheckIdle(checkInterval));
	}
	
	private IEnumerator CheckIdle(float interval) {
		WaitForEndOfFrame frameWait = new WaitForEndOfFrame();
		// Unscaled time keeps the clock running while Time.timeScale is zero.
		float checkTime = Time.unscaledTime + interval;
		while (true) {
			if (Time.unscaledTime > checkTime) {
				checkTime = Time.unscaledTime + interval;
			
				// Example: interval 2, idleResetTime 30, last action at 10; the first check after
				// 40 calls ResetByIdle. checkActive is not cleared, so later checks call it again
				// until the next action.
				if (checkActive && lastActionTime + idleResetTime < Time.unscaledTime) {
					ResetByIdle();
				}
			}
			// Waits for the end of every frame; the loop ends only when the coroutine is stopped
			// or this object is disabled or destroyed.
			yield return frameWait;
		}
	}
	
	private void ResetByIdle() {
	}

	public void ReportAction() {
		lastActionTime = Time.unscaledTime;
		checkActive = true;
	}
}
