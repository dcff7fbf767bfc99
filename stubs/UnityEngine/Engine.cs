// The stand-in engine's frame loop, in simulated time (a frame is 1/60 s, the physics step 0.02 s):
// Start, FixedUpdate and physics, Update, coroutines, animations and tweens, LateUpdate, the end of the
// frame (destroys, scene loads). Messages are found by name, private ones too; an exception thrown from one
// is logged and the frame goes on. Not Unity: only what the game's scripts need from their host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		public const float FixedStep = 0.02f;

		internal static int prefabDepth;
		internal static int buildDepth;
		internal static int frameCount;
		internal static bool endOfFramePhase;
		private static float fixedAccumulator;

		internal static List<GameObject> allObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Component> pendingAwake = new List<Component>();
		internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Collider2D> colliders = new List<Collider2D>();
		internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static List<Animator> animators = new List<Animator>();
		private static List<Action> nextFrame = new List<Action>();

		internal static SceneData dontDestroyScene;
		internal static SceneData activeScene;
		internal static SceneData buildingScene;
		internal static List<SceneData> loadedScenes = new List<SceneData>();
		internal static List<SceneManager.PendingLoad> pendingLoads = new List<SceneManager.PendingLoad>();
		internal static List<KeyValuePair<SceneData, AsyncOperation>> pendingUnloads = new List<KeyValuePair<SceneData, AsyncOperation>>();
		internal static readonly List<string> sceneNames = new List<string>();
		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		private static readonly List<Action> resetHooks = new List<Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Every line that Debug printed since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Every exception logged (Debug.LogException) since the last Reset.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		internal static SceneData NewObjectScene { get { return buildingScene ?? activeScene ?? dontDestroyScene; } }

		static Engine()
		{
			Reset();
		}

		/// <summary>The project's build settings: a scene's name and the function that builds its objects.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!sceneBuilders.ContainsKey(name)) sceneNames.Add(name);
			sceneBuilders[name] = build;
		}

		/// <summary>Lets a stand-in with static state start afresh on Reset.</summary>
		public static void OnReset(Action hook)
		{
			resetHooks.Add(hook);
		}

		/// <summary>A fresh engine: no objects or scenes, time at zero, PlayerPrefs read again from their file.</summary>
		public static void Reset()
		{
			foreach (GameObject go in allObjects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			allObjects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			pendingAwake = new List<Component>();
			pendingStart = new List<MonoBehaviour>();
			coroutines = new List<Coroutine>();
			destroyQueue = new List<Object>();
			colliders = new List<Collider2D>();
			bodies = new List<Rigidbody2D>();
			animators = new List<Animator>();
			nextFrame = new List<Action>();
			loadedScenes = new List<SceneData>();
			pendingLoads = new List<SceneManager.PendingLoad>();
			pendingUnloads = new List<KeyValuePair<SceneData, AsyncOperation>>();
			dontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
			activeScene = null;
			buildingScene = null;
			prefabDepth = buildDepth = frameCount = 0;
			fixedAccumulator = 0;
			endOfFramePhase = false;
			QuitRequested = false;
			Log.Clear();
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			// A fixed seed, so each run draws the same numbers; Unity seeds Random differently on
			// each start.
			Random.InitState(1);
			PlayerPrefs.Reload();
			Physics2D.Reset();
			foreach (Action hook in resetHooks) hook();
		}

		/// <summary>Loads the first scene of the build settings, as the player does at its start.</summary>
		public static void Start(string firstScene)
		{
			SceneManager.LoadScene(firstScene);
			Frame();
		}

		public static void RunSeconds(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			Time.BeginFrame(FrameTime);
			RunNextFrameActions();
			RunStarts();

			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= FixedStep - 0.0001f)
			{
				fixedAccumulator -= FixedStep;
				Time.BeginFixedStep(FixedStep);
				Call("FixedUpdate");
				Physics2D.Step(FixedStep);
				Time.EndFixedStep();
				RunStarts();
			}

			Call("Update");
			RunCoroutines();
			foreach (Animator animator in animators.ToArray()) animator.Advance();
			DG.Tweening.DOTween.Advance(Time.deltaTime, Time.unscaledDeltaTime);
			Call("LateUpdate");

			endOfFramePhase = true;
			RunCoroutines();
			endOfFramePhase = false;
			EndFrame();
			Input.EndFrame();
		}

		/// <summary>Runs an action at the start of the next frame, for the service stand-ins' answers.</summary>
		public static void NextFrame(Action action)
		{
			nextFrame.Add(action);
		}

		private static void RunNextFrameActions()
		{
			List<Action> actions = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action action in actions)
			{
				try { action(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		private static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				bool any = false;
				foreach (MonoBehaviour mb in pendingStart.ToArray())
				{
					if (mb.destroyed) { pendingStart.Remove(mb); continue; }
					if (!mb.isActiveAndEnabled) continue;
					pendingStart.Remove(mb);
					mb.started = true;
					any = true;
					Send(mb, "Start");
				}
				if (!any) return;
			}
		}

		private static void Call(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled && Find(mb.GetType(), message) != null) Send(mb, message);
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) { coroutines.Remove(c); continue; }
				if (c.CanResume()) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		private static void EndFrame()
		{
			foreach (Object obj in destroyQueue.ToArray()) if (obj != null) obj.DestroyNow();
			destroyQueue.Clear();
			SceneManager.EndFrame();
		}

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject go in allObjects.ToArray())
				if (!go.destroyed && go.transform.root.gameObject.sceneData != null) yield return go;
		}

		internal static void BeginBuild()
		{
			buildDepth++;
		}

		internal static void EndBuild()
		{
			if (--buildDepth > 0) return;
			List<Component> pending = pendingAwake;
			pendingAwake = new List<Component>();
			foreach (Component c in pending)
				if (!c.destroyed && !c.awoken && c.gameObject.activeInHierarchy) Awaken(c);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is Collider2D collider) colliders.Add(collider);
			if (c is Rigidbody2D body) bodies.Add(body);
			if (c is Animator animator) animators.Add(animator);
			if (buildDepth > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Awaken(c);
		}

		internal static void ComponentRemoved(Component c)
		{
			if (c is Collider2D collider) { colliders.Remove(collider); Physics2D.Forget(collider); }
			if (c is Rigidbody2D body) bodies.Remove(body);
			if (c is Animator animator) animators.Remove(animator);
			if (c is MonoBehaviour mb) { behaviours.Remove(mb); pendingStart.Remove(mb); }
		}

		internal static void Awaken(Component c)
		{
			c.awoken = true;
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			pendingStart.Add(mb);
			Send(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
		}

		private static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message by name (private ones too), as Unity does; exceptions are logged.</summary>
		internal static void Send(Component target, string message, object argument = null)
		{
			MethodInfo method = Find(target.GetType(), message);
			if (method == null) return;
			try
			{
				object[] args = method.GetParameters().Length == 1 ? new[] { argument } : null;
				object result = method.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		private static float frameDelta;

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0;
			timeScale = 1f;
		}

		internal static void BeginFrame(float unscaled)
		{
			unscaledDeltaTime = unscaled;
			unscaledTime += unscaled;
			deltaTime = frameDelta = unscaled * timeScale;
			time += deltaTime;
		}

		internal static void BeginFixedStep(float step)
		{
			// Only deltaTime changes during a fixed step; in Unity, Time.time read in FixedUpdate
			// gives fixedTime, while here it stays at the frame's time.
			deltaTime = step;
		}

		internal static void EndFixedStep()
		{
			deltaTime = frameDelta;
		}
	}

	public static class Debug
	{
		private static void Print(string line)
		{
			lock (Engine.Log) Engine.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Print(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Print("Warning: " + message); }
		public static void LogError(object message) { Print("Error: " + message); }

		public static void LogException(Exception exception)
		{
			lock (Engine.Log) Engine.Exceptions.Add(exception);
			Print("Exception: " + exception);
		}
	}

	public enum ThreadPriority { Low, Normal }

	public static class Application
	{
		/// <summary>
		/// Starts at 60 here, where Unity's default is -1 (the platform's default rate); the frame
		/// length stays 1/60 s whatever this is set to.
		/// </summary>
		public static int targetFrameRate = 60;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		/// <summary>
		/// A fixed value here; Unity returns the version set in the Player Settings.
		/// </summary>
		public static string version { get { return "1.0"; } }

		/// <summary>Ends the program: the start stops reading commands once this is set.</summary>
		public static void Quit()
		{
			// No OnApplicationQuit message goes to scripts here, unlike Unity, which sends it
			// before the player closes.
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// This only prints; Unity opens the address in the browser or a matching app.
			Debug.Log("OpenURL: " + url);
		}
	}
}
