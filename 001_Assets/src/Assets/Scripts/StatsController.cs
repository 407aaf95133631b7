/*
 * Tracks play statistics, unlocks achievements and submits scores through Unity's Social API, and
 * shows a queued banner for each unlock or new level highscore. Report methods check a flag or
 * record persisted in GeneralSettings and update it. They then call Social and push an entry onto
 * two parallel lists of IDs and display texts. Each frame Update runs UpdateAchievements, which
 * times the head entry and drops it after achievementLapse, while OnGUI draws that head entry as
 * long as isShowingAchievement is set. Awake must run before any report: it localizes the names,
 * fills the level leaderboard IDs, sizes the banner and fetches the settings the report methods
 * read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]public partial class StatsController : MonoBehaviour
{
	// achievements and stats listeners
	public float littleTimePlayedAchievementTime = 6000f;
	public float bigTimePlayedAchievementTime = 60000f;
	/// <summary>
	/// Kill thresholds compared against settings.StatsSoldiersKilled; they are integer divisors for
	/// the progress percentage, so a zero here makes CheckSoldierKillsAchievements throw
	/// DivideByZeroException.
	/// </summary>
	public int littleKillsAchievementKills = 100;
	public int bigKillsAchievementKills = 1000;
	public int healthyBuddyLevel = 2;
	public int untouchableLevel = 6;
	public int steelLevel = 10;
	public float shooterRatio = 0.6f;
	public float sniperRatio = 0.95f;
	public float peacemakerRatio = 0.2f;
	public float looserTime = 60;
	/// <summary>
	/// Full-width strip at the top of the GUI area, hudNotificationHeight of the screen height
	/// tall; computed once in Awake from the screen size at that moment.
	/// </summary>
	private Rect hudNotificationRect;
	public GUISkin hudNotificationSkin;
	public float hudNotificationHeight = 0.2f;
	/// <summary>
	/// The banner starts at this scale and shrinks toward 1 during the show phase of
	/// DrawNotifications.
	/// </summary>
	public float hudNotificationMaxScale = 8.0f;
	public float hudNotificationMaxMove = 0.5f;
	public float hudNotificationHideLapse = 2.0f;
	/// <summary>
	/// Seconds the banner stays at full size between the show phase and the fade-out, counted after
	/// hudNotificationShowLapse.
	/// </summary>
	public float hudNotificationLapse = 3.0f;
	public float hudNotificationShowLapse = 2.0f;
	// achievement is shown for 2 seconds
	public float achievementLapse = 2f;
	/// <summary>
	/// Set by UpdateAchievements; DrawNotifications draws nothing while it is false.
	/// </summary>
	private bool isShowingAchievement = false;
	/// <summary>
	/// English defaults replaced by l18n.Get in Awake; AchText prefixes every queued achievement
	/// notification.
	/// </summary>
	private string AchText = "Achievement";
	private string UnlockedText = "unlocked";
	private string OfflineUserText = "The user is offline!";
	
	/// <summary>
	/// Platform achievement identifiers; each one is paired with the matching Name...Text field in
	/// its Report...Achievement method.
	/// </summary>
	private string IDLooser = "grp.1708482";
	private string IDPeaceMaker = "grp.1708492";
	private string IDSniper = "grp.1708502";
	private string IDShooter = "grp.1708512";
	private string IDHealthyBuddy = "grp.1708522";
	private string IDUntouchable = "grp.1708532";
	private string IDSteelSoldier = "grp.1708542";
	private string IDSteelAgainstSteel = "grp.1708552";
	private string IDPerfectShot = "grp.1708562";
	private string IDSledgeHammer = "grp.1708572";
	private string IDPrivate = "grp.1708582";
	private string IDGeneral = "grp.1708592";
	private string IDHundredKills = "grp.1708602";
	private string IDThousandKills = "grp.1708612";
	/// <summary>
	/// Leaderboard IDs for levels 1 to 12, stored at index level-1 and filled in Awake.
	/// </summary>
	private string[] IDLevelScore = new string[12];
	private string IDEndlessScore = "grp.1198007";
	private string IDEndlessTime = "grp.1198017";
	private string IDGlobalScore = "grp.1198027";

	/// <summary>
	/// Display names, set in English by the constructor and replaced with their localized text in
	/// Awake.
	/// </summary>
	private string NameLooserText;
	private string NamePeaceMakerText;
	private string NameSniperText;
	private string NameShooterText;
	private string NameHealthyBuddyText;
	private string NameUntouchableText;
	private string NameSteelSoldierText;
	private string NameSteelAgainstSteelText;
	private string NamePerfectShotText;
	private string NameSledgeHammerText;
	private string NamePrivateText;
	private string NameGeneralText;
	private string NameHundredKillsText;
	private string NameThousandKillsText;

	private GeneralSettings settings;

	private L18n l18n;

	// reference to trigger achievement
	List<String> currentAchievementIDs=new List<String>();
	List<String> currentAchievementNames=new List<String>();
	/// <summary>
	/// Start of the current notification in real seconds, so the timing ignores Time.timeScale; it
	/// drives both the display lapse and the banner animation.
	/// </summary>
	private float achievementTimeStamp;
	/// <summary>
	/// Tells UpdateAchievements to restart the timer when the next queued entry becomes the head.
	/// </summary>
	private bool isNewAchievement;

	private FontManager fonts;

	/// <summary>
	/// Kills counted during this component's lifetime; they reach the persisted total only in
	/// OnDestroy.
	/// </summary>
	private int soldiersKilled=0;

	/// <summary>
	/// English defaults are set here so that Awake can pass them through l18n.Get.
	/// </summary>
	public StatsController()
	{
		NameLooserText = "Looser"; NamePeaceMakerText = "Peace Maker"; NameSniperText = "Sniper"; NameShooterText = "Shooter"; 
		NameHealthyBuddyText = "Healthy Buddy"; NameUntouchableText = "The Untouchable"; NameSteelSoldierText = "Steel Soldier"; 
		NameSteelAgainstSteelText = "Steel Against Steel"; NamePerfectShotText = "A Perfect Shot"; 
		NameSledgeHammerText = "Crack a Nut with a Sledgehammer"; NamePrivateText = "Private";  
		NameGeneralText = "General"; NameHundredKillsText = "100 KOs"; NameThousandKillsText = "1K KOs";
	}

	#region achievements

	/// <summary>
	/// Queues the ID and the prefixed display text, then reports the achievement as 100 percent
	/// complete; the Social callback only logs the outcome, so a failed report is not retried.
	/// </summary>
	public virtual void ReportAndShowAnAchievement(string AchievementID, string AchievementName)
	{
		achievementTimeStamp = Time.realtimeSinceStartup;
		currentAchievementIDs.Add(AchievementID);
		currentAchievementNames.Add( AchText + ": " + AchievementName.ToString());
		Social.ReportProgress(AchievementID, 100.0f, delegate(bool success) {
			GeneralSettings.Log( success ? "Reported progress successfully" : "Failed to report score");
		});
	}

	/// <summary>
	/// Draws the queue head in three phases keyed to the seconds since achievementTimeStamp: a zoom
	/// and fade-in lasting hudNotificationShowLapse, a steady phase lasting hudNotificationLapse,
	/// then a fade-out.
	/// </summary>
	public virtual void DrawNotifications()
	{
		float delta=Time.realtimeSinceStartup-achievementTimeStamp;
		GUISkin previousSkin=GUI.skin;
		float scale=0;
		float previousAlpha = GUI.color.a;
		GUI.skin=hudNotificationSkin;

		if (isShowingAchievement) {
			var txt=currentAchievementNames[0];

			// With hudNotificationShowLapse 2 and MaxScale 8, at delta 0.5 scale is 0.75, so the
			// label is drawn at 6x with alpha 0.25; from delta 1.75 the 1.0 floor holds the size
			// while alpha keeps rising toward 1.
			if (delta<=hudNotificationShowLapse){ // showing
				scale=1-delta/hudNotificationShowLapse;
				Vector2 scalePoint=new Vector2(hudNotificationRect.x+hudNotificationRect.width/2, 
				                               hudNotificationRect.y+hudNotificationRect.height/2);
				float scaleValue=Mathf.Max(hudNotificationMaxScale*scale, 1.0f);
				GUIUtility.ScaleAroundPivot(new Vector2(scaleValue, scaleValue), scalePoint);
				float newAlpha=1-scale;
				var newColor=GUI.color;
				newColor.a=newAlpha;
				GUI.color=newColor;
				GUI.Label(hudNotificationRect, txt);
			} else {
				if (delta<hudNotificationShowLapse+hudNotificationLapse){ // waiting
					GUI.Label(hudNotificationRect, txt);
				} else { // hiding
					// The fade-out also lasts hudNotificationShowLapse: with show 2 and lapse 3,
					// at delta 6 scale is 0.5 and alpha 0.5, and alpha reaches 0 at delta 7.
					scale=(delta-(hudNotificationShowLapse+hudNotificationLapse))/hudNotificationShowLapse;
					float moveValue=Screen.height*hudNotificationMaxMove;
					var newRect=hudNotificationRect;
					float newAlpha=1-scale;
					var newColor=GUI.color;
					newColor.a=newAlpha;
					GUI.color=newColor;
					GUI.Label(newRect, txt);
				}
			}
		}

		// Restores the skin and only the alpha of GUI.color, so the caller's tint stays as it was.
		GUI.skin=previousSkin;
		var color=GUI.color;
		color.a=previousAlpha;
		GUI.color=color;
	}


	/// <summary>
	/// Advances the queue once per frame. When an entry becomes the head its timer restarts, and
	/// after achievementLapse seconds it is removed with isShowingAchievement cleared, so the next
	/// entry starts on the following frame. With achievementLapse 2, an entry queued while the
	/// queue is empty shows from the next Update and is removed about 2 seconds later.
	/// </summary>
	public virtual void UpdateAchievements()
	{
		if (currentAchievementIDs.Count > 0) {
			isShowingAchievement=true;
			if (isNewAchievement){
				isNewAchievement=false;
				achievementTimeStamp=Time.realtimeSinceStartup;
			} else {
				if (Time.realtimeSinceStartup - achievementTimeStamp >= achievementLapse){
					currentAchievementIDs.RemoveAt(0);
					currentAchievementNames.RemoveAt(0);
					isNewAchievement=true;
					isShowingAchievement=false;
				} else {
					// still displaying , do nothing
				}
			}
		} else {
			// Empty queue: arm the timer reset for whichever entry arrives next.
			isShowingAchievement=false;
			isNewAchievement=true;
		}
	}

	#endregion

	/// <summary>
	/// Fetches FontManager, L18n and StatusController from the same GameObject and writes the big
	/// font into hudNotificationSkin's label style before localizing the texts.
	/// </summary>
	public virtual void Awake()
	{
		// get fonts
		fonts = (FontManager) GetComponent(typeof(FontManager));
		// hackish way to set font for achievement notification
		hudNotificationSkin.label.font = fonts.bigFont;
		hudNotificationSkin.label.font = fonts.bigFont;

		l18n = (L18n) GetComponent(typeof(L18n));
		AchText = l18n.Get(AchText);
		UnlockedText = l18n.Get(UnlockedText);
		OfflineUserText = l18n.Get(OfflineUserText);
		// achievements and stats names
		NameLooserText = l18n.Get(NameLooserText);
		NamePeaceMakerText = l18n.Get(NamePeaceMakerText);
		NameSniperText = l18n.Get(NameSniperText);
		NameShooterText = l18n.Get(NameShooterText);
		NameHealthyBuddyText = l18n.Get(NameHealthyBuddyText);
		NameUntouchableText = l18n.Get(NameUntouchableText);
		NameSteelSoldierText = l18n.Get(NameSteelSoldierText);
		NameSteelAgainstSteelText = l18n.Get(NameSteelAgainstSteelText);
		NamePerfectShotText = l18n.Get(NamePerfectShotText);
		NameSledgeHammerText = l18n.Get(NameSledgeHammerText);
		NamePrivateText = l18n.Get(NamePrivateText);
		NameGeneralText = l18n.Get(NameGeneralText);
		NameHundredKillsText = l18n.Get(NameHundredKillsText);
		NameThousandKillsText = l18n.Get(NameThousandKillsText);
		// Index i holds the leaderboard for level i+1, matching the IDLevelScore[level-1] lookup
		// in ReportMyScore.
		IDLevelScore[0]="grp.1198047";
		IDLevelScore[1]="grp.1198067";
		IDLevelScore[2]="grp.1198087";
		IDLevelScore[3]="grp.1198117";
		IDLevelScore[4]="grp.1198137";
		IDLevelScore[5]="grp.1198157";
		IDLevelScore[6]="grp.1198177";
		IDLevelScore[7]="grp.1198197";
		IDLevelScore[8]="grp.1198217";
		IDLevelScore[9]="grp.1198237";
		IDLevelScore[10]="grp.1198257";
		IDLevelScore[11]="grp.1198277";
		// init notification rect
		hudNotificationRect = ComputeHUDNotificationRect();
		// get settings
		settings = GeneralSettings.GetInstance();
		status = (StatusController) GetComponent(typeof(StatusController));
	}

	public virtual void Update()
	{
		// run update achievements in one single place
		UpdateAchievements();
	}

	/// <summary>
	/// Adds this lifetime's kills to the persisted total; CheckSoldierKillsAchievements reads only
	/// that total, so these kills count toward achievements only after this flush.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (soldiersKilled>0) {
			settings.StatsSoldiersKilled=settings.StatsSoldiersKilled+soldiersKilled;
		}
	}

	/// <summary>
	/// On a 1920x1080 screen with hudNotificationHeight 0.2 this is (0, 0, 1920, 216); GUI rects
	/// count y from the top.
	/// </summary>
	public virtual Rect ComputeHUDNotificationRect()
	{
		var AchievementHeight=hudNotificationHeight*Screen.height;
		return new Rect (0,0,Screen.width, AchievementHeight);
	}

	/// <summary>
	/// Stores and submits score only when it strictly beats the stored highscore for this 1-based
	/// level, and queues a Highscore notification shown in turn with the achievements. The global
	/// score is sent on every call. Returns whether a new record was set.
	/// </summary>
	public virtual bool ReportMyScore(int level, int score)
	{
		var isNewRecord=false;
		GeneralSettings.Log("myScore: "+(score));
		if (settings.GetLevelHighScore(level)<score) {
			settings.SetLevelHighScore(level, score);
			isNewRecord=true;
		}
		if (isNewRecord){
			// submit score for that level to the leaderboard
			if (level<=12) {
				Social.ReportScore(score, IDLevelScore[level-1], delegate(bool success) {
					GeneralSettings.Log( success ? "Reported score successfully" : "Failed to report score");
				});
				currentAchievementIDs.Add(IDLevelScore[level-1]);
				currentAchievementNames.Add("Highscore" + ": " + score.ToString());
			}
		}

		// Submit Global Finances Score to the leaderboard
		int totalGlobalFinances = 0; 
		// The global score is the sum of stored highscores for levels 1 through
		// TotalNumberOfLevels: highscores 100, 250 and 0 give 350.
		for (int x = 1; x <= settings.TotalNumberOfLevels; x++)
		{
			totalGlobalFinances = totalGlobalFinances + settings.GetLevelHighScore(x);
		}

		Social.ReportScore(totalGlobalFinances, IDGlobalScore, delegate(bool success) {
				GeneralSettings.Log( success ? "Reported score successfully" : "Failed to report score");
			});

		return isNewRecord;
	}

	/// <summary>
	/// Only a strictly higher score is stored and submitted, and no notification is queued; returns
	/// whether a new record was set.
	/// </summary>
	public virtual bool ReportMyEndlessScore(int score)
	{
		var isNewRecord=false;
		if (settings.EndlessHighscore<score) {
			GeneralSettings.Log("submitting Endless score");
			settings.EndlessHighscore=score;
			isNewRecord=true;

			Social.ReportScore(score, IDEndlessScore, delegate(bool success) {
					GeneralSettings.Log( success ? "Reported score successfully" : "Failed to report score");
				});
		}

		return isNewRecord;
	}

	/// <summary>
	/// Compares the float time against the stored record but stores and submits it truncated: 42.9
	/// is saved and reported as 42, so a later 42.5 still counts as a new record.
	/// </summary>
	public virtual bool ReportMyEndlessTime(float time)
	{
		GeneralSettings.Log("inside endless time; reporting?");
		var isNewRecord=false;
		if (settings.EndlessHighSurvivalTime<time) {
			GeneralSettings.Log("inside endless time: REPORTING OK!");
			settings.EndlessHighSurvivalTime=(int)time;
			isNewRecord=true;

			Social.ReportScore((long)time, IDEndlessTime, delegate(bool success) {
					GeneralSettings.Log( success ? "Reported score successfully" : "Failed to report score");
				});
		}
		
		return isNewRecord;
	}

	// stats
	public virtual void ReportTimePlayed(float time)
	{
		// Adds to the persisted total and then re-checks the time achievements, so each call also
		// sends progress for any that are still unfinished.
		settings.StatsTimePlayed=settings.StatsTimePlayed+time;
		CheckTimePlayedAchievements();
	}

	public virtual void ReportSoldierKill()
	{
		// Counted in memory only; see OnDestroy.
		soldiersKilled++;
	}

	/// <summary>
	/// Each one-shot achievement method sets its persisted flag before reporting, so it queues a
	/// notification at most once while the flag stays set, even if the Social call fails.
	/// </summary>
	public virtual void ReportLooserAchievement()
	{
		if (!settings.IsLooserReported){
			settings.IsLooserReported=true;
			ReportAndShowAnAchievement(IDLooser, NameLooserText);
		}
	}
	
	public virtual void ReportPeacemakerAchievement()
	{
		if (!settings.IsPeacemakerReported){
			settings.IsPeacemakerReported=true;
			ReportAndShowAnAchievement(IDPeaceMaker, NamePeaceMakerText);
		}
	}
	
	public virtual void ReportSniperAchievement()
	{
		if (!settings.IsSniperReported){
			settings.IsSniperReported=true;
			ReportAndShowAnAchievement(IDSniper, NameSniperText);
		}
	}

	public virtual void ReportShooterAchievement()
	{
		if (!settings.IsShooterReported){
			settings.IsShooterReported=true;
			ReportAndShowAnAchievement(IDShooter, NameShooterText);
		}
	}

	public virtual void ReportHealthyBuddyAchievement()
	{
		if (!settings.IsHealthyBuddyReported){
			settings.IsHealthyBuddyReported=true;
			ReportAndShowAnAchievement(IDHealthyBuddy, NameHealthyBuddyText);
		}
	}
	
	public virtual void ReportUntouchableAchievement()
	{
		if (!settings.IsUntouchableReported){
			settings.IsUntouchableReported=true;
			ReportAndShowAnAchievement(IDUntouchable, NameUntouchableText);
		}
	}
	
	public virtual void ReportStealAchievement()
	{
		if (!settings.IsStealReported){
			settings.IsStealReported=true;
			ReportAndShowAnAchievement(IDSteelSoldier, NameSteelSoldierText);
		}
	}

	public virtual void ReportTankMGAchievement()
	{
		if (!settings.IsTankDestroyedMGReported){
			settings.IsTankDestroyedMGReported=true;
			ReportAndShowAnAchievement(IDSteelAgainstSteel, NameSteelAgainstSteelText);
		}
	}
	
	public virtual void ReportTankAKAchievement()
	{
		if (!settings.IsTankDestroyedByAKReported){
			settings.IsTankDestroyedByAKReported=true;
			ReportAndShowAnAchievement(IDPerfectShot, NamePerfectShotText);
		}
	}

	public virtual void ReportSledgehammerAchievement()
	{
		if (!settings.IsSledgehammerReported){
			settings.IsSledgehammerReported=true;
			ReportAndShowAnAchievement(IDSledgeHammer, NameSledgeHammerText);
		}
	}

	/// <summary>
	/// For each time achievement not yet flagged, unlocks it once the total reaches its threshold,
	/// otherwise reports partial progress: 1500 played against 6000 and 60000 gives Private 25
	/// percent and General 2.5 percent.
	/// </summary>
	private void CheckTimePlayedAchievements()
	{
		float currentSpentTime=settings.StatsTimePlayed;
		if (!settings.IsLittleTimeAchievementReported){
			if (currentSpentTime>=littleTimePlayedAchievementTime) {
				settings.IsLittleTimeAchievementReported=true;
				ReportAndShowAnAchievement(IDPrivate, NamePrivateText);
			} else {
				// send progression
				Social.ReportProgress(IDPrivate, 
				                      100.0f*currentSpentTime/littleTimePlayedAchievementTime, 
				                      delegate(bool success) {
					GeneralSettings.Log( success ? "Reported progress successfully" : "Failed to report score");
				});
			}
		} 
		if (!settings.IsBigTimeAchievementReported){
			if (currentSpentTime>=bigTimePlayedAchievementTime) {
				settings.IsBigTimeAchievementReported=true;
				ReportAndShowAnAchievement(IDGeneral, NameGeneralText);
			} else {
				// send progression
				Social.ReportProgress(IDGeneral, 
			                      100.0f*currentSpentTime/bigTimePlayedAchievementTime, 
			                      delegate(bool success) {
					GeneralSettings.Log( success ? "Reported progress successfully" : "Failed to report score");
			});
			}
		}
	}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, so only drawing happens here while the queue
	/// timing stays in Update.
	/// </summary>
	public virtual void OnGUI()
	{
		DrawNotifications();
	}
	
	/// <summary>
	/// Follows the same unlock-or-progress pattern as the time checks, but the percentage uses
	/// integer division: 57 kills give 57 percent toward 100 and 5 percent toward 1000.
	/// </summary>
	public virtual void CheckSoldierKillsAchievements()
	{
		int totalSoldiersKilled = settings.StatsSoldiersKilled;
		
		if (!settings.IsLittleKillsAchievementReported)
		{
			if (totalSoldiersKilled>=littleKillsAchievementKills) 
			{
				settings.IsLittleKillsAchievementReported=true;
				ReportAndShowAnAchievement(IDHundredKills, NameHundredKillsText);
			} 
			else 
			{
				// send progression
				Social.ReportProgress(IDHundredKills, 
				                      100*totalSoldiersKilled/littleKillsAchievementKills, 
				                      delegate(bool success) {
					GeneralSettings.Log( success ? "Reported progress successfully" : "Failed to report score");
				});
			}
		} 
		if (!settings.IsBigKillsAchievementReported)
		{
			if (totalSoldiersKilled>=bigKillsAchievementKills) 
			{
				settings.IsBigKillsAchievementReported=true;
				ReportAndShowAnAchievement(IDThousandKills, NameThousandKillsText);
			} 
			else 
			{
				// send progression
				Social.ReportProgress(IDThousandKills, 
				                      100*totalSoldiersKilled/bigKillsAchievementKills, 
				                      delegate(bool success) {
					GeneralSettings.Log( success ? "Reported progress successfully" : "Failed to report score");
				});
			}
		}
	}
}
