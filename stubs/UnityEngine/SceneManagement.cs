// Stand-in for Unity's SceneManager: a scene is loaded by running the function registered for its name
// (Engine.RegisterScene, the project's build settings). LoadScene happens at the end of the frame; Single
// first destroys every object that isn't DontDestroyOnLoad. LoadSceneAsync reaches 0.9 a frame later and
// activates once allowSceneActivation is true.
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		internal readonly string name;
		internal readonly int buildIndex;
		internal bool loaded = true;

		internal SceneData(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data?.name; } }
		public int buildIndex { get { return data != null ? data.buildIndex : -1; } }
	}

	public static class SceneManager
	{
		internal sealed class PendingLoad
		{
			internal string name;
			internal LoadSceneMode mode;
			internal AsyncOperation operation;
		}

		public static int sceneCount { get { return Engine.loadedScenes.Count; } }

		public static Scene GetSceneAt(int index) { return new Scene(Engine.loadedScenes[index]); }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Require(sceneName);
			Engine.pendingLoads.Add(new PendingLoad { name = sceneName, mode = mode });
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Require(sceneName);
			var operation = new AsyncOperation();
			Engine.pendingLoads.Add(new PendingLoad { name = sceneName, mode = mode, operation = operation });
			return operation;
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
		{
			return UnloadSceneAsync(new Scene(Engine.loadedScenes.Find(s => s.buildIndex == sceneBuildIndex)));
		}

		/// <summary>The scene leaves the list at once; its objects are destroyed at the end of the frame.</summary>
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var operation = new AsyncOperation();
			// Nothing here refuses to unload the only loaded scene, which Unity does not allow.
			if (scene.data == null || !Engine.loadedScenes.Remove(scene.data)) return null;
			scene.data.loaded = false;
			Engine.pendingUnloads.Add(new KeyValuePair<SceneData, AsyncOperation>(scene.data, operation));
			return operation;
		}

		private static void Require(string sceneName)
		{
			// An unknown scene name throws here, while Unity logs an error instead of throwing,
			// and its LoadSceneAsync returns null.
			if (!Engine.sceneBuilders.ContainsKey(sceneName))
				throw new System.ArgumentException("Scene '" + sceneName + "' is not in the build settings");
		}

		internal static void EndFrame()
		{
			foreach (var unload in Engine.pendingUnloads.ToArray())
			{
				DestroySceneObjects(unload.Key);
				unload.Value.progress = 1;
				unload.Value.isDone = true;
				Engine.pendingUnloads.Remove(unload);
			}
			foreach (PendingLoad load in Engine.pendingLoads.ToArray())
			{
				if (load.operation != null && load.operation.progress < 0.9f)
				{
					load.operation.progress = 0.9f;
					continue;
				}
				if (load.operation != null && !load.operation.allowSceneActivation) continue;
				Engine.pendingLoads.Remove(load);
				Load(load.name, load.mode);
				if (load.operation == null) continue;
				load.operation.progress = 1;
				load.operation.isDone = true;
			}
		}

		private static void DestroySceneObjects(SceneData scene)
		{
			foreach (GameObject go in Engine.allObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.sceneData == scene) go.DestroyNow();
		}

		private static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in Engine.loadedScenes.ToArray())
				{
					old.loaded = false;
					DestroySceneObjects(old);
				}
				Engine.loadedScenes.Clear();
				Time.levelLoadTime = Time.time;
			}
			var scene = new SceneData(sceneName, Engine.sceneNames.IndexOf(sceneName));
			Engine.loadedScenes.Add(scene);
			if (mode == LoadSceneMode.Single || Engine.activeScene == null || !Engine.activeScene.loaded) Engine.activeScene = scene;
			Engine.BeginBuild();
			Engine.buildingScene = scene;
			try
			{
				Engine.sceneBuilders[sceneName]();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				Engine.buildingScene = null;
				Engine.EndBuild();
			}
		}
	}
}
