/*
 * Asset describing one playable character: display name, images, prefab, color scheme, power-up
 * flags and cost. LoadParams copies the physics and movement tuning from a player object's
 * Rigidbody2D and PlayerMovement, plus two power-up flags, into PlayerPrefs. The keys come from
 * ParamsManipulator.GetPrefsName and the character index. UpdateParams reads whichever of those
 * keys exist back into the same components and flags, so both calls must use the same index for
 * values to round-trip.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerCharacter", menuName = "Custom/Player Character Info", order = 100)]
public class PlayerCharacterInfo : ScriptableObject 
{
	[Serializable]
	public class ColorsConfiguration
	{
		public Material backgroundMaterial;

		public Color rockColor;
		public Color lightRockColor;
		public Color rockLineColor;

		public Color iceColor;
		public Color iceOverlayColor;
		public Color iceSideColor;
		public Color darkIceColor;

		public Color waterfallColor;
		public Color waterfallOverlayColor;

		public Color indicatorRockColor;
		public Color indicatorIceColor;
	}

	/// <summary>
	/// An auto-property, so Unity does not serialize it into the asset; it holds runtime state
	/// only.
	/// </summary>
	public bool Available { get; set; }
	/// <summary>
	/// Hides UnityEngine.Object.name with a separate serialized field, so this value and the
	/// asset's object name can differ.
	/// </summary>
	public new string name;
	public Sprite bigImage;
	public GameObject menuAnimation;
	public GameObject prefab;
	public ColorsConfiguration colors;
	public bool cheaperJumpPowerUp;
	public bool cheaperMagnetPowerUp;
	public bool flowersForFirefliesPowerUp;
	public SaltedInt cost;

	/// <summary>
	/// Despite the name this writes the current component values to PlayerPrefs, then flushes them
	/// with PlayerPrefs.Save.
	/// </summary>
	public void LoadParams(int index, GameObject playerGameObject)
	{
		Rigidbody2D rigidbody = playerGameObject.GetComponent<Rigidbody2D>();
		PlayerMovement movement = playerGameObject.GetComponent<PlayerMovement>();

		SaveFloatParam(index, rigidbody.mass, "PlayerMass");
		SaveFloatParam(index, rigidbody.drag, "PlayerDrag");
		SaveFloatParam(index, rigidbody.gravityScale, "PlayerGravity");
		SaveFloatParam(index, movement.delay, "PlayerDelay");
		SaveFloatParam(index, movement.jumpVelocity.x, "PlayerJumpX");
		SaveFloatParam(index, movement.jumpVelocity.y, "PlayerJumpY");
		SaveFloatParam(index, movement.fallGravityMultiplier, "FallGravity");
		SaveFloatParam(index, movement.shortJumpGravityMultiplier, "ShortJumpGravity");
		SaveFloatParam(index, movement.longJumpGravityMultiplier, "LongJumpGravity");
		SaveFloatParam(index, movement.longJumpDelay, "PlayerLongJumpDelay");
		// The two flags are stored as 1 or 0, under the keys MagnetEnabled and JumpEnabled.
		SaveIntParam(index, cheaperMagnetPowerUp ? 1 : 0, "MagnetEnabled");
		SaveIntParam(index, cheaperJumpPowerUp ? 1 : 0, "JumpEnabled");

		PlayerPrefs.Save();
	}

	public void UpdateParams(int index, GameObject playerGameObject)
	{
		Rigidbody2D rigidbody = playerGameObject.GetComponent<Rigidbody2D>();
		PlayerMovement movement = playerGameObject.GetComponent<PlayerMovement>();

		// Each value is applied only when its key exists, so missing keys leave the object's
		// current settings in place.
		if(HasParam(index, "PlayerMass"))
		{
			rigidbody.mass = LoadFloatParam(index, "PlayerMass");
		}
		if(HasParam(index, "PlayerDrag"))
		{
			rigidbody.drag = LoadFloatParam(index, "PlayerDrag");
		}
		if(HasParam(index, "PlayerGravity"))
		{
			rigidbody.gravityScale = LoadFloatParam(index, "PlayerGravity");
		}
		if(HasParam(index, "PlayerDelay"))
		{
			movement.delay = LoadFloatParam(index, "PlayerDelay");
		}
		if(HasParam(index, "PlayerJumpX"))
		{
			// Each jump axis is stored under its own key and written back through SetX/SetY, so
			// one axis can be overridden without the other.
			movement.jumpVelocity = movement.jumpVelocity.SetX(LoadFloatParam(index, "PlayerJumpX"));
		}
		if(HasParam(index, "PlayerJumpY"))
		{
			movement.jumpVelocity = movement.jumpVelocity.SetY(LoadFloatParam(index, "PlayerJumpY"));
		}
		if(HasParam(index, "FallGravity"))
		{
			movement.fallGravityMultiplier = LoadFloatParam(index, "FallGravity");
		}
		if(HasParam(index, "ShortJumpGravity"))
		{
			movement.shortJumpGravityMultiplier = LoadFloatParam(index, "ShortJumpGravity");
		}
		if(HasParam(index, "LongJumpGravity"))
		{
			movement.longJumpGravityMultiplier = LoadFloatParam(index, "LongJumpGravity");
		}
		if(HasParam(index, "PlayerLongJumpDelay"))
		{
			movement.longJumpDelay = LoadFloatParam(index, "PlayerLongJumpDelay");
		}
		if(HasParam(index, "MagnetEnabled"))
		{
			// Any stored value other than 1 reads as false.
			cheaperMagnetPowerUp = (LoadIntParam(index, "MagnetEnabled") == 1);
		}
		if(HasParam(index, "JumpEnabled"))
		{
			cheaperJumpPowerUp = (LoadIntParam(index, "JumpEnabled") == 1);
		}
	}

	bool HasParam(int index, string prefsName)
	{
		string prefs = ParamsManipulator.GetPrefsName(index, prefsName);
		return PlayerPrefs.HasKey(prefs);
	}

	float LoadFloatParam(int index, string prefsName)
	{
		string prefs = ParamsManipulator.GetPrefsName(index, prefsName);
		if(PlayerPrefs.HasKey(prefs)) {
			return PlayerPrefs.GetFloat(prefs);
		}
		
		// Fallback for an absent key; UpdateParams never reaches it because it checks HasParam
		// first.
		return -10;
	}

	int LoadIntParam(int index, string prefsName)
	{
		string prefs = ParamsManipulator.GetPrefsName(index, prefsName);
		if(PlayerPrefs.HasKey(prefs)) {
			return PlayerPrefs.GetInt(prefs);
		}
		
		return -10;
	}

	void SaveFloatParam(int index, float value, string prefsName)
	{
		string prefs = ParamsManipulator.GetPrefsName(index, prefsName);
		PlayerPrefs.SetFloat(prefs, value);
	}

	void SaveIntParam(int index, int value, string prefsName)
	{
		string prefs = ParamsManipulator.GetPrefsName(index, prefsName);
		PlayerPrefs.SetInt(prefs, value);
	}
}
