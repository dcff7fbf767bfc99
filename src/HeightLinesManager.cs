/*
 * Places two marker objects at the player's best and last heights from Game.Profile when a
 * PrepareGame message arrives. The markers are created on first use and reused for later games.
 * HideLines destroys them, and the next PrepareGame recreates them.
 */
using UnityEngine;
using Prime31.MessageKit;

public class HeightLinesManager : MonoBehaviour {
	[SerializeField]
	private GameObject bestHeightPrefab;
	[SerializeField]
	private GameObject lastHeightPrefab;
	/// <summary>
	/// A line is shown only when its height is above this value.
	/// </summary>
	[SerializeField]
	private float minHeight;
	/// <summary>
	/// Example: with best 120, last 115 and minDistance 10, the gap of 5 is not greater than 10, so
	/// only the best line shows.
	/// </summary>
	[SerializeField]
	private float minDistance;
	
	private GameObject bestHeightLine;
	private GameObject lastHeightLine;
	
	void Awake() {
		MessageKit.addObserver(MessageType.PrepareGame, PrepareGameHandler);
	}
	
	void OnDestroy() {
		MessageKit.removeObserver(MessageType.PrepareGame, PrepareGameHandler);
	}
	
	private void PrepareGameHandler() {
		if (bestHeightLine == null) {
			bestHeightLine = Instantiate<GameObject>(bestHeightPrefab);
		}
		if (lastHeightLine == null) {
			lastHeightLine = Instantiate<GameObject>(lastHeightPrefab);
		}
		
		int bestHeight = Game.Profile.BestHeight; 
		int lastHeight = Game.Profile.LastHeight;
		
		if (bestHeight > minHeight) {
			bestHeightLine.gameObject.SetActive(true);
			// Only Y changes; the prefab's X and Z are kept.
			bestHeightLine.transform.position = VectorUtils.SetY(bestHeightLine.transform.position, bestHeight);	
		} else {
			bestHeightLine.gameObject.SetActive(false);
		}
		
		if (lastHeight > minHeight && Mathf.Abs(bestHeight - lastHeight) > minDistance) {
			lastHeightLine.gameObject.SetActive(true);
			lastHeightLine.transform.position = VectorUtils.SetY(lastHeightLine.transform.position, lastHeight);
		} else {
			lastHeightLine.gameObject.SetActive(false);
		}
	}
	
	public void HideLines() {
		if (bestHeightLine != null) {
			// Destroyed immediately and nulled, so the null checks in PrepareGameHandler create
			// fresh instances next time.
			DestroyImmediate(bestHeightLine);
			bestHeightLine = null;
		}

		if (lastHeightLine != null) {
			DestroyImmediate(lastHeightLine);
			lastHeightLine = null;
		}
	}
}
