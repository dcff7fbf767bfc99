/*
 * Forwards load, save and delete requests to a platform cloud save manager, which is always the
 * Android one created by Initialize. Until Initialize runs, every call is silently ignored. The
 * abstract base class holds the callback that receives loaded save bytes.
 */
using UnityEngine;

public class CloudSaveManager : MonoBehaviour
{
	PlatformCloudSaveManager platformCloudSaveManager;
	
	public void Initialize(PlatformCloudSaveManager.SaveGameLoaded saveGameLoadedAction)
	{
		platformCloudSaveManager = new AndroidCloudSaveManager(saveGameLoadedAction);
	}
	
	public void Load()
	{
		// Comes before the null check, so even ignored loads are logged, showing a null manager.
		Debug.Log("Loading cloud save - platform manager: " + platformCloudSaveManager);
		
		if(platformCloudSaveManager == null) return;
		
		platformCloudSaveManager.Load();
	}
	
	public void Save(byte[] data)
	{
		if(platformCloudSaveManager == null) return;
		
		platformCloudSaveManager.Save(data);
	}
	
	public void Delete()
	{
		if(platformCloudSaveManager == null) return;
		
		platformCloudSaveManager.Delete();
	}
}

public abstract class PlatformCloudSaveManager
{
	public delegate byte[] ResolveSaveGameConflicts(byte[][] datas);
	public delegate void SaveGameLoaded(byte[] data);
	
	protected SaveGameLoaded saveGameLoadedAction;
	
	public abstract void Load();
	public abstract void Save(byte[] data);
	public abstract void Delete();
	
	public PlatformCloudSaveManager(SaveGameLoaded saveGameLoadedAction)
	{
		// Subclasses call this callback with the raw bytes once a read succeeds.
		this.saveGameLoadedAction = saveGameLoadedAction;
	}
}
