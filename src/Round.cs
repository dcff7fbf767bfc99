/*
 * Holds the counters of the current round, each kept in a salted wrapper whose salt is drawn at
 * random when the component awakes. OnPrepareGame resets them at the start of each game and posts
 * RoundChanged. That message is also posted whenever stars, flowers or the rounded height change,
 * so listeners can refresh. Score is not stored; the economy derives it from rounded height and
 * stars.
 */
using System;
using UnityEngine;
using GP;
using Prime31.MessageKit;

public class Round : MonoBehaviour {

	private SaltedInt starsCollected;
	private SaltedInt flowersCollected;
	private SaltedInt flowersShowed;
	private SaltedFloat height;
	private SaltedInt heightRounded;
	private SaltedBool playerRevived;
	private SaltedBool powerJumpUsed;
	private SaltedBool magnetUsed;
	private SaltedInt numJumps;
	private SaltedInt batsEncountered;

	private void Awake() {
		InitializeValues();
	}

	private void InitializeValues() {
		// Unity's integer Random.Range excludes the upper bound, so integer salts lie in
		// -500..499, while the float overload includes both ends.
		starsCollected = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		flowersCollected = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		flowersShowed = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		height = new SaltedFloat(0.0f, UnityEngine.Random.Range(-500f, 500f));
		heightRounded = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		playerRevived = new SaltedBool(false, UnityEngine.Random.Range(-500, 500));
		powerJumpUsed = new SaltedBool(false, UnityEngine.Random.Range(-500, 500));
		magnetUsed = new SaltedBool(false, UnityEngine.Random.Range(-500, 500));
		numJumps = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
		batsEncountered = new SaltedInt(0, UnityEngine.Random.Range(-500, 500));
	}

	private void Start() {
		MessageKit.addObserver(MessageType.PrepareGame, OnPrepareGame);
	}

	private void OnDestroy() {
		MessageKit.removeObserver(MessageType.PrepareGame, OnPrepareGame);
	}

	private void OnPrepareGame() {
		starsCollected.Value = 0;
		flowersCollected.Value = 0;
		flowersShowed.Value = 0;
		// Set through the property so the rounded height is reset and posted too.
		Height = 0.0f;
		playerRevived.Value = false;
		powerJumpUsed.Value = false;
		magnetUsed.Value = false;
		numJumps.Value = 0;
		batsEncountered.Value = 0;
		// Tutorial is a plain property and resets with the rest.
		Tutorial = false;
		MessageKit.post(MessageType.RoundChanged);
	}

	public int GetTotalPoints() {
		return Game.Economy.CalculateScore(HeightRounded, StarsCollected);
	}

	public void CollectStars(int amount) {

		// Negative amounts are ignored; zero still posts RoundChanged.
		if(amount < 0) {
			return;
		}

		starsCollected.Value += amount;
		MessageKit.post(MessageType.RoundChanged);
	}

	public void CollectFlower() {
		flowersCollected.Value ++;
		MessageKit.post(MessageType.RoundChanged);
	}

	public void UsePowerJump() {
		// Power-up, jump, flower-shown, revive and bat counters post no RoundChanged.
		powerJumpUsed.Value = true;
	}

	public void UseMagnet() {
		magnetUsed.Value = true;
	}

	public void Jump() {
		numJumps ++;
	}

	public void ShowFlower() {
		flowersShowed.Value ++;
	}

	public void RevivePlayer() {
		playerRevived.Value = true;
	}

	public void EncounterBats() {
		batsEncountered ++;
	}

	public int StarsCollected {
		get { return starsCollected; }
	}

	public int FlowersCollected {
		get { return flowersCollected; }
	}

	public SaltedInt FlowersShowed {
		get { return flowersShowed; }
	}

	public float Height {
		get { return height; }
		set {
			height.Value = value;
			// Floors rather than rounds. Example: 12.7 gives 12, and -0.5 gives -1.
			HeightRounded = Mathf.FloorToInt(height);
		}
	}

	public int HeightRounded {
		get { return heightRounded; }
		private set {
			// Posts only when the whole number changes, so going from 12.2 to 12.9 sends nothing.
			if(heightRounded == value) {
				return;
			}

			heightRounded.Value = value;
			MessageKit.post(MessageType.RoundChanged);
		}
	}

	public bool PlayerRevived {
		get { return playerRevived; }
	}

	public bool PowerJumpUsed {
		get { return powerJumpUsed; }
	}

	public bool MagnetUsed {
		get { return magnetUsed; }
	}

	public int NumJumps {
		get { return numJumps; }
	}

	public SaltedInt BatsEncountered {
		get { return batsEncountered; }
	}

	public bool Tutorial {
		get; set;
	}
}
