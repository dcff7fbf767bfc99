/*
 * A persistent singleton that gives global static access to every game manager. The first Game to
 * run Awake is kept across scene loads and fills the static properties from its child components,
 * and any later copy is destroyed. Start then posts ApplicationReady. The static State property
 * reads and writes the singleton and posts GameStateChanged only when the value really changes.
 */
using UnityEngine;
using Prime31.MessageKit;

/// <summary>
/// Глобальная заглушка для обращения ко всем объектам процесса игры
/// </summary>
public class Game : MonoBehaviour {
	/// <summary>
	/// Unlike the properties below, these plain fields are not filled by InitProperties.
	/// </summary>
	public static GameCamera Camera;
	public static Player Player;
	public static GameUI GUI;
    
    /// <summary>
    /// Set by the first Awake; it backs Initialized and State.
    /// </summary>
    private static Game instance;

    /// <summary>
    /// Starts as Stopped, set in InitProperties.
    /// </summary>
    private GameState state;

    #region Запуск игры

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
            // The loading priority and the 60 fps target are set only once, by the surviving
            // instance.
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            Application.targetFrameRate = 60;

			InitProperties();
		} else if (instance != this) {
			Destroy(gameObject);
		}
    }

	void Start() {
		// Start runs after the Awake of objects active at load, so observers that register in
		// their Awake receive ApplicationReady.
		MessageKit.post(MessageType.ApplicationReady);
    }

	#endregion

	#region Получение ссылок на основные компоненты

	private void InitProperties() {
		state = GameState.Stopped;
		
        // GetComponentInChildren searches this object and its children; a property is null when no
        // matching active component is found.
        Controller = GetComponentInChildren<GameController>();
        Input = GetComponentInChildren<InputManager>();
        Level = GetComponentInChildren<LevelManager>();
		Settings = GetComponentInChildren<Settings>();
        Round = GetComponentInChildren<Round>();
        Factory = GetComponentInChildren<Factory>();
        Reporting = GetComponentInChildren<ReportingManager>();
        Effects = GetComponentInChildren<EffectsManager>();
        Audio = GetComponentInChildren<AudioController>();
        Profile = GetComponentInChildren<ProfileManager>();
        Economy = GetComponentInChildren<EconomyManager>();
        Navigation = GetComponentInChildren<NavigationManager>();
        Colors = GetComponentInChildren<ColorsManager>();
        Social = GetComponentInChildren<SocialController>();
        Shop = GetComponentInChildren<ShopManager>();
        Leaderboards = GetComponentInChildren<LeaderboardsController>();
        Achievements = GetComponentInChildren<AchievementsController>();
        Ads = GetComponentInChildren<AdsManager>();
        Idle = GetComponentInChildren<IdleManager>();
    }

	private void CheckProperties() {
		CheckProperty(Controller, typeof(GameController));
		CheckProperty(Input, typeof(InputManager));
		CheckProperty(Level, typeof(LevelManager));
		CheckProperty(Settings, typeof(Settings));
		CheckProperty(Round, typeof(Round));
		CheckProperty(Factory, typeof(Factory));
		CheckProperty(Reporting, typeof(ReportingManager));
		CheckProperty(Effects, typeof(EffectsManager));
		CheckProperty(Audio, typeof(AudioController));
        CheckProperty(Profile, typeof(ProfileManager));
        CheckProperty(Economy, typeof(EconomyManager));
        CheckProperty(Navigation, typeof(NavigationManager));
        CheckProperty(Colors, typeof(ColorsManager));
        CheckProperty(Social, typeof(SocialController));
        CheckProperty(Shop, typeof(ShopManager));
        CheckProperty(Leaderboards, typeof(LeaderboardsController));
        CheckProperty(Achievements, typeof(AchievementsController));
        CheckProperty(Ads, typeof(AdsManager));
        CheckProperty(Idle, typeof(IdleManager));
    }

	/// <summary>
	/// Throws MissingReferenceException naming the type; run through CheckProperties it stops at
	/// the first missing one.
	/// </summary>
	private void CheckProperty(object property, System.Type type) {
		if (property == null) {
			throw new MissingReferenceException("No " + type.Name + " in Game");
		}
	}
	
	#endregion
	public static bool Initialized {
		get {
			// True once any Game has run Awake; ColorsManager checks it before touching Profile.
			return instance != null;
		}
	}
	
	/// <summary>
	/// Состояние игры
	/// </summary>
	public static GameState State {
		get {
			// Throws NullReferenceException if read before any Game has run Awake.
			return instance.state;
		}
		set {
			// Setting the current value again posts no message, so observers see each change only
			// once.
			if (instance.state != value) {
				instance.state = value;
				
				MessageKit<GameState>.post(MessageType.GameStateChanged, instance.state);
			}
		}
	}

	#region Основные свойства - доступ к компонентам игры
	
	/// <summary>
	/// Private setters: only InitProperties assigns these, once, on the surviving instance.
	/// </summary>
	public static GameController Controller { get; private set; }
	public static InputManager Input { get; private set; }
	public static LevelManager Level { get; private set; }
	public static Settings Settings { get; private set; }
	public static Round Round { get; private set; }
	public static Factory Factory { get; private set; }
	public static ReportingManager Reporting { get; private set; }
	public static EffectsManager Effects { get; private set; }
	public static AudioController Audio { get; private set; }
    public static ProfileManager Profile { get; private set; }
    public static EconomyManager Economy { get; private set; }
    public static NavigationManager Navigation { get; private set; }
    public static ColorsManager Colors { get; private set; }
    public static SocialController Social { get; private set; }
    public static ShopManager Shop { get; private set; }
    public static LeaderboardsController Leaderboards { get; private set; }
    public static AchievementsController Achievements { get; private set; }
    public static AdsManager Ads { get; private set; }
    public static IdleManager Idle { get; private set; }

	#endregion
}
