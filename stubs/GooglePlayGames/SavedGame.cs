// Stand-in for the Google Play Games saved games (not rebuilt): saved games by file name, kept in memory,
// for the signed-in player only.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void Delete(ISavedGameMetadata metadata);
	}

	internal class SavedGameMetadata : ISavedGameMetadata
	{
		public bool IsOpen { get; internal set; }
		public string Filename { get; internal set; }
		public string Description { get; internal set; }
	}

	internal class SavedGameClient : ISavedGameClient
	{
		private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

		private static bool SignedIn { get { return PlayGamesPlatform.Instance.localUser.authenticated; } }

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!SignedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			callback(SavedGameRequestStatus.Success, new SavedGameMetadata { IsOpen = true, Filename = filename, Description = filename });
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!SignedIn || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
			completedCallback(SavedGameRequestStatus.Success, files.TryGetValue(metadata.Filename, out byte[] data) ? data : new byte[0]);
		}

		/// <summary>
		/// The metadata update is ignored here, so nothing in it reaches the saved game's metadata;
		/// the real client applies it, for example the description, when committing.
		/// </summary>
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!SignedIn || !metadata.IsOpen) { callback(SavedGameRequestStatus.BadInputError, metadata); return; }
			files[metadata.Filename] = updatedBinaryData;
			Debug.Log("Google Play Games: saved game " + metadata.Filename + " written, " + updatedBinaryData.Length + " bytes");
			callback(SavedGameRequestStatus.Success, metadata);
		}

		public void Delete(ISavedGameMetadata metadata)
		{
			files.Remove(metadata.Filename);
		}
	}
}
