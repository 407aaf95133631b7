/*
 * Keeps the game's settings, progress, statistics and achievement flags in one lazily created
 * shared instance. Most of them are stored in Unity's PlayerPrefs under fixed string keys. Each
 * persisted property reads its key on get and returns a fixed default when the key is absent. On
 * set it writes the value and calls PlayerPrefs.Save, so the change is flushed straight away.
 * Booleans are stored as the ints 1 and 0, a few values are plain constants behind properties, and
 * the static compilation scheme and debug flag steer ad removal and the logging helpers.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GeneralSettings{
	
	[System.NonSerialized]
	private static GeneralSettings instance;
	
	/*Configuration of Compilation */
	[System.Serializable]
	public enum CompilationScheme{
		IOS_STANDARD,
		IOS_HD,
		ANDROID_NO_ADS,
		ANDROID_STANDARD_ADS,
		ANDROID_CHINESE_ADS
	}
	
	/*-INSERT IN XCODE WHEN COMPILING-*/
	/*-IOS STANDARD, ANDROID NO ADS and ANDROID STANDARD ADS-*/
	[System.NonSerialized]
	[HideInInspector]
	public static CompilationScheme compilationScheme = CompilationScheme.IOS_STANDARD;              
	
	[HideInInspector]
	public string aldeniaMoreGamesUrl = "http://list.moregames.example/android?language=en&tag=moregames" ;
	[HideInInspector]
	public string aldeniaScoreUrl = "https://play.google.com/store/apps/details?id=com.renlevo.stormgunnerpro";
	
	//RevMobAds
	public Dictionary<string,string> revMobAppIDs = new Dictionary<string,string>();
	/// <summary>
	/// These ad fields are ordinary instance fields rather than PlayerPrefs entries, so each
	/// process start begins from these initial values.
	/// </summary>
	public bool shouldShowRevMobAd = true;
	public float timeWhenAdLastShown = 0;
	public float timeWhenBannerAdLastShown = 0;
	/// <summary>
	/// Fixed intervals exposed read-only through TimeBetweenAds, TimeBetweenBannerAds and
	/// TimeShowingBannerAds.
	/// </summary>
	private readonly float timeBetweenAds = 30;
	private readonly float timeBetweenBannerAds = 60;
	private readonly float timeShowingBannerAds = 5;
	
	/// <summary>
	/// PlayerPrefs key names. Renaming one leaves values saved under the old name unreachable, and
	/// its getter then falls back to its default for existing players.
	/// </summary>
	private string AUDIO_KEY = "audio";
	private string MUSIC_KEY = "music";
	private string BLOOD_KEY = "redBlood";
	private string LEFTHANDED_KEY = "leftHanded";
	private string BEGINNERMODE_KEY = "beginnerMode";
	private string ENDLESSSCORE_KEY = "endlessScore";
	private string ENDLESSTIME_KEY = "endlessTime";
	
	private string TOTALTIME_KEY = "totalTime";
	private string TOTAL_LAUNCHES_KEY = "totalLaunches";
	
	private string ASKFORREVIEW_OK_PRESSED_KEY = "askForReviewOKPressed";
	private string ASKFORREVIEW_LAST_SHOWN_TIME_KEY = "askForReviewLastShownTime";
	
	private string REACHEDLEVEL_KEY = "reachedLevel";
	private string TUTORIAL_KEY = "tutorialDone";
	
	private string STATS_TIMEPLAYED_KEY = "statsTimePlayed";
	private string LITTLE_TIME_ACHIEVEMENT_KEY = "statsLittleTimePlayedAchievement";
	private string BIG_TIME_ACHIEVEMENT_KEY = "statsBigTimePlayedAchievement";

	private string STATS_SOLDIERS_KILLED_KEY = "statsSoldiersKilled";
	private string LITTLE_KILLS_ACHIEVEMENT_KEY = "statsLittleKillsAchievement";
	private string BIG_KILLS_ACHIEVEMENT_KEY = "statsBigKillsAchievement";

	private string SLEDGEHAMMER_ACHIEVEMENT_KEY = "trollSeldgAchievement";
	private string TANK_AK_ACHIEVEMENT_KEY = "tankAKLoolAchievement";
	private string TANK_MG_ACHIEVEMENT_KEY = "tankMGGYAYAYAchievement";
	private string HEALTHY_BUDDY_ACHIEVEMENT_KEY = "healthyBuddyAchievement";
	private string UNTOUCHABLE_ACHIEVEMENT_KEY = "untouchableAchievement";
	private string STEEL_ACHIEVEMENT_KEY = "steelAchievement";
	private string SHOOTER_ACHIEVEMENT_KEY = "shooterAchievement";
	private string PEACEMAKER_ACHIEVEMENT_KEY = "peacemakerAchievement";
	private string SNIPER_ACHIEVEMENT_KEY = "snippppperAchievement";
	private string LOOSER_ACHIEVEMENT_KEY = "looserAchievement";
	private string TUTORIAL_COMPLETED_KEY = "tutorialCompleted";

	// Beginner type implementation
	private string FIRST_TIME_WITH_MG_KEY = "firstTimeWithMG";
	private string FIRST_TIME_WITH_BZ_KEY = "firstTimeWithBZ";

	private readonly string version = "1.3.1";
	
	public readonly string tapgageInterstitialAdSlotId = "TAPGAGE_INTERSTITIAL_SLOT_ID";
	private readonly string tapgageOfferWallSlotId = "TAPGAGE_OFFERWALL_SLOT_ID";
	/// <summary>
	/// Exposed through TotalNumberOfLevels and MaxStarNumber. Neither value is enforced by the
	/// level score or star setters in this class.
	/// </summary>
	private readonly int totalNumberOfLevels = 16;
	private readonly int maxStarNumber = 3;
	
	public GA gameAnalyticsScript;
	
	private readonly string PAD_SENSITIVITY_KEY = "padSensitivity";
	
	/// <summary>
	/// In-memory cache for PadSensitivity. A value of 0 or less means nothing is cached, which is
	/// why ResetTempPadSensitivity sets it back to 0.
	/// </summary>
	private float tempPadSensitivity = 0;
	
	/* REVMOB */
	private string TIMES_REVMOB_SHOWN_KEY = "timesRevMobShown";
	[HideInInspector]
	public readonly int maxTimesRevMobShown = 20;
	
	/* MOVUP */
	[HideInInspector]
	public readonly int maxTimesmovUpShown = 20;
	/// <summary>
	/// Kept only in memory, unlike TimesRevMobShown, which is saved to PlayerPrefs and survives
	/// restarts.
	/// </summary>
	[HideInInspector]
	public int timesmovUpShown = 0;
	
	/* BANNER */
	[HideInInspector]
	public readonly float bannerAdDuration = 20f;
	
	private string ARE_ADS_REMOVED_KEY = "areAdsRemoved";
	
	/// <summary>
	/// Gate for Log, LogWarning and LogError. While it is false, all three discard their messages.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	public static bool isDebugScheme = false;
	
	/// <summary>
	/// Creates the object on the first call and returns that same object on every later call. The
	/// private constructor makes this the only way to obtain one.
	/// </summary>
	public static GeneralSettings GetInstance(){
		if(instance == null)
			instance = new GeneralSettings();
		
		return instance;
	}
	
	/// <summary>
	/// Runs once, from GetInstance, putting both platform entries into the ID map so lookups by
	/// those two keys find a value.
	/// </summary>
	private GeneralSettings(){
		revMobAppIDs["Android"] = "REVMOB_ANDROID_APP_ID";
		revMobAppIDs["IOS"] = "REVMOB_IOS_APP_ID";
	}
	
	/// <summary>
	/// A missing key means audio is on. A stored 1 reads as true, and any other stored int, not
	/// only 0, reads as false.
	/// </summary>
	public virtual bool IsAudioEnabled{
		get{
				if(!PlayerPrefs.HasKey(AUDIO_KEY))
					return true;
				return PlayerPrefs.GetInt(AUDIO_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(AUDIO_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Same encoding as IsAudioEnabled, and it also defaults to true when nothing is saved.
	/// </summary>
	public virtual bool IsMusicEnabled{
		get{
				if(!PlayerPrefs.HasKey(MUSIC_KEY))
					return true;
				return PlayerPrefs.GetInt(MUSIC_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(MUSIC_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsRedBloodEnabled{
		get{
				if(!PlayerPrefs.HasKey(BLOOD_KEY))
					return true;
				return PlayerPrefs.GetInt(BLOOD_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(BLOOD_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Unlike audio, music, blood and beginner mode, left-handed defaults to false when the key is
	/// absent.
	/// </summary>
	public virtual bool IsLeftHandedEnabled{
		get{
				if(!PlayerPrefs.HasKey(LEFTHANDED_KEY))
					return false;
				return PlayerPrefs.GetInt(LEFTHANDED_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(LEFTHANDED_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	public virtual bool IsBeginnerModeEnabled{
		get{
				if(!PlayerPrefs.HasKey(BEGINNERMODE_KEY))
					return true;
				return PlayerPrefs.GetInt(BEGINNERMODE_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(BEGINNERMODE_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// The setter overwrites unconditionally, so keeping the higher of the old and new score is
	/// left to the caller.
	/// </summary>
	public virtual int EndlessHighscore{
		get{
				if(!PlayerPrefs.HasKey(ENDLESSSCORE_KEY))
					return 0;
				
				return PlayerPrefs.GetInt(ENDLESSSCORE_KEY);
			}
		set{
				PlayerPrefs.SetInt(ENDLESSSCORE_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual int EndlessHighSurvivalTime{
		get{
				if(!PlayerPrefs.HasKey(ENDLESSTIME_KEY))
					return 0;
				
				return PlayerPrefs.GetInt(ENDLESSTIME_KEY);
			}
		set{
				PlayerPrefs.SetInt(ENDLESSTIME_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Builds a per-level key: level 3 gives "level3Score". Each level has its own PlayerPrefs
	/// entry.
	/// </summary>
	private string GetLevelHighScoreKey(int level){
		return "level"+level+"Score";
	}
	
	/// <summary>
	/// Returns 0 when no score was saved for that level. The level number is not checked against
	/// TotalNumberOfLevels.
	/// </summary>
	public virtual int GetLevelHighScore(int level){
			string levelHighScoreKey = GetLevelHighScoreKey(level);
				
			if(!PlayerPrefs.HasKey(levelHighScoreKey))
				return 0;
				
			return PlayerPrefs.GetInt(levelHighScoreKey);
	}
	
	public virtual void SetLevelHighScore(int level, int highScore){
			string levelHighScoreKey = GetLevelHighScoreKey(level);
				
			PlayerPrefs.SetInt(levelHighScoreKey, highScore);
			PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Level 3 gives "level3StarsAchieved", a key separate from the score key, so one level can
	/// hold both values.
	/// </summary>
	private string GetLevelStarsKey(int level){
		return "level"+level+"StarsAchieved";
	}
	
	public virtual int GetLevelStars(int level){
			string levelStarsKey = GetLevelStarsKey(level);
				
			if(!PlayerPrefs.HasKey(levelStarsKey))
				return 0;
				
			return PlayerPrefs.GetInt(levelStarsKey);
	}
	
	/// <summary>
	/// Stars are written as given, with no clamping to the range 0 to maxStarNumber.
	/// </summary>
	public virtual void SetLevelStars(int level, int stars){
			string levelStarsKey = GetLevelStarsKey(level);
				
			PlayerPrefs.SetInt(levelStarsKey, stars);
			PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Stored as an int under its own key, separate from the float StatsTimePlayed. Updating one
	/// does not change the other.
	/// </summary>
	public virtual int TotalTimePlayed{
		get{
				if(!PlayerPrefs.HasKey(TOTALTIME_KEY))
					return 0;
				return PlayerPrefs.GetInt(TOTALTIME_KEY);
			}
		set{
				PlayerPrefs.SetInt(TOTALTIME_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual int TotalLaunches{
		get{
				if(!PlayerPrefs.HasKey(TOTAL_LAUNCHES_KEY))
					return 0;
				return PlayerPrefs.GetInt(TOTAL_LAUNCHES_KEY);
			}
		set{
				PlayerPrefs.SetInt(TOTAL_LAUNCHES_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool AskForReviewOkPressed{
		get{
				if(!PlayerPrefs.HasKey(ASKFORREVIEW_OK_PRESSED_KEY))
					return false;
				return PlayerPrefs.GetInt(ASKFORREVIEW_OK_PRESSED_KEY) == 1 ? true : false;
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(ASKFORREVIEW_OK_PRESSED_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Stored as a float and returns 0 when no time has been saved yet.
	/// </summary>
	public virtual float AskForReviewLastShownTime{
		get{
				if(!PlayerPrefs.HasKey(ASKFORREVIEW_LAST_SHOWN_TIME_KEY))
					return 0;
				return PlayerPrefs.GetFloat(ASKFORREVIEW_LAST_SHOWN_TIME_KEY);
			}
		set{
				PlayerPrefs.SetFloat(ASKFORREVIEW_LAST_SHOWN_TIME_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	/*Level 1000: No need to do anymore levels*/
	public virtual int MaxLevelReached{
		// Returns the constant 1000 without reading REACHEDLEVEL_KEY. A value passed to the setter
		// is saved but does not change what this getter reports.
		get{
			return 1000;
		}
		set{
				PlayerPrefs.SetInt(REACHEDLEVEL_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsTutorialDone{
		// Returns true without reading TUTORIAL_KEY. The setter still stores its value under that
		// key.
		get{
			return true;
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(TUTORIAL_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual float StatsTimePlayed{
		get{
				if(!PlayerPrefs.HasKey(STATS_TIMEPLAYED_KEY))
					return 0;
				return PlayerPrefs.GetFloat(STATS_TIMEPLAYED_KEY);
			}
		set{
				PlayerPrefs.SetFloat(STATS_TIMEPLAYED_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Achievement flags from here on share one pattern: they are false until set, and true is
	/// stored as 1 so the flag persists across launches.
	/// </summary>
	public virtual bool IsLittleTimeAchievementReported{
		get{
				if(!PlayerPrefs.HasKey(LITTLE_TIME_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(LITTLE_TIME_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(LITTLE_TIME_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsBigTimeAchievementReported{
		get{
				if(!PlayerPrefs.HasKey(BIG_TIME_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(BIG_TIME_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(BIG_TIME_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual int StatsSoldiersKilled{
		get{
				if(!PlayerPrefs.HasKey(STATS_SOLDIERS_KILLED_KEY))
					return 0;
				return PlayerPrefs.GetInt(STATS_SOLDIERS_KILLED_KEY);
			}
		set{
				PlayerPrefs.SetInt(STATS_SOLDIERS_KILLED_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsLittleKillsAchievementReported{
		get{
				if(!PlayerPrefs.HasKey(LITTLE_KILLS_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(LITTLE_KILLS_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(LITTLE_KILLS_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsBigKillsAchievementReported{
		get{
				if(!PlayerPrefs.HasKey(BIG_KILLS_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(BIG_KILLS_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(BIG_KILLS_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Same pattern as the time and kill flags. Each property below reads and writes only its own
	/// key.
	/// </summary>
	public virtual bool IsSledgehammerReported{
		get{
				if(!PlayerPrefs.HasKey(SLEDGEHAMMER_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(SLEDGEHAMMER_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(SLEDGEHAMMER_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsTankDestroyedByAKReported{
		get{
				if(!PlayerPrefs.HasKey(TANK_AK_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(TANK_AK_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(TANK_AK_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsTankDestroyedMGReported{
		get{
				if(!PlayerPrefs.HasKey(TANK_MG_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(TANK_MG_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(TANK_MG_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsHealthyBuddyReported{
		get{
				if(!PlayerPrefs.HasKey(HEALTHY_BUDDY_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(HEALTHY_BUDDY_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(HEALTHY_BUDDY_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsUntouchableReported{
		get{
				if(!PlayerPrefs.HasKey(UNTOUCHABLE_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(UNTOUCHABLE_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(UNTOUCHABLE_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsStealReported{
		get{
				if(!PlayerPrefs.HasKey(STEEL_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(STEEL_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(STEEL_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsShooterReported{
		get{
				if(!PlayerPrefs.HasKey(SHOOTER_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(SHOOTER_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(SHOOTER_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsPeacemakerReported{
		get{
				if(!PlayerPrefs.HasKey(PEACEMAKER_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(PEACEMAKER_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(PEACEMAKER_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsSniperReported{
		get{
				if(!PlayerPrefs.HasKey(SNIPER_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(SNIPER_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(SNIPER_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsLooserReported{
		get{
				if(!PlayerPrefs.HasKey(LOOSER_ACHIEVEMENT_KEY))
					return false;
				return PlayerPrefs.GetInt(LOOSER_ACHIEVEMENT_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(LOOSER_ACHIEVEMENT_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}

	/// <summary>
	/// Reads its own key, unlike IsTutorialDone, so this is the tutorial flag here whose getter
	/// reflects what was stored.
	/// </summary>
	public virtual bool IsTutorialCompleted{
		get{
			if(!PlayerPrefs.HasKey(TUTORIAL_COMPLETED_KEY))
					return false;
				return PlayerPrefs.GetInt(TUTORIAL_COMPLETED_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(TUTORIAL_COMPLETED_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Fixed answers with no device inspection: every device is treated as a tablet or desktop and
	/// as not old.
	/// </summary>
	public virtual bool IsTabletOrDesktopComputer{
		get{
			return true;
			}
	}
	
	public virtual bool IsOldDevice{
		get{
				return false;
			}
	}
	
	public virtual float TimeBetweenAds{
		get{
				return this.timeBetweenAds;
			}
	}
	
	public virtual float TimeBetweenBannerAds{
		get{
				return this.timeBetweenBannerAds;
			}
	}
	
	public virtual float TimeShowingBannerAds{
		get{
				return this.timeShowingBannerAds;
			}
	}
	
	/// <summary>
	/// Defaults to true, so a player with no saved entry counts as a first-time user of this weapon
	/// until the setter stores false.
	/// </summary>
	public virtual bool IsFirstTimeWithMG{
		get{
				if(!PlayerPrefs.HasKey(FIRST_TIME_WITH_MG_KEY))
					return true;
				return PlayerPrefs.GetInt(FIRST_TIME_WITH_MG_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(FIRST_TIME_WITH_MG_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual bool IsFirstTimeWithBZ{
		get{
				if(!PlayerPrefs.HasKey(FIRST_TIME_WITH_BZ_KEY))
					return true;
				return PlayerPrefs.GetInt(FIRST_TIME_WITH_BZ_KEY) == 1 ? true : false; 
			}
		set{
				int activateValue = value == true ? 1 : 0;
				PlayerPrefs.SetInt(FIRST_TIME_WITH_BZ_KEY, activateValue);
				PlayerPrefs.Save();
			}
	}
	
	public virtual string Version{
		get{
				return this.version;
			}
	}

	public virtual string TapgageInterstitialAdSlotId{
		get{
				return this.tapgageInterstitialAdSlotId;
			}
	}
	
	public virtual string TapgageOfferWallSlotId{
		get{
				return this.tapgageOfferWallSlotId;
			}
	}
	
	public virtual int TotalNumberOfLevels{
		get{
				return this.totalNumberOfLevels;
			}
	}
	
	public virtual int MaxStarNumber{
		get{
				return this.maxStarNumber;
			}
	}
	
	/// <summary>
	/// Clears only the in-memory cache, which forces the next PadSensitivity get to reload from
	/// PlayerPrefs.
	/// </summary>
	public virtual void ResetTempPadSensitivity(){
		tempPadSensitivity = 0;
	}
	
	/// <summary>
	/// GetInt with a default of 0 gives the same result as the HasKey checks used in the other
	/// getters.
	/// </summary>
	public virtual int TimesRevMobShown{
		get{
			return PlayerPrefs.GetInt(TIMES_REVMOB_SHOWN_KEY, 0);
			}
		set{
				PlayerPrefs.SetInt(TIMES_REVMOB_SHOWN_KEY, value);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Reads PlayerPrefs at most once while the cached value is positive. Example: with no saved
	/// key, the first get returns 1 and caches it. After the setter stores 1.5, gets return 1.5
	/// from memory until a reset, when the next get reloads 1.5.
	/// </summary>
	public virtual float PadSensitivity{
		get{
				if(tempPadSensitivity > 0)
					return tempPadSensitivity;

				// A stored value of 0 or less is returned but fails the positive check above, so
				// every later get reads PlayerPrefs again.
				if(PlayerPrefs.HasKey(PAD_SENSITIVITY_KEY))
					tempPadSensitivity = PlayerPrefs.GetFloat(PAD_SENSITIVITY_KEY);
				else
					return tempPadSensitivity = 1f;
				return tempPadSensitivity;
			}
		// Updates the cache before saving, so the next get returns the new value without reading
		// PlayerPrefs.
		set{
				tempPadSensitivity = value;
				PlayerPrefs.SetFloat(PAD_SENSITIVITY_KEY, tempPadSensitivity);
				PlayerPrefs.Save();
			}
	}
	
	/// <summary>
	/// Ads count as removed if the stored flag is 1 or the scheme is ANDROID_NO_ADS. Example:
	/// IOS_STANDARD with no key gives false, while ANDROID_NO_ADS gives true whatever is stored.
	/// </summary>
	public virtual bool AreAdsRemoved{
		get{
				if(PlayerPrefs.HasKey(ARE_ADS_REMOVED_KEY)){
					if(PlayerPrefs.GetInt(ARE_ADS_REMOVED_KEY) == 1)
						return true;
				}
				if (compilationScheme == CompilationScheme.ANDROID_NO_ADS){
					return true;
				}
				
				return false;
				
			}
		set{
				// Under ANDROID_NO_ADS or ANDROID_CHINESE_ADS the setter writes nothing, so the
				// getter keeps returning its previous result in those schemes.
				if(compilationScheme != CompilationScheme.ANDROID_NO_ADS && compilationScheme != CompilationScheme.ANDROID_CHINESE_ADS){
					int activateValue = value == true ? 1 : 0;
					PlayerPrefs.SetInt(ARE_ADS_REMOVED_KEY, activateValue);
					PlayerPrefs.Save();
				}
			}
	}
	

	/// <summary>
	/// Static, so callers need no instance. Messages reach the Unity console only while
	/// isDebugScheme is true.
	/// </summary>
	public static void Log(object message){
		if(isDebugScheme)
			Debug.Log(message);
			
	}

	/// <summary>
	/// Same gate as Log, sending output through the warning channel.
	/// </summary>
	public static void LogWarning(object message){
		if(isDebugScheme)
			Debug.LogWarning(message);
			
	}

	/// <summary>
	/// Same gate as Log, sending output through the error channel.
	/// </summary>
	public static void LogError(object message){
		if(isDebugScheme)
			Debug.LogError(message);
			
	}
}
