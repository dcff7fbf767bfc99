/// <summary>
/// Состояние игры
/// </summary>
public enum GameState {
	Stopped,
	Prepared,
	Running,
	Paused,
	Killed,
	Ended
}
