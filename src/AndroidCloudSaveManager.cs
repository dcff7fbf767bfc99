/*
 * Stores one save slot through Google Play Games saved games. Load, Save and Delete each set mode
 * flags and open the same named slot. SaveGameOpened then branches on those flags to commit,
 * delete or read. The flags are read only when the open completes, so the most recent call decides
 * what any pending open does. Conflicts are resolved automatically by keeping the version with the
 * longest playtime. Bytes that are read go to the callback given at construction, and failures
 * only log warnings.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class AndroidCloudSaveManager : PlatformCloudSaveManager
{
	const string FILE_NAME = "fernflower_save";
	
	bool saving;
	bool deleting;
	byte[] dataToSave;
	
	public AndroidCloudSaveManager(SaveGameLoaded saveGameLoadedAction) : base(saveGameLoadedAction)
	{
		
	}
	
	public override void Load()
	{
		saving = false;
		deleting = false;
		
		OpenSaveGame();
	}

	public override void Save(byte[] data)
	{
		// Deleting is not cleared here, but saving is checked first in SaveGameOpened, so a save
		// still wins.
		saving = true;
		dataToSave = data;
		
		OpenSaveGame();
	}

	public override void Delete()
	{
		saving = false;
		deleting = true;
		
		OpenSaveGame();
	}
	
	void OpenSaveGame()
	{		
		Platform.SavedGame.OpenWithAutomaticConflictResolution(FILE_NAME, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SaveGameOpened);
	}
	
	void SaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata metadata)
	{
		if(status != SavedGameRequestStatus.Success)
		{
			Debug.LogWarning("Error opening cloud save: " + status );
			return;
		}

		if(saving)
		{
			var builder = new SavedGameMetadataUpdate.Builder();
		
			// No fields are set on the builder, so the update carries no metadata changes, only
			// the new data.
			var updatedMetadata = builder.Build();
			Platform.SavedGame.CommitUpdate(metadata, updatedMetadata, dataToSave, SaveGameWritten);
		}
		
		else if(deleting)
		{
			// No completion callback is passed, so the result of the delete is never observed.
			Platform.SavedGame.Delete(metadata);
		}
		else
		{
			Platform.SavedGame.ReadBinaryData(metadata, SaveGameDataLoaded);
		}
	}
	
	void SaveGameWritten(SavedGameRequestStatus status, ISavedGameMetadata metadata)
	{	
		if(status != SavedGameRequestStatus.Success)
		{
			Debug.LogWarning("Error saving game to cloud: " + status );
			return;
		}
		
		Debug.Log("Saved: " + metadata.Description);
	}
	
	void SaveGameDataLoaded(SavedGameRequestStatus status, byte[] data)
	{
		if(status != SavedGameRequestStatus.Success)
		{
			Debug.LogWarning("Error reading cloud save: " + status );
			return;
		}
		
		// A successful read with null data means no save exists yet, and the loaded callback is
		// not called.
		if(data == null)
		{
			Debug.Log("No cloud save data");
		}
		else
		{
			saveGameLoadedAction(data);
		}
	}

	#region Getters

	/// <summary>
	/// The cast throws InvalidCastException if the active social platform is not a
	/// PlayGamesPlatform.
	/// </summary>
	PlayGamesPlatform Platform { get { return (PlayGamesPlatform)Social.Active; } }

	#endregion
}
