/// <summary>
/// Типы сообщений MessageKit
/// </summary>
public static class MessageType {
	public const int ApplicationReady = 1;
	/// <summary>
	/// Carries the new GameState.
	/// </summary>
	public const int GameStateChanged = 2;
	/// <summary>
	/// Has no payload; Player and GameCamera reset to their start positions on it.
	/// </summary>
	public const int PrepareGame = 3;
	public const int RoundChanged = 4;
	public const int LevelChanged = 5;
	/// <summary>
	/// Carries an InputActionType.
	/// </summary>
	public const int InputAction = 6;
	/// <summary>
	/// Carries a PlayerActionType, which PlayerMovement handles.
	/// </summary>
	public const int PlayerAction = 7;
	/// <summary>
	/// Posted by Player once per landing.
	/// </summary>
	public const int PlayerOnTheFloor = 8;
	public const int PlayerLeftTheFloor = 9;
	public const int PlayerRevived = 10;
	public const int SoundEnabledChanged = 11;
	public const int MusicEnabledChanged = 12;
	public const int CharacterSelected = 13;
	public const int LoggedInChanged = 14;
	public const int TutorialPlayedChanged = 15;
}
