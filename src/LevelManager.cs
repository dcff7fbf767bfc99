/*
 * Keeps a moving window of level scenes loaded additively and stacked upward, each placed at the
 * previous level's end point. A PrepareGame message clears everything, sets the starting flag and
 * loads the first level with a blocking load. Each loaded level then enters through RegisterLevel,
 * which keeps chaining loads until startLevels exist and then clears starting. During play,
 * FixedUpdate loads the next level once the camera has left the oldest one and trims the window to
 * maxLevels. Async loads wait before activation until AllowLevelActivation is called.
 */
using Prime31.MessageKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(LevelsProvider))]
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Loaded-scene index treated as the oldest level's scene; RemovePreviousLevels and
    /// RemoveAllLevels index SceneManager's scenes from here.
    /// </summary>
    private const int ADDITIONAL_SCENES = 1;

    /// <summary>
    /// Number of levels to build while starting; maxLevels is the number kept during play.
    /// </summary>
    [SerializeField]
    private int startLevels;
    [SerializeField]
    private int maxLevels = 2;

    public string lastLevelLoaded = string.Empty;
    public float loadLevelStartTime;
    public float loadLevelDuration;

    private LevelsProvider provider;
    private LevelPositioner positioner;
    private List<Level> levels;
    private bool active;
    private List<LevelInfo> levelsHistory;
    private Level currentLevel;
    private bool firstLevelRemoved;
    private bool isRunningFromLevelScene;
    /// <summary>
    /// While set, loads are blocking, FixedUpdate does nothing and the window target is
    /// startLevels.
    /// </summary>
    private bool starting;
    private AsyncOperation loadOperation;
    private bool loading;

    public List<LevelInfo> History { get { return levelsHistory; } }

    public Level CurrentLevel
    {
        get { return currentLevel; }
        set
        {
            // LevelChanged is posted only on an actual change.
            if (currentLevel == value)
                return;

            currentLevel = value;
            MessageKit.post(MessageType.LevelChanged);
        }
    }

    public LevelPositioner Positioner { get { return positioner; } }
    public LevelsProvider Provider { get { return provider; } }
    public List<Level> Levels { get { return levels; } }
    public bool IsRunningFromLevelScene { get { return isRunningFromLevelScene; } }

    private void Awake()
    {
        levels = new List<Level>();
        provider = GetComponent<LevelsProvider>();
        positioner = GetComponent<LevelPositioner>();
        levelsHistory = new List<LevelInfo>();

        MessageKit.addObserver(MessageType.PrepareGame, OnPrepareGame);
        MessageKit<GameState>.addObserver(MessageType.GameStateChanged, OnGameStateChanged);
    }

    void Start()
    {
        
    }

    private void OnDestroy()
    {
        MessageKit.removeObserver(MessageType.PrepareGame, OnPrepareGame);
        MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, OnGameStateChanged);
    }

    private void FixedUpdate()
    {
        if (!active)
            return;

        if (starting)
            return;

        // When the player crosses the first level's end, the second level becomes current. This
        // runs before the loading check, so it still happens while a load is pending.
        if (levels[0].end.position.y < Game.Player.Rigidbody2D.position.y)
        {
            CurrentLevel = levels[1];
        }

        if (loading)
            return;

        // When the first level's end is below camera y minus Size.Height, the positioner takes
        // priority. Otherwise, with maxLevels 2 and two levels, a third is loaded and
        // RegisterLevel trims the window back to two.
        if (levels[0].end.position.y < Game.Camera.Rigidbody2D.position.y - Game.Camera.Size.Height)
        {
            if (positioner.ShouldReposition())
            {
                positioner.Reposition();
                return;
            }

            if (levels.Count <= maxLevels)
            {
                LoadNextLevel();
            }
            else
            {
                RemovePreviousLevels();
            }
        }
    }

    public void AllowLevelActivation()
    {
        if (loadOperation == null)
            return;

        // Async loads with activation disabled stop at 0.9 progress; the slightly lower threshold
        // absorbs float error. Clearing the field makes later calls do nothing until the next
        // async load.
        if (loadOperation.progress >= 0.89999f)
        {
            loadOperation.allowSceneActivation = true;
            loadOperation = null;
        }
    }

    private void OnPrepareGame()
    {
        StartCoroutine(PrepareGame());
    }

    private IEnumerator PrepareGame()
    {
        // Clearing, including every unload, finishes before the first level is loaded.
        yield return StartCoroutine(ClearGame());

        starting = true;

        LoadLevel(provider.GetFirstLevel());

        Game.Controller.GamePrepared();
    }

    public IEnumerator ClearGame()
    {
        positioner.Reset();
        levelsHistory.Clear();
        yield return StartCoroutine(RemoveAllLevels());
    }

    private void OnGameStateChanged(GameState gameState)
    {
        active = gameState == GameState.Running || gameState == GameState.Prepared;
    }

    private void LoadLevel(LevelInfo levelInfo)
    {
        loadLevelStartTime = Time.time;

        loading = true;

        levelsHistory.Add(levelInfo);

        // During start the scene is loaded with LoadScene. Afterwards it loads asynchronously and
        // stays inactive until AllowLevelActivation.
        if (starting)
        {
            SceneManager.LoadScene(levelInfo.name, LoadSceneMode.Additive);
        }
        else
        {
            loadOperation = SceneManager.LoadSceneAsync(levelInfo.name, LoadSceneMode.Additive);
            loadOperation.allowSceneActivation = false;
        }
    }

    /// <summary>
    /// Expects one call per loaded level scene, after LoadLevel has added that level's history
    /// entry, which it reads as the level's info.
    /// </summary>
    public void RegisterLevel(Level level)
    {
        Vector3 position = Vector3.zero;
        if (levels.Count > 0)
        {
            position = levels[levels.Count - 1].end.position;
        }

        levels.Add(level);

        level.transform.position = position;

        // Runs before any chained LoadNextLevel, which appends the next entry to history.
        level.OnLevelRegistered(levelsHistory[levelsHistory.Count - 1]);

        // && binds tighter than ||. With startLevels 3, starting registrations at counts 1 and 2
        // chain another load, and count 3 ends starting.
        if (!starting && levels.Count < maxLevels || starting && levels.Count < startLevels)
        {
            LoadNextLevel();
            RemovePreviousLevels();
        }
        else
        {
            RemovePreviousLevels();

            loading = false;

            if (starting)
            {
                starting = false;
            }
        }

        if (levels.Count == 1)
        {
            CurrentLevel = level;
        }

        lastLevelLoaded = levelsHistory[levelsHistory.Count - 1].name;

        loadLevelDuration = (Time.time - loadLevelStartTime) * 1000;
    }

    private void LoadNextLevel()
    {
        LoadLevel(provider.GetNextLevel(levelsHistory));
    }

    private void RemovePreviousLevels()
    {
        // Removes from the front, oldest first. For example, maxLevels 2 with 3 levels removes one
        // level and unloads the scene at index ADDITIONAL_SCENES.
        int levelsTarget = starting ? startLevels : maxLevels;
        int previousLevelsCount = levels.Count - levelsTarget;

        if (previousLevelsCount <= 0)
            return;

        for (int i = 0; i < previousLevelsCount; i++)
        {
            levels[0].OnLevelRemoved();
            levels.RemoveAt(0);
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(ADDITIONAL_SCENES).buildIndex);
        }
    }

    private IEnumerator RemoveAllLevels()
    {
        foreach (var level in levels)
        {
            level.OnLevelRemoved();
        }

        // Unloads from the highest scene index down, waiting for each, so the lower indices stay
        // valid while unloading.
        for (int i = levels.Count - 1; i >= 0; i--)
        {
            var scene = SceneManager.GetSceneAt(ADDITIONAL_SCENES + i);
            yield return SceneManager.UnloadSceneAsync(scene);
        }

        levels.Clear();
    }

    /// <summary>
    /// Levels are ordered bottom to top, so the first end above y is the level containing it. With
    /// ends at 10 and 20, y 15 gives the second level, and y above every end gives null.
    /// </summary>
    public Level GetLevel(float y)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            if (y < levels[i].end.position.y)
            {
                return levels[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as GetLevel, returning the index, or -1.
    /// </summary>
    public int GetLevelIndex(float y)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            if (y < levels[i].end.position.y)
            {
                return i;
            }
        }

        return -1;
    }
}
