/*
 * Drives the round lifecycle by setting Game.State, Time.timeScale and the audio mode at each
 * step. The order is PrepareGame, then GamePrepared and StartGame; from Running the round moves to
 * PauseGame and ResumeGame, KillPlayer or EndGame. KillPlayer moves to Killed only when
 * CanRevivePlayer allows it, and Revive then returns to Running behind the GUI curtain. EndGame
 * accepts both Running and Killed. Restart and revive run as coroutines that wait for the curtain
 * when a GUI exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31.MessageKit;

/// <summary>
/// Контроллер игрового процесса
/// </summary>
public class GameController : MonoBehaviour {
	[SerializeField]
	private bool usePlayerBot;
	[SerializeField]
	private GameObject bestHeightLinePrefab;

    /// <summary>
    /// Подготовка к игре
    /// </summary>
    public void PrepareGame() {
		// The player is created only once, and later preparations reuse it.
		if (Game.Player == null) {
			CreatePlayer();
		}

		Game.Audio.SetNormalSound();
		Game.Audio.PlayGameMusic();
		
		// Resets time in case a pause or freeze left it at 0.
		Time.timeScale = 1f;
		
		MessageKit.post(MessageType.PrepareGame);
    }

	private void CreatePlayer() {
		int selectedCharacter = Game.Settings.SelectedCharacter;
		PlayerCharacterInfo characterInfo = Game.Profile.GetCharacter(selectedCharacter);
		GameObject newPlayer = Instantiate<GameObject>(characterInfo.prefab);
		characterInfo.UpdateParams(selectedCharacter, newPlayer);
		
		if (usePlayerBot) {
			// The bot is added at runtime and wired to the player's PlayerMovement.
			PlayerBot bot = newPlayer.AddComponent<PlayerBot>();
			bot.playerMovement = newPlayer.GetComponent<PlayerMovement>();
			bot.Active = true;
		}
	}

    public void GamePrepared() {
		// Without a GUI the state stays unchanged and the curtain is not hidden.
		if (Game.GUI == null) {
			return;
		}

		Game.State = GameState.Prepared;
		
		Game.GUI.HideCurtain();
        Game.Colors.UpdateBackground();
    }

	public void RestartGame() {
		StartCoroutine(HideAndRestartGame());
	}
	
	private IEnumerator HideAndRestartGame() {
		if (Game.GUI != null) {
			yield return Game.GUI.ShowCurtain();
		}
		
		PrepareGame();
	}

    /// <summary>
    /// Запуск игры
    /// </summary>
    public void StartGame() {
		Time.timeScale = 1f;
		
		Game.State = GameState.Running;
        
		FindObjectOfType<FPSDisplay>().Restart();
    }

	/// <summary>
	/// Paузa игры
	/// </summary>
	public void PauseGame() {
        Game.Audio.SetPausedSound();
        Game.Level.AllowLevelActivation();
        
		Time.timeScale = 0f;

		Game.State = GameState.Paused;
	}
	
	/// <summary>
	/// Возобновление игры
	/// </summary>
	public void ResumeGame() {
        Game.Audio.SetNormalSound();
        Time.timeScale = 1f;

		Game.State = GameState.Running;
	}
    
	/// <summary>
	/// Окончание игры
	/// </summary>
	public IEnumerator StopGame() {
        Game.Audio.SetPausedSound();
        
        Game.State = GameState.Ended;
        
		Game.Effects.BackgroundLines.HideLines();
		Game.Effects.HeightLines.HideLines();
        
        yield return Game.Level.ClearGame();
        
		// Time scale is restored only after the level has been cleared.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Убийство игрока
	/// </summary>
	public void KillPlayer() {
        // This runs before the state check, so it happens even when the kill is ignored.
        Game.Level.AllowLevelActivation();

		if (Game.State != GameState.Running)
			return;
		
        // Either the round waits in Killed for a revive, or it ends at once.
        if (CanRevivePlayer()) {
			Game.State = GameState.Killed;
			
			Game.Reporting.ReportPlayerKilled();
			
			Game.Audio.SetPausedSound();
			
			Game.Player.ShowRevivePosition();
        }
        else {
            EndGame();
        }
    }

    private bool CanRevivePlayer() {
		// Only one revive is allowed per round, and none before the first jump, below height 50 or
		// in the tutorial. Example: dying at height 49.9 ends the game.
		if (Game.Round.PlayerRevived)
			return false;

        if (Game.Round.NumJumps <= 0)
            return false;
		
        if (Game.Round.Height < 50f)
            return false;

        if (Game.Round.Tutorial)
            return false;

        return true;
    }
    
    public void Revive() {
        Game.Level.AllowLevelActivation();

        // Only a player waiting in Killed can be revived, though AllowLevelActivation still runs
        // first.
        if (Game.State != GameState.Killed)
            return;
        
        StartCoroutine(HideAndRevivePlayer());
    }
    
    private IEnumerator HideAndRevivePlayer() {
		if (Game.GUI != null) {
            yield return Game.GUI.ShowCurtain();
		}
	
		MessageKit.post(MessageType.PlayerRevived);
		
		Game.Audio.SetNormalSound();
		
		Game.Round.RevivePlayer();
		
		// Round and player are revived before the state returns to Running, so gameplay resumes
		// with both restored.
		Game.Player.Revive();
		
		Game.State = GameState.Running;
		
		Game.Reporting.ReportPlayerRevived();

		if (Game.GUI != null) {
			Game.GUI.HideCurtain();
		}
	}

	/// <summary>
	/// Завершение игры
	/// </summary>
	public void EndGame() {
        Game.Level.AllowLevelActivation();
        
		// Accepting Killed lets a round that is waiting for a revive end.
		if (Game.State != GameState.Running && Game.State != GameState.Killed)
			return;

        Game.Audio.SetPausedSound();
        
        Game.State = GameState.Ended;
			
		Game.Reporting.ReportGameEnded();
        
		Game.Player.Hide();
    }
	
	/// <summary>
	/// Сбор звёзд
	/// </summary>
	/// <param name="numStars">Количество звёзд</param>
	public void CollectStars(int numStars) {
		Game.Round.CollectStars(numStars);
        Game.Audio.PlayStarCollected();
    }
	
	/// <summary>
	/// Сбор цветка
	/// </summary>
	public void CollectFlower() {
		Game.Round.CollectFlower();
        Game.Audio.PlayFlowerCollected();
    }
}
