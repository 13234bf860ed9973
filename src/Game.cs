/*
 * Declares the state of the Game MonoBehaviour. It holds public references, wired in the Unity
 * Inspector, to scene objects, prefabs, materials, particle systems, audio sources and the UI
 * elements of each menu, followed by private runtime state and a set of static fields. Unity
 * serializes the public instance fields of types it supports, so their values come from the scene
 * or prefab. Private fields are not serialized and begin at their initializer or the C# default
 * (null, 0, false). Every static field is marked NonSerialized and is shared by all Game
 * instances, reachable from other classes through the type name, so TheGame, Menu, civData and the
 * skill and position arrays act as global state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Text;

[System.Serializable]
public partial class Game : MonoBehaviour {

	//Variable Declaration
	//public static variables
	[System.NonSerialized]
	public static Menus Menu;
	/// <summary>
	/// Static, so any class can reach the component through Game.TheGame without searching the
	/// scene. Unity never serializes static fields, so the Inspector cannot fill this one and it
	/// holds null until code assigns an instance.
	/// </summary>
	[System.NonSerialized]
	public static Game TheGame;

	//Prefab Objects/Components
	public GameObject Cash;
	public GameObject Field;
	public Transform RainPart;
	public Transform SnowPart;
	public ParticleSystem RainBounce;
	public ParticleSystem RainPool;
	public ParticleSystem RainDrops;
	public ParticleSystem SnowFlakes;
	public Material FieldDefault;
	public Material FieldRain;
	public Material FieldSnowMedium;
	public Material FieldSnowFull;
	public Text DefenseHeaderTitle;
	/// <summary>
	/// Arrays filled in the Inspector take their length from the serialized data, so indexes into
	/// BallTextures or QualityObjects have to stay within the count set in the scene, not a number
	/// written in code.
	/// </summary>
	public Texture2D[] BallTextures;
	public GameObject[] QualityObjects;
	public ParticleSystem ParticlesYou;
	public ParticleSystem ParticlesOpp;
	public ParticleSystem UpgradeParticles;
	public ParticleSystem ProgressParticles;
	public Camera LowerCamera;
	public Transform Ball;
	public Mesh BallMesh;
	public Mesh BallLODMesh;
	/// <summary>
	/// Balls and BallsOpp are Inspector-filled, while the BallsKicked and BallsKickedOpp arrays
	/// beside them are private and left null by Unity. Nothing in these declarations forces the
	/// paired arrays to have equal lengths.
	/// </summary>
	public Transform[] Balls;
	private bool[] BallsKicked;
	public Transform[] BallsOpp;
	private bool[] BallsKickedOpp;
	public GameObject OppTee;

	//Prefabs
	public GameObject RowPrefab;
	public GameObject RowPlayerPrefab;
	public GameObject RowSignPrefab;
	public GameObject RowStadiumPrefab;
	public GameObject RowAchievementsPrefab;
	
	//Ball Variables
	public Texture BallStandardTexture;
	public Texture BallGoldTexture;
	public Material BallMat;
	public Material BallMatOpp;

	//Sounds
	public AudioSource MusicSource;
	public AudioSource BossMusic;
	public AudioClip[] BossSongs;
	public AudioSource GongSource;
	public AudioSource KickSource;
	public AudioSource BingSource;
	public AudioSource PopSource;
	public AudioClip TapSound;
	public AudioSource CompleteSound;
	public AudioSource AdvanceSound;
	public AudioSource LoseSound;
	public AudioSource UpgradeSound;
	public AudioSource CrowdSound;
	public Transform AudioSourceParent;
	/// <summary>
	/// Private lists are not serialized, so SoundSources and MusicSources start null and must be
	/// constructed before anything is added to them.
	/// </summary>
	private List<GameObject> SoundSources;
	private List<GameObject> MusicSources;


	//Rows and Prefabs
	public Sprite RowCashIcon;
	public Sprite RowDiamondIcon;
	public Sprite RowSprite;
	public Sprite RowSuperstarSprite;
	public Sprite StoreRowCash;
	public Sprite StoreRowDiamonds;
	/// <summary>
	/// Unity cannot serialize a Dictionary, so even though this is public it never appears in the
	/// Inspector. It stays null until code assigns it.
	/// Keyed by CivObj ids, "StadiumRow"+i and "AchievementsRow"+i.
	/// </summary>
	public Dictionary<string, RowData> Rows;

	//Achievements
	public GameObject AchievementsMenu;
	public Transform AchievementsRowParent;
	public Sprite AchievementsStarUnfilled;
	public Sprite AchievementsStarFilled;

	//Bank
	public GameObject BankMenu;
	public Transform BankRowParent;

	//Champion
	public GameObject ChampionMenu;
	public CanvasGroup ChampionCanvas;
	public Text ChampionTitleFirstLine;
	public GameObject ChampionRetiredRow;
	/// <summary>
	/// The ChampionRetired arrays are private and unserialized, so they start null.
	/// ChampionRetiredRow above is different: it is a single Inspector reference.
	/// </summary>
	private GameObject[] ChampionRetiredRows;
	private Text[] ChampionRetiredRowNamesFirst;
	private Text[] ChampionRetiredRowNamesLast;
	private Text[] ChampionRetiredRowPositions;
	public GameObject ChampionRetiredNone;

	//Countdown
	public GameObject CountdownMenu;
	public Image[] CountdownNumbers;

	//Crew
	public GameObject CrewMenu;
	public GameObject CrewBoardsMenu;
	public GameObject CrewBoardsWeeklyBanner;
	public Text[] CrewBoardsWeeklyPrizeAmounts;
	public GameObject CrewBoardsCareerBanner;
	public Text CrewBoardsConquestEnds;
	public Sprite CrewBoardsWeeklyBox;
	public Sprite CrewBoardsCareerBox;
	public GameObject CrewOutMenu;
	public Button[] CrewOutTabs;
	public GameObject CrewChooseIconMenu;
	public GameObject CrewChooseIconButton;
	public GameObject CrewCreateMenu;
	public InputField CrewCreateName;
	public Text CrewCreateNameError;
	public InputField CrewCreateTag;
	public Text CrewCreateTagError;
	public InputField CrewCreateMotto;
	public Toggle CrewCreatePrivacy;
	public Button CrewCreateIcon;
	public Text CrewCreateIconTag;
	public Image CrewCreateIconImage;
	public Button CrewCreateButton;
	public Text CrewCreateRequirement;
	public GameObject CrewInMenu;
	public Button[] CrewInTabs;
	public GameObject CrewJoinMenu;
	public GameObject CrewJoinRow;
	public RectTransform CrewJoinPurchaseCenter;
	public RectTransform CrewJoinPurchaseCenterMessageMask;
	public GameObject CrewChatMenu;
	public InputField CrewChatInput;
	public GameObject CrewChatMessageObject;
	public GameObject CrewLoadingWheel;
	public GameObject CrewMottoMenu;
	public Toggle CrewMottoPrivacy;
	public InputField CrewMottoSubmitBox;
	public GameObject CrewKickMenu;
	public GameObject CrewRow;
	public Text CrewLockedValue;
	public Button CrewSearchButton;
	public Button CrewSearchCancelButton;
	public InputField CrewSearchInput;
	public Sprite CrewNoIcon;
	public GameObject CrewMineMenu;
	public GameObject CrewMineMembersRow;
	public Button CrewMineKickButton;
	public Button CrewMineMottoButton;
	public Text CrewMineTag;
	public Text CrewMineName;
	public Text CrewMineDescription;
	public Text CrewMineMembersValue;
	public Text CrewMineInviteCodeValue;
	public Image CrewMineIcon;
	public Text CrewMineCareer;
	public Text CrewMineWeekly;
	public Text CrewMineProductionValue;
	public Text CrewMineProductionFormula;
	public RectTransform CrewMineMessageParent;
	public Text CrewMineMessage;
	public Text CrewMineMessage2;
	private int CrewBonusPercentage = 1; //additional percentage of bonus given per level progression
	/// <summary>
	/// Private initializers like these are the only source of their values, because the Inspector
	/// cannot override them. Changing CrewPietyRequirement, CrewMembersLimit or CrewReq means
	/// editing this code.
	/// </summary>
	private int CrewPietyRequirement = 50;
	private int CrewMembersLimit = 20;
	/// <summary>
	/// CrewMembers, CrewCategory and InCrewCategory have no initializer, so they start at 0.
	/// </summary>
	private int CrewMembers;
	private RectTransform CrewMineMessageRect;
	private RectTransform CrewMineMessageRect2;
	/// <summary>
	/// CrewIcons and ParsedUnfilledCrew are private lists with no initializer, so they are null
	/// until created.
	/// </summary>
	private List<Sprite> CrewIcons;
	private Crew YourCrew;
	private List<Crew> ParsedUnfilledCrew;
	private int CrewReq = 250;
	private int CrewCategory;
	private int InCrewCategory;
	/// <summary>
	/// TimeSinceLastCrewButton starts at 60 rather than the default 0. RemovedCrewTabs starts
	/// false.
	/// </summary>
	private int TimeSinceLastCrewButton = 60;
	private bool RemovedCrewTabs;

	//Defender
	public GameObject DefenseMenu;
	public Text DefenseHeaderValue;
	public GameObject DefenseScroll;

	//Dismiss
	public GameObject DismissMenu;

	//Game Over
	public GameObject GameOverMenu;
	public CanvasGroup GameOverCanvas;
	public Button GameOverExitButton;
	public Image GameOverIconYou;
	public Text GameOverNameYou;
	public Text GameOverCrewYou;
	public Text GameOverScoreYou;
	public Image GameOverIconOpp;
	public Text GameOverNameOpp;
	public Text GameOverCrewOpp;
	public Text GameOverScoreOpp;
	public Text GameOverResult;
	public GameObject GameOverMedalInfo;
	public Text GameOverPayoutDiamonds;
	public Text GameOverPayoutTrophies;
	public Text GameOverPayoutMedals;
	public Text GameOverPayoutBonusDiamonds;
	public Text GameOverPayoutBonusTrophies;
	public Text GameOverPayoutBonusMedals;
	public GameObject GameOverBonusMenu;
	public Image GameOverBonusVideo;
	public Text GameOverVideoText;

	// Offense
	public GameObject OffenseMenu;
	public Text OffenseHeaderValue;
	public GameObject OffenseScroll;
	private bool SeenCrewPopupThisSession;

	//Main Buttons
	public Button MainButtonOffense;
	public Button MainButtonDefense;
	public Button MainButtonSkills;
	public Button MainButtonCrew;
	public Button MainButtonStore;
	public Button MainButtonStadium;
	public Button MainButtonProfile;
	public Image MainButtonOffenseIcon;
	public Image MainButtonDefenseIcon;
	public Image MainButtonSkillsIcon;
	public Image MainButtonCrewIcon;
	public Image MainButtonStoreIcon;
	public Image MainButtonStadiumIcon;
	public Image MainButtonProfileIcon;
	public Image[] NotificationBadges;
	public GameObject NotificationDefense;
	public GameObject NotificationSkills;
	public GameObject NotificationStore;
	public GameObject NotificationStadium;
	public GameObject NotificationAchievements;
	public GameObject NotificationProfile;
	/// <summary>
	/// ActivePane has no initializer, so it starts as null.
	/// </summary>
	private string ActivePane;
	
	//Performance
	public GameObject PerformanceMenu;
	public Text PerformancePPS;
	
	//Player
	public GameObject PlayerMenu;
	public Button PlayerBack;
	public Text PlayerAge;
	public GameObject PlayerBackdrop;
	public GameObject PlayerSubHeader;
	public GameObject PlayerButtons;
	public Button PlayerButtonsStats;
	public Text PlayerButtonStatsText;
	public Button PlayerButtonsSign;
	public Text PlayerButtonsSignText;
	public Image PlayerImage;
	public GameObject PlayerStatsParent;
	public Text PlayerWeight;
	public Text PlayerHeight;
	public Text PlayerNameFirst;
	public Text PlayerNameLast;
	public Text PlayerHeaderName;
	public Text PlayerLevelValue;
	public GameObject PlayerLockMenu;
	public Text PlayerSkillValue;
	public GameObject PlayerSubHeaderStats;
	public GameObject PlayerSubHeaderSign;
	public GameObject PlayerSignParent;
	public GameObject PlayerSignSpacer;
	public Text PlayerSubHeaderBasePPS;
	public Text PlayerSubHeaderSkill;
	public Text PlayerSubHeaderTitle;
	public Text PlayerSubHeaderTotal;
	private bool ProfileNameEntry;
	private bool PlayerStatsTutorialPrompt;
	
	//Pluses
	public GameObject PlusesMenu;
	/// <summary>
	/// Pluses, PlusGradients and PlusRects are private arrays and stay null until allocated.
	/// PlusesIndex starts at 0.
	/// </summary>
	private Text[] Pluses;
	private Gradienta[] PlusGradients;
	private RectTransform[] PlusRects;
	private int PlusesIndex;
	
	//Profile
	public GameObject ProfileMenu;
	public GameObject ProfileMuteMusic;
	public GameObject ProfileMuteSound;
	public Text ProfileFriendCode;
	
	//Resume
	public GameObject ResumeMenu;
	public Text ResumeCashValue;
	public GameObject ResumeExplanation;
	public Button ResumeExit;

	//Score
	public GameObject ScoreMenu;
	public GameObject ScoreDotsParent;
	/// <summary>
	/// ScoreDots is private and null until built, while ScoreDotsParent above is
	/// Inspector-assigned.
	/// </summary>
	private Image[] ScoreDots;
	public Text ScoreHeaderText;
	
	public GameObject ScoreMatchMenu;
	public CanvasGroup ScoreMatchCanvas;
	public Text ScoreMatchOpp;
	public Text ScoreMatchYou;
	public Text ScoreMatchNameOpp;
	public Text ScoreMatchNameYou;
	public Text ScoreMatchTimer;
	
	public GameObject ScorePracticeMenu;
	public CanvasGroup ScorePracticeCanvas;
	public Button ScoreRematch;
	public CanvasGroup ScoreRematchCanvas;
	public RectTransform[] ScorePracticeBoxes;
	/// <summary>
	/// ScorePracticeBoxCanvases is private and unserialized, unlike the Inspector-filled
	/// ScorePracticeBoxes array before it, so it starts null.
	/// </summary>
	private CanvasGroup[] ScorePracticeBoxCanvases;
	public Text ScorePracticeProgress;
	public Image ScorePracticeFill;
	public Text ScorePracticeSession;
	public Text ScoreCash;
	public Text ScoreDiamonds;
	public Text ScoreMedals;
	public Text ScoreTrophies;

	//Skills
	public GameObject SkillsMenu;
	public Button[] SkillRows;
	public Sprite[] SkillSprites;
	public Image[] SkillImages;
	public Image[] SkillOutlines;
	public Image[] SkillRowSolids;
	public Image[] SkillRowFills;
	public Text[] SkillRowTimers;
	public Text[] SkillRowTitles;
	public Text[] SkillRowDescriptions;
	public Text[] SkillRowDurations;
	public Text[] SkillRowCooldowns;
	public Text[] SkillRowRequirements;
	public CanvasGroup[] SkillRowTimeCanvases;
	
	//Stadium
	public GameObject StadiumMenu;
	public Transform StadiumRowParent;
	public Button[] StadiumPurchaseButtons;

	//Store
	public GameObject StoreMenu;
	public GameObject StoreVideoRow;
	public GameObject StoreNotificationVideo;
	public Text StoreVideoRowName;
	public Image StoreVideoRowSprite;
	public Text StoreSaleBanner;
	public GameObject[] StoreIAPNotifications;
	public Transform StoreRowParent;
	public Text[] StoreIAPTitles;
	public Text[] StoreIAPCosts;
	public Text[] StoreIAPDescriptions;
	public GameObject StoreRowRate;
	public Text StoreRateDescription;
	public GameObject StoreRowFacebook;
	public Text StoreFacebookDescription;
	public Text StoreRateTitle;
	public Text StoreFacebookTitle;
	public Text StoreTwitterTitle;
	public GameObject StoreRowTwitter;
	public Text StoreTwitterDescription;
	public Button StoreCashButton;
	public Text StoreCashCost;
	public Text StoreCashValue;
	public Text StoreCashName;
	public Button StoreDoublerButton;
	public Text StoreDoublerCost;
	public Text StoreDoublerValue;
	public CanvasGroup StoreDoublerCanvas;
	public Button StoreRefreshButton;
	public Text StoreRefreshCost;
	public Text StoreRefreshValue;
	public CanvasGroup StoreRefreshCanvas;

	//The Canvas
	public Canvas TheCanvas;

	//Versus 
	public GameObject VersusMenu;
	public GameObject VersusPlayoffs;
	public GameObject VersusMatchup;
	public Text VersusWeek;
	public CanvasGroup VersusCanvas;
	public Image VersusLoading;
	public Sprite VersusLoadingSpriteWeek;
	public Sprite VersusLoadingSpritePlayoffs;
	public Sprite VersusLoadingSpriteChampionship;
	public Text VersusLoadingTitle;
	public Text VersusLoadingMatches;
	public Image VersusIconYou;
	public Text VersusNameYou;
	public Text VersusNameCrewYou;
	public Image VersusIconOpp;
	public Text VersusNameOpp;
	public Text VersusNameCrewOpp;
	
	
	//Dynamic Element Handling
	private Vector2 Wobble;
	private Vector2 Shake;
	
	//Persistent Data
		//Data Instantiation
	[NonSerialized]
	public static Dictionary<string, CivObj> civData; //This dictionary controls data that persists between sessions
	private List<CivObj> resourceData;     //This list controls data that resets between sessions
	private List<CivObj> statData;         //This list controls stats
	/// <summary>
	/// offenseData and defenseData are static. They are shared by every Game instance and keep
	/// their contents when a new component is created, unlike the per-instance opponent lists
	/// declared after them.
	/// </summary>
	[NonSerialized]
	public static List<CivObj> offenseData;//This controls offensive skills 
	[NonSerialized]
	public static List<CivObj> defenseData;//This controls defensive skills
	private List<CivObj> offenseDataOpp;   //This controls offensive skills for your opponent, so you can see how they are doing while you are playing/beating them
	private List<CivObj> defenseDataOpp;   //This controls defensive skills for your opponent, so you can see how they are doing while you are playing/beating them
	private List<CivObj> MatchDefenders;   //This object contains the list of defensive data for players in your match.  It needs to be regenerated every match.
	
		//Spawning and Motion Data
	private Vector3 StartingPosition;
	/// <summary>
	/// SkillAmounts and SkillActive are static, while SkillDurations, SkillCooldowns, SkillReqs and
	/// SkillDates belong to each instance. All of them start null.
	/// </summary>
	[NonSerialized]
	public static int[] SkillAmounts; 
	private int[] SkillDurations;
	private int[] SkillCooldowns;
	[NonSerialized]
	public static bool[] SkillActive;
	private Req[] SkillReqs;
	/// <summary>
	/// Pickups, PickupValues and PickupsLive are private arrays, none serialized, and each is null
	/// until allocated. PickupsIndex starts at 0.
	/// </summary>
	private GameObject[] Pickups;
	private Super[] PickupValues;		
	private int PickupsIndex;
	private bool[] PickupsLive;
	/// <summary>
	/// NumberOfSignRows and NumberOfStadiumUpgrades both start at 8. Because they are private, the
	/// Inspector cannot change them.
	/// </summary>
	private int NumberOfSignRows = 8;
	private int NumberOfStadiumUpgrades = 8;
	
	//Achievements
	/// <summary>
	/// Holds one entry per achievement. Its length sets how many AchievementsRow entries are read,
	/// and AchievementsSeen needs at least as many.
	/// </summary>
	private string[] AchievementsSuffixes;
	private bool[] AchievementsSeen;
	private float RainX;
	private float SnowX;
	private float OpponentOffset;
	private float LastTouchTime;
	private bool DismissActive;
	/// <summary>
	/// VerticalLook starts at -0.55f. The f suffix makes the literal a float; a bare decimal
	/// literal is a double and would not compile when assigned to a float field.
	/// </summary>
	private float VerticalLook = -0.55f;
	private Super It;

	//Positions
	[NonSerialized]
	public static int OffensePositionIndex;
	/// <summary>
	/// OffensePositionIndex and DefensePositionIndex are static ints that start at 0 and are shared
	/// across instances.
	/// </summary>
	[NonSerialized]
	public static int DefensePositionIndex;

	//Massive string approach to saving
	private StringBuilder SavePiece;
	/// <summary>
	/// SaveCounter starts at 0. SavePiece, declared just above, has no initializer, so the
	/// StringBuilder is null until constructed.
	/// </summary>
	private int SaveCounter;
	
	//Used after verifying purchases for IAP's
	[NonSerialized]
	public static int ReVerifySubtraction;
	private ParticleSystem ThePart;
	/// <summary>
	/// FirstSpawn, FirstSpawnOpp and FirstLoad are the only bool fields in the class initialized to
	/// true. Every other bool, instance or static, starts false.
	/// </summary>
	private bool FirstSpawn = true;
	private bool FirstSpawnOpp = true;
	private int BallIndex;
	private bool OppBalOnTee;
	private int BallIndexOpp;
	private Super ProgressRemaining;
	private int KicksSinceCash;
	private Super KickPointsThisTick;
	private bool FirstLoad = true;
	/// <summary>
	/// WeeksInYear is 20 and PlayoffWeeks is 4, both private and fixed in code.
	/// </summary>
	private int WeeksInYear = 20;
	private int PlayoffWeeks = 4;
	private bool SessionTransitioning;
	/// <summary>
	/// OpponentFound, InGame and StartingGame are static bools. They start false but, unlike
	/// instance fields, are not reset when a new Game component is created.
	/// </summary>
	[NonSerialized]
	public static bool OpponentFound;
	private Super ScoreYou;
	private Super ScoreOpp;
	private float MatchTimeRemaining;
	/// <summary>
	/// MatchLength is 30 while MatchTimeRemaining starts at 0. A C# field initializer cannot read
	/// another instance field, so a start value based on MatchLength has to be assigned in code.
	/// </summary>
	private float MatchLength = 30;
	private bool UseBot;
	private int OpponentSide;
	private int GameOverPayoutDiamondsValue;
	private int GameOverPayoutTrophiesValue;
	private int GameOverPayoutMedalsValue;
	private bool WatchingVideo;
	private CivObj VisiblePlayer;
	private Super[] SignNameCosts;
	private int[] SignNameDiamondCosts;
	/// <summary>
	/// The five AllowedWeek values step down by one, from CrewAllowedWeek at 7 to
	/// DefenseAllowedWeek at 3.
	/// </summary>
	private int CrewAllowedWeek = 7;
	private int StoreAllowedWeek = 6;
	private int StadiumAllowedWeek = 5;
	private int PlaysAllowedWeek = 4;
	private int DefenseAllowedWeek = 3;
	private Super YourPointsThisTick;
	private int SaleTimeRemaining;
	private int TimeSinceLastAd;
	private int CashNotificationCounter;
	private bool StoreVideoCash;
	/// <summary>
	/// StoreVideoTrigger is 480 and StoreVideoCounter starts at 0.
	/// </summary>
	private int StoreVideoTrigger = 480;
	private int StoreVideoCounter;
	private Super KickPointsLastTick;
	private Super SmoothKicksPerSecond;
	/// <summary>
	/// CashDropsPerLevel is 20. It is a mutable private field, not a const, so code can reassign
	/// it.
	/// </summary>
	private int CashDropsPerLevel = 20;
	/// <summary>
	/// SkillDates starts null. Once allocated, each slot holds DateTime.MinValue until set, because
	/// that is the default value of the DateTime struct.
	/// </summary>
	private System.DateTime[] SkillDates;
	[NonSerialized]
	public static bool InGame;
	[NonSerialized]
	public static bool StartingGame;
	/// <summary>
	/// Spare is a static Super, shared by every instance and not reset along with the component.
	/// </summary>
	[NonSerialized]
	public static Super Spare;
	/// <summary>
	/// Cost colors are RGBA, with each channel in the 0 to 1 range and alpha at 1 for all four.
	/// InsufficientCostColor is red-weighted (1, 0.3, 0.3). The sufficient variants are near-white,
	/// cyan-leaning (0.56, 0.95, 1) and yellow-green (0.84, 1, 0.49).
	/// </summary>
	private Color InsufficientCostColor = new Color(1.0f,0.3f,0.3f,1.0f);
	private Color SufficientCostColor = new Color(0.93f,0.93f,0.93f,1.0f);
	private Color SufficientCostColorDiamonds = new Color(0.56f,0.95f,1.0f,1.0f);
	private Color SufficientCostColorCash = new Color(0.84f,1.0f,0.49f,1.0f);
	private bool GoldBallOnStadiumMenu;
	private Crew[] CrewsWeekly;
	private Crew[] CrewsConquest;
	private Crew[] CrewsCareer;
	private bool ViewingSearchResults;
	private List<Crew> SearchedCrews;
	private List<Crew> ListedCrews;
	private List<Crew> UnfilledCrews;
	/// <summary>
	/// ReReportWeekly and ReReportCareer have no initializer and start at 0.
	/// </summary>
	private int ReReportWeekly;
	private int ReReportCareer;
	private bool NeedToSubtractCost;
	private Text InCrewYourCareer;
	private Text InCrewYourWeekly;
	/// <summary>
	/// LastCrewChatUpdate starts at 999, while LastConquestBoardUpdate and LastCareerBoardUpdate
	/// below start at 60. The other crew counters and ranks default to 0.
	/// </summary>
	private int LastCrewChatUpdate = 999;
	private List<Text> CrewChatMessageObjects;
	private List<string> CrewChatPlayers;
	private List<string> CrewChatMessages;
	private int CrewChatLastMessageID;
	private bool SeenCrewAdvanceWarningThisSession;
	private int LastConquestBoardUpdate = 60;
	private int LastCareerBoardUpdate = 60;
	private List<Crew> TopCrews;
	private int BoardToShow;
	private int LastConquestRank;
	private int LastCareerRank;
	private List<Crew> LastConquestMessage;
	private List<Crew> LastCareerMessage;
	private int ConquestSecondsRemaining;
	private bool CrewNameApproved;
	private bool CrewTagApproved;
	private int CrewCreateIconIndex;
	/// <summary>
	/// The crew kick, board, join and mine arrays are private and unserialized, so each is null
	/// until built in code.
	/// </summary>
	private Button[] CrewKickButtons;
	private Text[] CrewKickButtonTexts;
	private GameObject[] CrewBoardsRows;
	private Text[] CrewBoardsNumbers;
	private Text[] CrewBoardsNames;
	private Text[] CrewBoardsValues;
	private Image[] CrewBoardsValueBoxes;
	private Image[] CrewBoardsIcons;
	private Text[] CrewBoardsTags;
	private GameObject[] JoinCrewRows;
	private Text[] JoinCrewTops;
	private Text[] JoinCrewTops2;
	private Text[] JoinCrewNames;
	private Image[] JoinCrewIcons;
	private Text[] JoinCrewMembers;
	private Text[] JoinCrewCareer;
	private Text[] JoinCrewWeekly;
	private Text[] JoinCrewTags;
	private Image[] CrewMineMemberRows;
	private Text[] CrewMineMembersNames;
	private Text[] CrewMineMembersWeekly;
	private Text[] CrewMineMembersCareer;
	private bool StoreRatePressedYet;
	private bool StoreFacebookPressedYet;
	private bool StoreTwitterPressedYet;
	/// <summary>
	/// AsyncRaidDataGrabCounter and AsyncRaidIcon start at 0, the AsyncRaid strings start null, and
	/// the AsyncRaid flag starts false.
	/// </summary>
	private int AsyncRaidDataGrabCounter;
	private string AsyncRaidPlayerName;
	private string AsyncRaidCivName;
	private string AsyncRaidTag;
	private int AsyncRaidIcon;
	private bool AsyncRaid;
	private bool IsCritical;
	private int Combo;
}
