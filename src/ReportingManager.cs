/*
 * Sends Unity Analytics custom events about play. Level entries arrive through the LevelChanged
 * message, while deaths, revives, power-ups and purchases are reported by direct calls. Level and
 * death reports are skipped when the game runs from a level scene, and both carry the application
 * version.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Prime31.MessageKit;


public class ReportingManager : MonoBehaviour {
	
	private const string PLAYER_KILLED = "PlayerKilled";
	private const string LEVEL_ENTERED = "LevelEntered";
	private const string CHARACTER_BOUGHT = "CharacterBought";
	private const string MAGNET_POWER_UP = "MagnetPowerUp";
	private const string JUMP_POWER_UP = "JumpPowerUp";
	private const string REVIVED = "Revived";

	private const string CHARACTER_ID = "characterId";

	private const string LEVEL = "level";
	private const string LEVEL_NUMBER = "levelNumber";
	private const string STARS = "stars";
	private const string HEIGHT = "height";
	private const string JUMP_POSITION = "jumpPosition";
	private const string TIME = "time";
	private const string VERSION = "version";

	[SerializeField]
	private bool reportInEditor = true;

	/// <summary>
	/// Removed again in OnDestroy, so a destroyed instance stops receiving level changes.
	/// </summary>
	private void Start() {
		MessageKit.addObserver(MessageType.LevelChanged, OnLevelChanged);
	}

	private void OnDestroy() {
		MessageKit.removeObserver(MessageType.LevelChanged, OnLevelChanged);
	}

	private void OnLevelChanged() {
		ReportLevelEntered(Game.Level.CurrentLevel);
	}

	private void ReportLevelEntered(Level level) {
		if(Game.Level.IsRunningFromLevelScene) {
			return;
		}

		Dictionary<string, object> options = new Dictionary<string, object>();

		options.Add(LEVEL, level != null ? level.Info.name : "null");
		options.Add(VERSION, Application.version);
		
		Analytics.CustomEvent(LEVEL_ENTERED, options);
	}

	public void ReportPlayerKilled() {
		if(Game.Level.IsRunningFromLevelScene) {
			return;
		}

		Player player = Game.Player;
		Vector3 jumpPosition = player.Movement.LastJumpPosition;

		// The level is chosen by the height of the last jump, and the jump position is sent
		// relative to that level's base. Example: a jump at y 130 in a level placed at y 100
		// reports y 30.
		int levelIndex = Game.Level.GetLevelIndex(jumpPosition.y);
		Level level = Game.Level.Levels[levelIndex];

		float levelHeight = level.transform.position.y;
		jumpPosition.y -= levelHeight;

		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add(LEVEL, level != null ? level.Info.name : "null");
		options.Add(LEVEL_NUMBER, levelIndex);
		options.Add(STARS, Game.Round.StarsCollected);
		options.Add(HEIGHT, Game.Round.HeightRounded);
		options.Add(JUMP_POSITION, jumpPosition);
		// Seconds since the scene was loaded, not since the round began.
		options.Add(TIME, Time.timeSinceLevelLoad);
		options.Add(VERSION, Application.version);

		Analytics.CustomEvent(PLAYER_KILLED, options);
	}

	private void LogData(string description, Dictionary<string, object> data) {
		// Builds "{key:value, key:value}" for the log. The trailing separator is trimmed only when
		// there is at least one entry, so an empty dictionary gives "{}".
		StringBuilder sb = new StringBuilder("{");
		foreach(var obj in data) {
			sb.Append(obj.Key);
			sb.Append(":");
			sb.Append(obj.Value);
			sb.Append(", ");
		}
		if(data.Count > 0) {
			sb.Remove(sb.Length - 2, 2);
		}
		sb.Append("}");
		Debug.Log(description + ", options: " + sb);
	}

	public void ReportGameEnded() {
	}

	/// <summary>
	/// These events carry no parameters.
	/// </summary>
	public void ReportPlayerRevived() {
		Analytics.CustomEvent(REVIVED);
	}

	public void ReportMagnetPowerUp() {
		Analytics.CustomEvent(MAGNET_POWER_UP);
	}

	public void ReportJumpPowerUp() {
		Analytics.CustomEvent(JUMP_POWER_UP);
	}

	public void ReportCharacterBought(int characterId) {
		Dictionary<string, object> options = new Dictionary<string, object>();
		options.Add(CHARACTER_ID, characterId); 

		Analytics.CustomEvent(CHARACTER_BOUGHT, options);
	}
}
