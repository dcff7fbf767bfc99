/*
 * Edits per-character tuning values kept in PlayerPrefs, where each key is a base name joined to
 * the selected character index. On Start, if the marker key is absent, the character's prefab is
 * instantiated, passed with the index to LoadParams and destroyed at once; then every Param row is
 * filled from any stored keys. OnApply writes all rows back, flushes and navigates to the game,
 * while RemoveSavedValues deletes the same keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ParamsManipulator : MonoBehaviour
{
	public const string PLAYER_MASS = "PlayerMass";
	public const string PLAYER_DRAG = "PlayerDrag";
	public const string PLAYER_GRAVITY = "PlayerGravity";
	public const string PLAYER_DELAY = "PlayerDelay";
	public const string PLAYER_JUMP_X = "PlayerJumpX";
	public const string PLAYER_JUMP_Y = "PlayerJumpY";
    public const string FALL_GRAVITY = "FallGravity";
    public const string SHORT_JUMP_GRAVITY = "ShortJumpGravity";
    public const string LONG_JUMP_GRAVITY = "LongJumpGravity";
	public const string LONG_JUMP_DELAY = "PlayerLongJumpDelay";
	public const string MAGNET_ENABLED = "MagnetEnabled";
	public const string JUMP_ENABLED = "JumpEnabled";

	public PivotImage playerImage;
	[Header("Params")]
	public Param playerMass;
	public Param playerDrag;
	public Param playerGravity;
	public Param playerDelay;
	public Param playerJumpX;
	public Param playerJumpY;
	public Param fallGravity;
	public Param shortJumpGravity;
	public Param longJumpGravity;
	public Param longJumpDelay;
	public Param magnetEnabled;
	public Param jumpEnabled;

	/// <summary>
	/// Cached in Start and used for its big image and prefab.
	/// </summary>
	PlayerCharacterInfo selectedCharacter;

	void Start()
	{
		selectedCharacter = Game.Profile.GetSelectedCharacter();
		playerImage.Sprite = selectedCharacter.bigImage;

		// Jump X acts as the marker key: if it is missing for this character index, the one-time
		// prefab load below runs.
		string playerJumpXName = GetPrefsName(PLAYER_JUMP_X);
		if (!PlayerPrefs.HasKey(playerJumpXName))
		{
			GameObject player = Instantiate(selectedCharacter.prefab);
			selectedCharacter.LoadParams(Game.Settings.SelectedCharacter, player);
			// DestroyImmediate removes the temporary instance right away rather than at the end of
			// the frame.
			DestroyImmediate(player);
		}

		UpdateUI();
	}

	/// <summary>
	/// Shows this panel only while the game is Ended or Paused and hides it in every other state.
	/// </summary>
	void OnGameStateChanged(GameState gameState)
	{
		gameObject.SetActive(gameState == GameState.Ended || gameState == GameState.Paused);
	}

	/// <summary>
	/// Rows without a stored key keep their current Value, so missing prefs never reset a row.
	/// </summary>
	void UpdateUI()
	{
		//Player
		LoadFloatParam(playerMass, PLAYER_MASS);
		LoadFloatParam(playerDrag, PLAYER_DRAG);
		LoadFloatParam(playerGravity, PLAYER_GRAVITY);
		LoadFloatParam(playerDelay, PLAYER_DELAY);
		LoadFloatParam(playerJumpX, PLAYER_JUMP_X);
		LoadFloatParam(playerJumpY, PLAYER_JUMP_Y);

        //Jump
        LoadFloatParam(fallGravity, FALL_GRAVITY);
        LoadFloatParam(shortJumpGravity, SHORT_JUMP_GRAVITY);
        LoadFloatParam(longJumpGravity, LONG_JUMP_GRAVITY);
        LoadFloatParam(longJumpDelay, LONG_JUMP_DELAY);

        //Power
        LoadIntParam(magnetEnabled, MAGNET_ENABLED);
		LoadIntParam(jumpEnabled, JUMP_ENABLED);
	}

	/// <summary>
	/// GetFloat runs only when the key exists, so an absent key leaves the row unchanged.
	/// </summary>
	void LoadFloatParam(Param param, string prefsName)
	{
		string paramName = GetPrefsName(prefsName);
		if (PlayerPrefs.HasKey(paramName))
			param.Value = PlayerPrefs.GetFloat(paramName);
	}

	/// <summary>
	/// Flags stored as ints are widened into the float Value.
	/// </summary>
	void LoadIntParam(Param param, string prefsName)
	{
		string paramName = GetPrefsName(prefsName);
		if (PlayerPrefs.HasKey(paramName))
			param.Value = PlayerPrefs.GetInt(paramName);
	}

	void SaveFloatParam(Param param, string prefsName)
	{
		string paramName = GetPrefsName(prefsName);
		PlayerPrefs.SetFloat(paramName, param.Value);
	}

	/// <summary>
	/// The cast truncates toward zero, so 1.9 is saved as 1 and -0.5 as 0.
	/// </summary>
	void SaveIntParam(Param param, string prefsName)
	{
		string paramName = GetPrefsName(prefsName);
		PlayerPrefs.SetInt(paramName, (int) param.Value);
	}

	/// <summary>
	/// Keys always take the index from Game.Settings, so changing the selected character switches
	/// to a separate set of keys.
	/// </summary>
	string GetPrefsName(string baseName)
	{
		return GetPrefsName(Game.Settings.SelectedCharacter, baseName);
	}

	/// <summary>
	/// Every row is written, changed or not; PlayerPrefs.Save flushes the writes before navigation
	/// leaves this screen.
	/// </summary>
	public void OnApply()
	{
		//Player
		SaveFloatParam(playerMass, PLAYER_MASS);
		SaveFloatParam(playerDrag, PLAYER_DRAG);
		SaveFloatParam(playerGravity, PLAYER_GRAVITY);
		SaveFloatParam(playerDelay, PLAYER_DELAY);
		SaveFloatParam(playerJumpX, PLAYER_JUMP_X);
		SaveFloatParam(playerJumpY, PLAYER_JUMP_Y);

        //Jump
        SaveFloatParam(fallGravity, FALL_GRAVITY);
        SaveFloatParam(shortJumpGravity, SHORT_JUMP_GRAVITY);
        SaveFloatParam(longJumpGravity, LONG_JUMP_GRAVITY);
        SaveFloatParam(longJumpDelay, LONG_JUMP_DELAY);

        //Power
        SaveIntParam(magnetEnabled, MAGNET_ENABLED);
		SaveIntParam(jumpEnabled, JUMP_ENABLED);

		PlayerPrefs.Save();

		Game.Navigation.NavigateToGame();
	}

	public void OnMainMenu()
	{
		Game.Navigation.NavigateToPlayerSelection();
	}

	/// <summary>
	/// ContextMenu adds this to the component's menu in the Unity Inspector; it clears keys only
	/// for the currently selected character index.
	/// </summary>
	[ContextMenu("Remove Saved Values")]
	public void RemoveSavedValues()
	{
		//Player
		DeleteParam(PLAYER_MASS);
		DeleteParam(PLAYER_DRAG);
		DeleteParam(PLAYER_GRAVITY);
		DeleteParam(PLAYER_DELAY);
		DeleteParam(PLAYER_JUMP_X);
		DeleteParam(PLAYER_JUMP_Y);

        //Jump
        DeleteParam(FALL_GRAVITY);
        DeleteParam(SHORT_JUMP_GRAVITY);
        DeleteParam(LONG_JUMP_GRAVITY);
        DeleteParam(LONG_JUMP_DELAY);

        //Power
        DeleteParam(MAGNET_ENABLED);
		DeleteParam(JUMP_ENABLED);

        PlayerPrefs.Save();
	}

	void DeleteParam(string prefsName)
	{
		string paramName = GetPrefsName(prefsName);
		PlayerPrefs.DeleteKey(paramName);
	}

	/// <summary>
	/// Joins the base name, an underscore and the index, so index 0 with "PlayerDelay" gives
	/// "PlayerDelay_0".
	/// </summary>
	public static string GetPrefsName(int index, string baseName)
	{
		return baseName + "_" + index;
	}
}
