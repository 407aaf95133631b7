/*
 * Runs the player's in-level state and its immediate-mode HUD: health, damage feedback, ammo
 * warnings, notifications, weapon swipe selection, radar, the pause menu and the end-of-level
 * score screen. Awake gathers sibling components and localized strings and lays out the fixed HUD
 * rectangles. Each Update refreshes weapon and ammo state, shows the banner once, and handles
 * pause, selector, radar and menu touches, leaving pressed flags and rectangles that OnGUI then
 * draws from. Die and Win lock input, start the slow-motion and score-text coroutines, and set
 * died so that both Update and OnGUI switch to their end-screen branches. Throughout, a time scale
 * of zero is read as the pause state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public partial class StatusController : MonoBehaviour {

	/// <summary>
	/// Health starts at 100 while the cap is 150, so the health bar begins two-thirds full and the
	/// full-health checks in Win need healing up to the cap first.
	/// </summary>
	public float health = 100.0f;
	public float maxHealth = 150.0f;
	/// <summary>
	/// Classic-mode margins and height are fractions of the screen; ComputeClassicModeRect and the
	/// pause-overlay progress label multiply them by Screen.width or Screen.height.
	/// </summary>
	public float classicModeTopMargin  =  0.5f;
	public float classicModeIPhoneTopMargin = 0.5f;
	public float classicModeLeftMargin = 0.5f;
	public float classicModeHeight = 0.1f;
	public String classicModeText = "algo";

	/// <summary>
	/// Notification timing in seconds: a message zooms in during the show lapse, holds for the
	/// middle lapse and then fades; the sum of the three sets how long it stays queued in
	/// UpdateNotifications.
	/// </summary>
	public float hudNotificationHeight = 0.2f;
	public int   hudNotificationMaxScale = 8;
	public float hudNotificationMaxMove = 0.5f;
	public float hudNotificationHideLapse = 2.0f;
	public float hudNotificationLapse = 3.0f;
	public float hudNotificationShowLapse = 2.0f;

	/// <summary>
	/// Most sizes in the HUD blocks below are fractions of the view's bottom margin region or of
	/// the screen size, turned into pixels by the Compute methods.
	/// </summary>
	public float hudShootButtonSize = 0.95f;
	public float hudShootButtonIPhoneScalingFactor = 1.1f;

	public float hudShootButtonDisabledAlpha = 0.4f;

	public float hudAmmoSize = 0.45f;
	public float hudAmmoIPhoneScalingFactor = 1.1f;
	public float hudAmmoMarginLeft = 0.1f;

	public float hudAmmoBarHeight = 0.075f;
	public float hudAmmoBarWidth = 0.2f;
	public float hudAmmoBarIPhoneScalingFactor = 1.1f;
	public float hudAmmoBarMarginLeft = 0.01f;

	public float hudHealthSize = 0.45f;
	public float hudHealthIPhoneScalingFactor = 1.1f;
	public float hudHealthMarginLeft = 0.1f;

	public float hudHealthBarHeight = 0.075f;
	public float hudHealthBarWidth = 0.2f;
	public float hudHealthBarIPhoneScalingFactor = 1.1f;
	public float hudHealthBarMarginLeft = 0.01f;

	/// <summary>
	/// Blood height is a fraction of screen height for the top and bottom strips, and width a
	/// fraction of screen width for the side strips; lifetime divides the per-call alpha decrement.
	/// </summary>
	public float hudBloodHeight = 0.2f;
	public float hudBloodWidth = 0.1f;
	public float hudBloodLifetime = 1.0f;
	
	public float hudFlashLifetime = 1.5f;

	public float hudViewPadSize = 0.95f;
	public float hudViewPadIPhoneSize = 1.4f;
	public float hudViewPadStickSize = 0.5f;
	public float hudViewPadStickIPhoneSize = 0.73f;

	/// <summary>
	/// Dead zone in GUI pixels on each axis for the beginner view pad; smaller offsets from the pad
	/// center count as zero on that axis.
	/// </summary>
	public Vector2 deadZone = new Vector2(25.0f, 25.0f);

	/// <summary>
	/// Dying camera pose: the X angle drops by the X difference and the roll tilts by the Z
	/// difference in a random direction, turned at the angular speed in degrees per second.
	/// </summary>
	public float deadViewZAngleDiff = 30;
	public float deadViewXAngleDiff = 45;
	public float deadViewAngularSpeed = 2;
	public float deadSlowdownLaspe = 3.0f;

	/// <summary>
	/// Time scale and audio volume are set to this value when the slowdown starts, and both then
	/// fall toward zero.
	/// </summary>
	public float deadStartSlowdownScale = 0.8f;

	public float deadOverlayAlpha = 0.6f;

	/// <summary>
	/// TextCoroutine multiplies the header margin by Screen.height to place the end-screen title;
	/// the content rows stack below it.
	/// </summary>
	public float hudScoreTopHeaderMargin = 2000.0f;
	public float hudScoreTopContentMargin = 0.05f;
	public float hudScoreTopContentIPhoneMargin = 0.04f;
	public float hudScoreVerticalContentMargin = 0.025f;
	public float hudScoreHeaderHeight = 0.09f;
	public float hudScoreContentIPadHeight = 0.05f;
	public float hudScoreContentIPhoneHeight = 0.06f;
	/// <summary>
	/// Seconds of real time after the last stat row before the end-screen buttons appear and accept
	/// touches.
	/// </summary>
	public int hudScoreButtonsDelay = 4;

	public float hudScoreIPhoneScalingFactor = 1.1f;
	public float hudScoreHeight = 0.2f;
	public float hudScoreMarginRight = 0.1f;
	public float hudScoreWidth = 0.2f;
	public float hudScoreTextPaddingRight = 0.05f;
	
	/// <summary>
	/// Swipe ratios run from 0 to 1 across the select button width times the swipe size. Arrows
	/// fade out by the hide ratio, the active thumbnail fades by its own ratio, and a release past
	/// the threshold switches weapon.
	/// </summary>
	public float hudSelectArrowHideAtSwipeRatio = 0.25f;
	public float hudSelectArrowMarginLeft = -0.5f;
	public float hudSelectArrowMarginTop = -0.5f;
	public float hudSelectArrowSize = 0.75f;
	public float hudSelectDisabledAlpha = 0.4f;
	public float hudSelectedThumbnailSize = 0.75f;
	public float hudSelectedThumbnailSwipeRatio = 0.25f;
	public float hudSelectSwipeSize = 1.0f;
	public float hudSelectThreshold = 0.9f;
	public float hudUnselectedThumbnailMargin = 0.1f;
	public float hudUnselectedThumbnailSize = 0.25f;

	/// <summary>
	/// The real-size percentage is the share of the radar's half-width that the larger spawn
	/// distance maps to.
	/// </summary>
	public float hudRadarSize = 0.95f;
	public float hudRadarRealSizePercentage = 0.8f;
	public float hudRadarTopMargin = 0.1f;
	public bool  hudRadarEnabled = true;
	public float hudRadarPointSize = 0.95f;
	public float hudRadarPlayerViewSize = 0.95f;

	/// <summary>
	/// Pause button size and margin are both fractions of Screen.width, so the button stays square
	/// on any aspect.
	/// </summary>
	public float hudPauseButtonSize = 0.05f;
	public float hudPauseButtonIPhoneSize = 0.08f;
	public float hudPauseButtonMargin = 0.01f;
	public float hudPauseControlButtonsSize = 0.1f;
	public float hudPauseControlButtonsMargin = 0.05f;

	public float aldeniaMoreGamesButtonTopMargin = 0.01f;
	public float aldeniaMoreGamesButtonLeftMargin = 0.01f;
	public float aldeniaMoreGamesButtonWidth = 0.15f;
	public float aldeniaMoreGamesButtonHeight = 0.15f;

	public float aldeniaScoreButtonTopMargin = 0.01f;
	public float aldeniaScoreButtonLeftMargin = 0.01f;
	public float aldeniaScoreButtonWidth = 0.15f;

	/// <summary>
	/// These toggles hide the shoot input, the weapon selector and the ammo and health bars without
	/// affecting the rest of the HUD.
	/// </summary>
	public bool showShootButton = true;
	public bool showWeaponsSelector = true;
	public bool showStatusBars = true;

	public bool showScoreHud = true;

	public float hudSurviveTimeHeight = 0.1f;
	public float hudSurviveMarginLeft = 0.05f;

	/// <summary>
	/// Sibling components fetched in Awake; the weapons controller comes from a separate object
	/// rather than this one.
	/// </summary>
	StatsController stats;
	ViewController  view;
	WeaponsController weapons;
	FontManager fonts;
    LevelController level;

	/// <summary>
	/// Shared settings singleton. It is read for handedness, ads, blood colour, music and beginner
	/// mode, and written for the max level reached and the review answer.
	/// </summary>
	GeneralSettings settings = GeneralSettings.GetInstance();

	/// <summary>
	/// Queue of pending notification texts; only the head is displayed, and UpdateNotifications
	/// removes it when its lapse expires.
	/// </summary>
	List<String> notifications = new List<string>();
	/// <summary>
	/// True until the head notification's start time is stamped. It is reset whenever a message is
	/// dropped or the queue empties, so the next head gets a fresh timestamp.
	/// </summary>
	bool isNewNotification = true;
	float notificationTimestamp;
	
	/// <summary>
	/// died is also set on a win, which routes Update and OnGUI into their end-of-level branches;
	/// won tells the two outcomes apart.
	/// </summary>
	bool died;
	bool won;
	bool isShowingNotification;
	public bool isPauseButtonPressed;
	
	bool isHomeButtonPressed;
	bool isRestartButtonPressed;
	bool isResumeButtonPressed;
	bool isAldeniaMoreGamesButtonPressed;
	bool isAldeniaScoreButtonPressed;
	bool showScoreButtons;
	
	/// <summary>
	/// Alpha for the translucent camera-turn regions and their arrows when beginner mode is off.
	/// </summary>
	float regionOpacity = 0.2f;

	/// <summary>
	/// Arrow width is a multiple of the view region's width and arrow height a fraction of its
	/// height; Start sizes both arrows from these.
	/// </summary>
	int turnCameraArrowWidth = 2;
	float turnCameraArrowHeight = 0.15f;
	Rect leftTurnCameraArrowRect;
	Rect rightTurnCameraArrowRect;

	public Texture turnCameraArrowTexture;

	Rect hudNotificationRect;

	Rect hudShootButtonRect;

	Rect hudSelectButtonRect;

	Rect hudAmmoRect;
	Rect hudHealthRect;

	Rect hudScoreRect;

	Rect hudPauseButtonRect;
	Rect hudResumeButtonRect;

	Rect hudRadarRect;
	Rect hudRadarPlayerViewRect;
	float hudRadarPlayerViewAngle;
	/// <summary>
	/// Radar point rectangles in GUI pixels, rebuilt every Update while the radar is on. The first
	/// list holds live units and the second holds boxes not yet hit.
	/// </summary>
	ArrayList hudRadarPointRects;
	ArrayList hudRadarPointRedRects;

	Rect hudViewPadRect;
	Rect hudViewPadStickRect;
	/// <summary>
	/// Set through DrawViewPad to force the beginner pad to draw even when the view reports no
	/// beginner-mode target touch.
	/// </summary>
	bool drawViewPad = false;
	bool updateViewPad;

	/// <summary>
	/// Overlay alphas are set to 1 by damage and reduced on each draw call by deltaTime over the
	/// matching lifetime; at or below zero the overlay is no longer drawn.
	/// </summary>
	float hudFlashAlpha;
	float hudBloodTopAlpha;
	float hudBloodRightAlpha;
	float hudBloodBottomAlpha;
	float hudBloodLeftAlpha;

	L18n l18n;

	/// <summary>
	/// Localized strings are looked up once in Awake and reused for every notification and
	/// end-screen row.
	/// </summary>
	string textHealed;
	string textWin;
	string textGameover;
	string textScore;
	string textHighScore;
	string textTimePlayed; 
	string textHighTime;
	string textHitFactor;
	string textFlying;
	string textShells;
	string textPrivates;
	string textTanks;
	string textAKAmmo;
	string textMGAmmo;
	string textBZAmmo;
	string textLevel;
	string textNoAmmo;
	string textAskForReviewTitle;
	string textAskForReviewDescription;

	string aldeniaMoreGamesButtonText;
	string aldeniaScoreButtonText;

	/// <summary>
	/// Set while every weapon is empty or disabled. CheckAmmo clears it as soon as any ammo
	/// returns, and that also cancels the pending no-ammo death.
	/// </summary>
	bool noAmmo;

	// HUD textures aliases.
	Texture2D hudAmmoTexture;
	Texture2D hudNoAmmoTexture;
	Texture2D hudAmmoBarTexture;

	Texture2D hudNotificationTexture;

	Texture2D hudShootButtonTexture;

	Texture2D hudSelectButtonTexture;
	Texture2D hudSelectButtonPressedTexture;
	Texture2D hudSelectLeftArrowTexture;
	Texture2D hudSelectRightArrowTexture;
	Texture2D hudSelectAKThumbnail;
	Texture2D hudSelectMGThumbnail;
	Texture2D hudSelectBZThumbnail;
	
	Texture2D hudHealthTexture;
	Texture2D hudGreenBloodTexture;
	Texture2D hudBloodTexture;
	Texture2D hudFlahsTexture;
	Texture2D hudHealthBarTexture;
	
	Texture2D hudViewPadTexture;
	Texture2D hudViewPadStickTexture;

	Texture2D hudScoreTexture;

	Texture2D hudPauseButtonTexture;
	Texture2D hudPauseButtonPressedTexture;
	Texture2D hudPauseOverlayTexture;

	Texture2D winHudOverlay;
	Texture2D deadHudOverlay;
	Texture2D hudHomeButtonTexture;
	Texture2D hudHomeButtonPressedTexture;
	Texture2D hudRestartButtonTexture;
	Texture2D hudRestartButtonPressedTexture;
	Texture2D hudResumeButtonTexture;
	Texture2D hudResumeButtonPressedTexture;
	
	Texture2D hudRadarTexture;
	Texture2D hudRadarPointTexture;
	Texture2D hudRadarPlayerViewTexture;
	Texture2D hudRadarPointRedTexture;

	Texture2D whiteSquareTexture;

	// HUD skins
	public GUISkin hudNotificationSkin;
	public GUISkin hudScoreLeftSkin;
	public GUISkin hudScoreRightSkin;
	public GUISkin hudSurviveTimeSkin;
	public GUISkin hudScoreSkin;

	public GUISkin menuOptionSkin;

	public GUISkin menuHoverOptionSkin;

	public GUISkin settingsValueSkin;

	// Whether we created new left or right handed status bars.
	bool leftSettings = false;
	bool rightSettings = false;

	/// <summary>
	/// Running points added by Scores; Win multiplies it by ten before the end screen shows it.
	/// </summary>
	int score;
	
	/// <summary>
	/// Per-level counters bumped by the Report methods and listed on the end screen.
	/// </summary>
	int flyingKills  = 0;
	int privateKills = 0;
	int tanksDestroyed = 0;
	int shellsDestroyed = 0;

	/// <summary>
	/// Gathers sibling components, assigns fonts and localized strings, and lays out the static HUD
	/// rectangles. Time.timeScale and the listener volume are reset to normal, so a level entered
	/// from a paused or slowed state starts at full speed and sound.
	/// </summary>
	public virtual void Awake() {
		adsRemoved = settings.AreAdsRemoved;
		Text.Init();
		hudRadarPointRects = new ArrayList();
		hudRadarPointRedRects = new ArrayList();
		if (!LevelController.isInTutorial) revmob = RevMob.Start(settings.revMobAppIDs, "Player");
		// FindObjectOfType returns the first AudioSource found; it is treated as the music source
		// and muted when music is off in settings.
		AudioSource music = (AudioSource)FindObjectOfType(typeof(AudioSource));
		music.mute = !settings.IsMusicEnabled;
		AudioListener.volume = 1;
		stats = (StatsController)GetComponent(typeof(StatsController));
		view = (ViewController)GetComponent(typeof(ViewController));
		weapons = (WeaponsController)weaponsObject.GetComponent(typeof(WeaponsController));
		fonts = (FontManager)GetComponent(typeof(FontManager));
		// Takes the first LevelController in the scene; indexing the empty array throws if there
		// is none.
		level = (LevelController)FindObjectsOfType(typeof(LevelController))[0];
		// With red blood disabled, the green texture replaces the blood texture here, so
		// DrawHUDBloodAt needs no colour check.
		hudBloodTexture = !settings.IsRedBloodEnabled ? hudGreenBloodTexture : hudBloodTexture;
		if (settings.IsRedBloodEnabled) hudNotificationSkin.label.font = fonts.bigFont;
		hudNotificationSkin.label.font = fonts.bigFont;
		hudScoreLeftSkin.label.font = fonts.littleFont;
		hudScoreRightSkin.label.font = fonts.littleFont;
		hudSurviveTimeSkin.label.font = fonts.bigFont;
		hudScoreSkin.label.font = fonts.littleFont;
		menuOptionSkin.label.font = fonts.bigFont;
		menuHoverOptionSkin.label.font = fonts.bigFont;
		// Order matters: the select rect is built from the shoot rect, and the ammo and health
		// rects from the select rect. The resume rect is laid out while won is still false, so it
		// always holds the pause-menu position.
		hudNotificationRect = ComputeHUDNotificationRect();
		hudShootButtonRect = ComputeHUDShootButtonRect();
		hudSelectButtonRect = ComputehudSelectButtonRect();
		hudAmmoRect = ComputeHUDAmmoRect();
		hudHealthRect = ComputeHUDHealthRect();
		hudScoreRect = ComputeHUDScoreRect();
		hudPauseButtonRect = ComputeHUDPauseButtonRect();
		hudResumeButtonRect = ComputeHUDRightPauseControlButtonRect();
		hudRadarRect = ComputeHUDRadarRect();
		l18n = (L18n)GetComponent(typeof(L18n));
		textHealed = l18n.Get("Healed!");
		textWin = l18n.Get("Mission Accomplished");
		textGameover = l18n.Get("Game Over");
		textScore = l18n.Get("Score :");
		textHighScore = l18n.Get("(HIGH SCORE!)");
		textTimePlayed = l18n.Get("Time played :");
		textHighTime = l18n.Get("(NEW HIGHEST SURVIVAL TIME!)");
		textHitFactor = l18n.Get("Accuracy :");
		textFlying = l18n.Get("Kills in the air :");
		textShells = l18n.Get("Grenades destroyed :");
		textPrivates = l18n.Get("Soldiers killed :");
		textTanks = l18n.Get("Tanks destroyed :");
		textAKAmmo = l18n.Get("AK ammo loaded!");
		textMGAmmo = l18n.Get("MG ammo loaded!");
		textBZAmmo = l18n.Get("BZ ammo loaded!");
		textLevel = l18n.Get("Level");
		textNoAmmo = l18n.Get("No Ammo");
		textAskForReviewTitle = l18n.Get("Do you like this game?");
		textAskForReviewDescription = l18n.Get("Please review the game if you do!");
		aldeniaMoreGamesButtonText = l18n.Get("More games");
		aldeniaScoreButtonText = l18n.Get("Ratings");
		Time.timeScale = 1;
	}
	/// <summary>
	/// Centers each turn-camera arrow on its view region, twice the region's width and 15% of its
	/// height. Example: a 200×400 region centered at (100, 200) gives a 400×60 rect at (−100, 170).
	/// </summary>
	public virtual void Start() {
		leftTurnCameraArrowRect = new Rect(view.LeftRegion.center.x - view.LeftRegion.width * turnCameraArrowWidth / 2,
		                                   view.LeftRegion.center.y - view.LeftRegion.height * turnCameraArrowHeight / 2,
		                                   view.LeftRegion.width * turnCameraArrowWidth,
		                                   view.LeftRegion.height * turnCameraArrowHeight);
		rightTurnCameraArrowRect = new Rect(view.RightRegion.center.x - view.RightRegion.width * turnCameraArrowWidth / 2,
		                                    view.RightRegion.center.y - view.RightRegion.height * turnCameraArrowHeight / 2,
		                                    view.RightRegion.width * turnCameraArrowWidth,
		                                    view.RightRegion.height * turnCameraArrowHeight);
	}
	public virtual void OnEnable() {
	}
	public virtual void OnDisable() {
	}
	public virtual L18n getL18n() { return l18n; }
	/// <summary>
	/// Ad service callbacks: a received ad marks it as shown, while a failure, a click or a close
	/// each mark it as finished.
	/// </summary>
	public virtual void AdDidReceive(object adUnitType) {
		GeneralSettings.Log("[RevMob Sample App - JavaScript] Ad did received");
		revMobAdShown = true;
	}
	public virtual void AdDidFail(object adUnitType) {
		GeneralSettings.Log("[RevMob Sample App - JavaScript] Ad did not received");
		revMobAdFinished = true;
	}
	public virtual void UserClickedInTheAd(object adUnitType) {
		GeneralSettings.Log("[RevMob Sample App - JavaScript] Ad clicked");
		revMobAdFinished = true;
	}
	public virtual void UserClosedTheAd(object adUnitType) {
		GeneralSettings.Log("[RevMob Sample App - JavaScript] Ad closed");
		revMobAdFinished = true;
	}
	/// <summary>
	/// Messages are only queued here; UpdateNotifications times them and DrawNotifications draws
	/// the head.
	/// </summary>
	public virtual void Notify(string message) { notifications.Add(message); }
	/// <summary>
	/// Called from Update only while the time scale is positive, and Time.time is scaled, so a
	/// notification's clock freezes during a pause.
	/// </summary>
	public virtual void UpdateNotifications() {
		if (notifications.Count > 0) {
			isShowingNotification = true;
			// The first frame a message reaches the head only stamps its start time; removal is
			// checked from the next frame on.
			if (isNewNotification) {
				isNewNotification = false;
				notificationTimestamp = Time.time;
			} else {
				// With the defaults the lapse is 2 + 2 + 3 = 7 seconds. With two or more messages
				// queued it is divided by 1.75, giving 4 seconds, so a backlog drains faster.
				float lapse = hudNotificationShowLapse + hudNotificationHideLapse + hudNotificationLapse;
				if (notifications.Count >= 2) lapse /= 1.75f;
				if (Time.time - notificationTimestamp >= lapse) {
					notifications.RemoveAt(0);
					isNewNotification = true;
					isShowingNotification = false;
				}
			}
		} else {
			isShowingNotification = false;
			isNewNotification = true;
		}
	}
	/// <summary>
	/// Full-width strip at the top of the screen; its height is the notification fraction of
	/// Screen.height (0.2 gives 20%).
	/// </summary>
	public virtual Rect ComputeHUDNotificationRect() {
		float height = hudNotificationHeight * Screen.height;
		return new Rect(0, 0, Screen.width, height);
	}
	/// <summary>
	/// Three phases keyed on seconds since the head's timestamp: zoom in, hold, fade. Example with
	/// the defaults: at 1 s progress is 0.5, the scale is max(8 × 0.5, 1) = 4 and alpha is 0.5.
	/// From 2 s to 5 s the text is drawn plainly. At 6 s the fade progress is (6 − 5) / 2 = 0.5, so
	/// alpha is 0.5. Skin, alpha and matrix are restored, so later GUI calls are unaffected.
	/// </summary>
	public virtual void DrawNotifications() {
		float elapsed = Time.time - notificationTimestamp;
		GUISkin oldGUISkin = GUI.skin;
		float progress;
		float oldColorAlpha = GUI.color.a;
		Matrix4x4 matrixBackup = GUI.matrix;
		GUI.skin = hudNotificationSkin;
		if (isShowingNotification) {
			string message = notifications[0];
			if (elapsed <= hudNotificationShowLapse) {
				progress = 1 - elapsed / hudNotificationShowLapse;
				Vector2 pivot = new Vector2(hudNotificationRect.x + hudNotificationRect.width / 2, hudNotificationRect.y + hudNotificationRect.height / 2);
				float scale = Mathf.Max(hudNotificationMaxScale * progress, 1);
				GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), pivot);
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1 - progress);
				GUI.Label(hudNotificationRect, message);
			} else if (elapsed < hudNotificationShowLapse + hudNotificationLapse) {
				GUI.Label(hudNotificationRect, message);
			} else {
				// The fade length reuses the show lapse. With a backlog, the 4-second removal
				// comes before the fade phase starts at 5 s.
				progress = (elapsed - (hudNotificationShowLapse + hudNotificationLapse)) / hudNotificationShowLapse;
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1 - progress);
				GUI.Label(hudNotificationRect, message);
			}
		}
		GUI.skin = oldGUISkin;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, oldColorAlpha);
		GUI.matrix = matrixBackup;
	}
	/// <summary>
	/// Every health write goes through this setter, so any path that drops health to zero or below
	/// ends the level through Die, which ignores calls after the first.
	/// </summary>
	public virtual float currentHealth {
		get { return health; }
		set {
			health = value;
			if (health <= 0)
				Die();
		}
	}
	/// <summary>
	/// Clamps to maxHealth but reports the requested points: healing 25 at 140 HP caps at 150 yet
	/// shows "+25 HP".
	/// </summary>
	public virtual void Heal(float points) {
		currentHealth = Mathf.Min(currentHealth + points, maxHealth);
		Notify(textHealed + " (+" + points + " HP)");
	}
	/// <summary>
	/// The health icon is top-aligned with the select button. Right-handed, it starts one health
	/// margin right of the button. Left-handed, it goes left of the button with room for the icon,
	/// its bar and the bar margin. Example: width 1000, select at x 750, icon 45 and bar 200 give
	/// 750 − 45 − 200 − 10 − 100 = 395, so the bar ends 100 px short of the button.
	/// </summary>
	public virtual Rect ComputeHUDHealthRect()
	{
		hudShootButtonRect = (hudShootButtonRect != null) ? hudShootButtonRect : ComputeHUDAmmoRect(); // Assert that shoot button was already computed.
		float regionSize = view.bottomMarginRegionSize * Screen.height;
		float hudSize = regionSize * hudHealthSize;
		int left;
		if (settings.IsLeftHandedEnabled) {
			float barWidth = hudHealthBarWidth * Screen.width;
			left = (int)(hudSelectButtonRect.x - hudSize - barWidth - hudAmmoBarMarginLeft * Screen.width - Screen.width * hudHealthMarginLeft);
		} else {
			left = (int)(hudSelectButtonRect.x + hudSelectButtonRect.width + Screen.width * hudHealthMarginLeft);
		}
		float top = hudSelectButtonRect.y;
		
		return new Rect(left, top, hudSize, hudSize);
	}
	/// <summary>
	/// Bar width scales with the health fraction; on a 1000-px screen at 75 of 150 HP it is 0.2 ×
	/// 1000 × 0.5 = 100 px. It sits one bar margin right of the icon, centered vertically on it,
	/// and is rebuilt on every OnGUI so it follows health live.
	/// </summary>
	public virtual Rect ComputeHUDHealthBarRect()
	{
		hudHealthRect = (hudHealthRect != null) ? hudHealthRect : ComputeHUDHealthRect(); // Assert hud health was already computed.
		float barSpace = view.bottomMarginRegionSize * Screen.height;
		float barWidth = hudHealthBarWidth * Screen.width * (currentHealth / maxHealth);
		float barHeight = (hudHealthBarHeight) * barSpace;
		float barLeft = hudHealthRect.x + hudHealthRect.width + hudAmmoBarMarginLeft * Screen.width;
		float barTop = hudHealthRect.y + hudHealthRect.height / 2 - barHeight / 2;
		
		return new Rect(barLeft, barTop, barWidth, barHeight);
	}
	/// <summary>
	/// Draws the blood texture as a strip along one screen edge. Top is drawn directly. The other
	/// edges rotate the GUI matrix about a pivot so the strip lands on that edge: 180° about the
	/// screen center for bottom, 90° about the bottom-right corner for right, and −90° about the
	/// bottom-left corner for left. Matrix and alpha are restored afterwards.
	/// </summary>
	public virtual void DrawHUDBloodAt(Position position, float alpha)
	{
		Rect hudBloodRect = new Rect();
		Matrix4x4 oldMatrix = GUI.matrix;
		float oldColorAlpha = GUI.color.a;

		switch (position)
		{
		case Position.Top:
			hudBloodRect = new Rect(0, 0, Screen.width, Screen.height * hudBloodHeight);
			break;
		case Position.Right:
			// Before rotation this rect lies below the screen, Screen.height long and a side-strip
			// thick. Turning it 90° about (width, height) puts it on the right edge, spanning the
			// full height.
			hudBloodRect = new Rect(Screen.width - Screen.height, Screen.height, Screen.height, Screen.width * hudBloodWidth);
			GUIUtility.RotateAroundPivot(90, new Vector2(Screen.width, Screen.height));
			break;
		case Position.Bottom:
			hudBloodRect = new Rect(0, 0, Screen.width, Screen.height * hudBloodHeight);
			GUIUtility.RotateAroundPivot(180, new Vector2((Screen.width / 2), (Screen.height / 2)));
			break;
		case Position.Left:
			hudBloodRect = new Rect(0, Screen.height, Screen.height, Screen.width * hudBloodWidth);
			GUIUtility.RotateAroundPivot(-90, new Vector2(0, Screen.height));
			break;
		default:
			break;
		}

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.DrawTexture(hudBloodRect, hudBloodTexture);
		GUI.matrix = oldMatrix;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, oldColorAlpha);
	}
	/// <summary>
	/// Edges fade independently: each call subtracts deltaTime / lifetime from an edge's alpha, and
	/// nothing changes while paused because deltaTime is then zero.
	/// </summary>
	public virtual void DrawHUDBlood()
	{
		if (hudBloodTopAlpha > 0) {
			this.DrawHUDBloodAt(Position.Top, hudBloodTopAlpha);
			hudBloodTopAlpha -= Time.deltaTime / hudBloodLifetime;
		}
		if (hudBloodRightAlpha > 0) {
			this.DrawHUDBloodAt(Position.Right, hudBloodRightAlpha);
			hudBloodRightAlpha -= Time.deltaTime / hudBloodLifetime;
		}
		if (hudBloodBottomAlpha > 0) {
			this.DrawHUDBloodAt(Position.Bottom, hudBloodBottomAlpha);
			hudBloodBottomAlpha -= Time.deltaTime / hudBloodLifetime;
		}
		if (hudBloodLeftAlpha > 0) {
			this.DrawHUDBloodAt(Position.Left, hudBloodLeftAlpha);
			hudBloodLeftAlpha -= Time.deltaTime / hudBloodLifetime;
		}
	}
	/// <summary>
	/// Full-screen flash started by explosive damage; it decays the same way as the blood, with its
	/// own lifetime.
	/// </summary>
	public virtual void DrawHUDFlash()
	{
		if (hudFlashAlpha > 0) {
			float oldColorAlpha = GUI.color.a;
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, hudFlashAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), hudFlahsTexture);
			hudFlashAlpha -= Time.deltaTime / hudFlashLifetime;
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, oldColorAlpha);
		}
	}
	/// <summary>
	/// Sorts a hit into four 90° sectors. Quaternion.Angle returns 0–180 between the player's
	/// rotation and a look rotation toward the source's world position flattened onto the ground
	/// plane. When the source lies on the player's local left (negative local x), the angle is
	/// mirrored to 360 − angle. Up to 45 or from 315 gives Forward, 45–135 Right, 135–225 Backward,
	/// otherwise Left; a boundary goes to the earlier test, so exactly 45 is Forward. Example: 100°
	/// with negative local x becomes 260, which is Left.
	/// </summary>
	public virtual Direction DamageTakenFrom(Vector3 source) {
		Vector3 sourceInLocalSpace = transform.InverseTransformPoint(source);
		float angle = Quaternion.Angle(Quaternion.LookRotation(new Vector3(source.x, 0, source.z)), transform.rotation);
		angle = (sourceInLocalSpace.x < 0) ? 360 - angle : angle;
		return (angle <= 45 || angle >= 315) ? Direction.Forward : (angle >= 45 && angle <= 135) ? Direction.Right : (angle >= 135 && angle <= 225) ? Direction.Backward : Direction.Left; 
	}
	/// <summary>
	/// Health is floored at 0 before the setter runs, so Die sees exactly zero. Forward and
	/// Backward hits both light the top and bottom strips; side hits light only their own side.
	/// </summary>
	public virtual void ApplyDamage(float damage, Vector3 source) {
		currentHealth = Mathf.Max(currentHealth - damage, 0);
		switch (DamageTakenFrom(source)) {
		case Direction.Forward:
			hudBloodTopAlpha = 1.0f;
			hudBloodBottomAlpha = 1.0f;
			break;
		case Direction.Right:
			hudBloodRightAlpha = 1.0f;
			break;
		case Direction.Backward:
			hudBloodTopAlpha = 1.0f;
			hudBloodBottomAlpha = 1.0f;
			break;
		case Direction.Left:
			hudBloodLeftAlpha = 1.0f;
			break;
		}
	}
	/// <summary>
	/// No source position is passed, so all four edges and the flash start at full alpha.
	/// </summary>
	public virtual void ApplyExplosiveDamage(float damage) {
		currentHealth = Mathf.Max(currentHealth - damage, 0);
		hudBloodBottomAlpha = 1.0f;
		hudBloodLeftAlpha = 1.0f;
		hudBloodRightAlpha = 1.0f;
		hudBloodTopAlpha = 1.0f;
		hudFlashAlpha = 1.0f;
	}
	public virtual bool isDied { get { return died; } }
	public virtual bool isAWin { get { return won; } }
	/// <summary>
	/// The died flag makes this run once, guarding repeat calls from the health setter and the
	/// no-ammo timer. Time played is measured from level load. Analytics events fire only outside
	/// the tutorial, and endless mode also reports score and time, passing any new best to the
	/// score text. Weapons and view are disabled and every running coroutine is stopped, including
	/// a pending no-ammo timer, before the slowdown, camera-tilt and score-text coroutines start.
	/// </summary>
	public virtual void Die() {
		if (!died) {
			died = true;
			float timePlayedAtDeath = Time.timeSinceLevelLoad;
			stats.ReportTimePlayed (timePlayedAtDeath);
			stats.CheckSoldierKillsAchievements();
			if (timePlayedAtDeath < stats.looserTime) { 
				stats.ReportLooserAchievement();
			}
			bool highScore = false;
			bool highTime = false;
			// Marks the time-played event as handled, so OnDestroy does not send it a second time.
			timePlayedEventSent = true;
			if (!level.IsTutorial) {
				if (!levelIsEndless) {
					GA_Design.NewEvent("TimePlayed:Classic", timePlayedAtDeath);
				} else {
					GA_Design.NewEvent("TimePlayed:Endless", timePlayedAtDeath);
					highScore = stats.ReportMyEndlessScore(score);
					highTime = stats.ReportMyEndlessTime(timePlayedAtDeath);
				}
			}
			weapons.Disable();
			view.Disable();
			StopAllCoroutines();
			StartCoroutine(Slowdown());
			StartCoroutine(DieCoroutine());
			StartCoroutine(TextCoroutine(highScore, highTime));
		}
	}
	/// <summary>
	/// Stores the level after the one just beaten without ever lowering the record: beating level 3
	/// with a stored 2 gives max(2, 4) = 4.
	/// </summary>
	public virtual void UpdateBestReachedLevel(int lvl)	{
		settings.MaxLevelReached = Mathf.Max(settings.MaxLevelReached, lvl + 1);
	}

	/// <summary>
	/// Ignored once the level has ended either way. The full-health achievements need health
	/// exactly equal to maxHealth and a level number equal to the configured one. The accuracy
	/// achievements compare the weapon hit ratio with three thresholds. died is set along with won
	/// so the end-screen branches run; no camera-tilt coroutine starts on a win.
	/// </summary>
	public virtual void Win(String nextlvl, int level) {
		if (!died && !won)
		{
			bool highScore = stats.ReportMyScore(levelNumber, score);
			if (health == maxHealth) { // If you didn't lose any ounce of health.
				if (level == stats.healthyBuddyLevel) { // And it's a eligible for healthy buddy.
					stats.ReportHealthyBuddyAchievement();
				}
				if (level == stats.untouchableLevel) { // And it's a eligible for untouchable.
					stats.ReportUntouchableAchievement();
				}
				if (level == stats.steelLevel) { // And it's a eligible for steel.
					stats.ReportStealAchievement();
				}
			}
			if (weapons.hitRatio > stats.shooterRatio) {
				stats.ReportShooterAchievement();
			}
			if (weapons.hitRatio > stats.sniperRatio) {
				stats.ReportSniperAchievement();
			}
			if (weapons.hitRatio < stats.peacemakerRatio) {
				stats.ReportPeacemakerAchievement();
			}
			stats.ReportTimePlayed(Time.timeSinceLevelLoad);
			stats.CheckSoldierKillsAchievements();
			// The end screen prints a winning score as floor(score / 10) + " x 10", reversing this
			// step: 37 points become 370 and show as "37 x 10".
			score = score * 10; // Points for rest of health and surviving.

			UpdateBestReachedLevel(level);
			// Kept for the next-level button, which loads it through the level controller from the
			// score screen.
			nextLevel = nextlvl;
			died = won = true;
			weapons.Disable();
			view.Disable();
			StopAllCoroutines();
			StartCoroutine(Slowdown());
			StartCoroutine(TextCoroutine(false, false));
		}
	}
	/// <summary>
	/// Only the exact text "Cancel" stores a refusal; any other button text counts as agreement.
	/// </summary>
	public virtual void alertButtonClicked(string text)
	{
		if(text=="Cancel") settings.AskForReviewOkPressed = false;
		else settings.AskForReviewOkPressed = true;
	}
	/// <summary>
	/// Builds the end-screen rows one at a time with short pauses. Each row adds the vertical
	/// margin and then the row height to currentY. Labels go in the left half of the screen and
	/// values in the right half. The header shows the win or game-over text, plus the level number
	/// outside endless mode and a no-ammo note when that flag is set. showScoreButtons is set only
	/// at the very end, and it gates the buttons in both Update and OnGUI.
	/// </summary>
	public virtual IEnumerator TextCoroutine(bool highScore, bool highTime) {
		string thisText = null;
		float currentY = 0;

		string endText = isAWin ? textWin : textGameover;
		if (!levelIsEndless) endText += " (" + textLevel + " " + levelNumber + ")";
		if (noAmmo) endText += " - " + textNoAmmo;
		new Text(hudNotificationSkin, new Rect(0, hudScoreTopHeaderMargin * Screen.height, Screen.width, hudScoreHeaderHeight * Screen.height),
		         3, endText);
		currentY = hudScoreTopHeaderMargin * Screen.height + hudScoreHeaderHeight * Screen.height;

		// WaitForSeconds counts scaled time, which the slowdown is shrinking, so these pauses last
		// longer in real time.
		yield return new WaitForSeconds(1);

		float scoreTopContentMargin = hudScoreTopContentMargin;
		float hudScoreContentHeight = hudScoreContentIPadHeight;
		
		currentY += scoreTopContentMargin * Screen.height;
		
		new Text(hudScoreLeftSkin, new Rect(0, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.5f, textScore);
		if (won) thisText = Mathf.Floor(score / 10) + " x 10";
		else thisText = "" + score;
		if (highScore) thisText += "       " + textHighScore;
		new Text(hudScoreRightSkin, new Rect(Screen.width / 2, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.75f, thisText);
		currentY += hudScoreContentHeight * Screen.height;
		
		yield return new WaitForSeconds(0.15f);

		// The time row is skipped only for a won survival level; every other ending shows it.
		if (!levelIsSurvival || !won) {
			float mins = Mathf.Floor(Time.timeSinceLevelLoad / 60);
			float secs = Mathf.Floor(Time.timeSinceLevelLoad - mins * 60);
			// Seconds are zero-padded: 125 s gives mins 2 and secs 5, shown as "2:05".
			string timstr = mins + ":" + (secs >= 10 ? String.Empty : "0") + secs;
			currentY += hudScoreVerticalContentMargin * Screen.height;
			new Text(hudScoreLeftSkin, new Rect(0, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
				     0.5f, textTimePlayed);
			thisText = timstr;
			if (highTime) thisText += "       " + textHighTime;
			new Text(hudScoreRightSkin, new Rect(Screen.width / 2, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
				     0.75f, thisText);
			currentY += hudScoreContentHeight * Screen.height;

			yield return new WaitForSeconds(0.15f);
		}
		
		// The hit ratio is rounded to a whole percent: 0.434 becomes "43 %".
		thisText = Mathf.Round(weapons.hitRatio * 100) + " %";
		currentY += hudScoreVerticalContentMargin * Screen.height;

		new Text(hudScoreLeftSkin, new Rect(0, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.5f, textHitFactor);
		new Text(hudScoreRightSkin, new Rect(Screen.width / 2, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.75f, thisText);
		currentY += hudScoreContentHeight * Screen.height;

		yield return new WaitForSeconds(0.15f);

		currentY += hudScoreVerticalContentMargin * Screen.height;

		new Text(hudScoreLeftSkin, new Rect(0, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.5f, textShells);
		new Text(hudScoreRightSkin, new Rect(Screen.width / 2, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.75f, shellsDestroyed.ToString());
		currentY += hudScoreContentHeight * Screen.height;
		
		yield return new WaitForSeconds(0.15f);
		
		currentY += hudScoreVerticalContentMargin * Screen.height;

		new Text(hudScoreLeftSkin, new Rect(0, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.5f, textFlying);
		new Text(hudScoreRightSkin, new Rect(Screen.width / 2, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.75f, flyingKills.ToString());
		currentY += hudScoreContentHeight * Screen.height;
		
		yield return new WaitForSeconds(0.15f);
		
		currentY += hudScoreVerticalContentMargin * Screen.height;

		new Text(hudScoreLeftSkin, new Rect(0, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.5f, textPrivates);
		new Text(hudScoreRightSkin, new Rect(Screen.width / 2, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
		         0.75f, privateKills.ToString());
		currentY += hudScoreContentHeight * Screen.height;
		
		yield return new WaitForSeconds(0.15f);
		
		// The tanks row appears only when at least one tank was destroyed, so levels without tanks
		// end after the soldiers row.
		if (tanksDestroyed > 0) {
			currentY += hudScoreVerticalContentMargin * Screen.height;

			new Text(hudScoreLeftSkin, new Rect(0, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
			         0.5f, textTanks);
			new Text(hudScoreRightSkin, new Rect(Screen.width / 2, currentY, Screen.width / 2, hudScoreContentHeight * Screen.height),
			         0.75f, tanksDestroyed.ToString());
			currentY += hudScoreContentHeight * Screen.height;
			
			yield return new WaitForSeconds(0.15f);
		}
		// The slow motion stops the game's time: the delay runs on real time.
		float buttonsTimestamp = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - buttonsTimestamp < hudScoreButtonsDelay) yield return null;

		showScoreButtons = true;
	}
	/// <summary>
	/// Eases time and audio volume down together. Each frame both drop by the factor times the game
	/// time elapsed since the last frame, with factor = 0.8 / 3 ≈ 0.27 per second, starting from
	/// 0.8. Because game time is itself scaled, the drop slows as the scale shrinks. The loop exits
	/// once the time scale is no longer positive.
	/// </summary>
	public virtual IEnumerator Slowdown() {
		float factor = deadStartSlowdownScale / deadSlowdownLaspe;
		float timestamp = Time.time;
		Time.timeScale = deadStartSlowdownScale;
		AudioListener.volume = deadStartSlowdownScale;

		while (Time.timeScale > 0) {
			Time.timeScale -= factor * (Time.time - timestamp);
			AudioListener.volume -= factor * (Time.time - timestamp);
			timestamp = Time.time;
			yield return null;
		}
	}
	/// <summary>
	/// Tilts the camera into the death view: the X angle drops by the configured difference and the
	/// roll moves by ±30° on a coin flip. RotateTowards advances at most angular speed × deltaTime
	/// degrees per frame, and the loop stops once the remaining angle is within
	/// deadViewAngularSpeed degrees.
	/// </summary>
	public virtual IEnumerator DieCoroutine() {
		Vector3 eulerSrc = transform.rotation.eulerAngles;
		float zAngle = eulerSrc.z + ((UnityEngine.Random.value <= 0.5f) ? -1 : 1) * deadViewZAngleDiff;
		float xAngle = eulerSrc.x - deadViewXAngleDiff;
		Quaternion target = Quaternion.Euler(xAngle, eulerSrc.y, zAngle);

		while (Quaternion.Angle(transform.rotation, target) > deadViewAngularSpeed) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, target, deadViewAngularSpeed * Time.deltaTime);
			yield return null;
		}
	}
	/// <summary>
	/// Starts the no-ammo sequence only when each of the three weapons is disabled or at zero ammo;
	/// otherwise it clears noAmmo. It runs every Update after CheckWeaponsSelector has refreshed
	/// the enabled flags, and it may start a coroutine on every such frame, but NoMoreAmmoCoroutine
	/// acts only while noAmmo is false.
	/// </summary>
	public virtual void CheckAmmo() {
		if (!weapons.AKEnabled || (weapons.AKEnabled && weapons.AKAmmo == 0)) {
			if (!weapons.MGEnabled || (weapons.MGEnabled && weapons.MGAmmo == 0)) {
				if (!weapons.BZEnabled || (weapons.BZEnabled && weapons.BZAmmo == 0)) {
					StartCoroutine(NoMoreAmmoCoroutine());
					return;
				}
			}
		}
		noAmmo = false;
	}
	/// <summary>
	/// Outside endless mode, sets noAmmo, shows the warning and waits 10 scaled seconds. If
	/// CheckAmmo has not cleared the flag by then, the player dies. Endless levels never end this
	/// way.
	/// </summary>
	public virtual IEnumerator NoMoreAmmoCoroutine() {
		if (!noAmmo && !levelIsEndless) {
			noAmmo = true;
			Notify(textNoAmmo);
			yield return new WaitForSeconds(10);
			if (noAmmo) Die();
		}
	}
	/// <summary>
	/// Adds ammo clamped to each weapon's maximum; as with healing, the message shows the requested
	/// amount, not the amount actually added.
	/// </summary>
	public virtual void LoadAmmo(WeaponsController.WeaponType type, float ammo) {
		switch (type) {
		case WeaponsController.WeaponType.AK:
			weapons.AKAmmo = Mathf.Min(weapons.AKAmmo + ammo, weapons.AKMaxAmmo);
			Notify(textAKAmmo + " (+" + ammo + ")");
			break;
		case WeaponsController.WeaponType.MG:
			weapons.MGAmmo = Mathf.Min(weapons.MGAmmo + ammo, weapons.MGMaxAmmo);
			Notify(textMGAmmo + " (+" + ammo + ")");
			break;
		case WeaponsController.WeaponType.BZ:
			weapons.BZAmmo = Mathf.Min(weapons.BZAmmo + ammo, weapons.BZMaxAmmo);
			Notify(textBZAmmo + " (+" + ammo + ")");
			break;
		}
	}
	/// <summary>
	/// Uses the same horizontal rule as the health icon with its own margin, but bottom-aligns with
	/// the select button. With both icons at 0.45 of the region and the button at 0.95, health
	/// fills the top 0.45, ammo the bottom 0.45, and 0.05 is left between them.
	/// </summary>
	public virtual Rect ComputeHUDAmmoRect()
	{
		hudShootButtonRect = (hudShootButtonRect != null) ? hudShootButtonRect : ComputeHUDAmmoRect(); // Assert that shoot button was already computed.
		float regionSize = view.bottomMarginRegionSize * Screen.height;
		float hudSize = regionSize * hudAmmoSize;
		int left;
		if (settings.IsLeftHandedEnabled) {
			float barWidth = hudAmmoBarWidth * Screen.width;
			left = (int)(hudSelectButtonRect.x - hudSize - barWidth - hudAmmoBarMarginLeft * Screen.width - Screen.width * hudAmmoMarginLeft);
		} else {
			left = (int)(hudSelectButtonRect.x + hudSelectButtonRect.width + Screen.width * hudAmmoMarginLeft);
		}
		float top = hudSelectButtonRect.y + hudSelectButtonRect.height - hudSize;
		
		return new Rect(left, top, hudSize, hudSize);
	}
	/// <summary>
	/// weapons.ammo multiplies the full bar width directly, so it acts as a 0–1 fill fraction. The
	/// bar sits one margin right of the ammo icon, centered vertically on it.
	/// </summary>
	public virtual Rect ComputeHUDAmmoBarRect()
	{
		hudAmmoRect = (hudAmmoRect != null) ? hudAmmoRect : ComputeHUDAmmoRect(); // Assert hud ammo was already computed.
		float barSpace = view.bottomMarginRegionSize * Screen.height;
		float barWidth = hudAmmoBarWidth * Screen.width * weapons.ammo;
		float barHeight = (hudAmmoBarHeight) * barSpace;
		float barLeft = hudAmmoRect.x + hudAmmoRect.width + hudAmmoBarMarginLeft * Screen.width;
		float barTop = hudAmmoRect.y + hudAmmoRect.height / 2 - barHeight / 2;
		
		return new Rect(barLeft, barTop, barWidth, barHeight);
	}
	/// <summary>
	/// Pad and stick rects are square and sized from the bottom margin region; the caller supplies
	/// the GUI-space top-left.
	/// </summary>
	public virtual Rect ComputeHUDViewPadRect(float x, float y)
	{
		float regionSize = view.bottomMarginRegionSize * Screen.height;
		float hudSize = regionSize * hudViewPadSize;
		return new Rect(x, y, hudSize, hudSize);
	}
	public virtual Rect ComputeHUDViewPadStickRect(float x, float y)
	{
		float regionSize = view.bottomMarginRegionSize * Screen.height;
		float hudSize = regionSize * hudViewPadStickSize;
		return new Rect(x, y, hudSize, hudSize);
	}
	/// <summary>
	/// These setters take object and cast it to bool, so passing any non-bool value throws an
	/// InvalidCastException.
	/// </summary>
	public virtual object DrawViewPad { set { drawViewPad = (bool)value; } }
	public virtual object UpdateViewPad { set { updateViewPad = (bool)value; } }
	public virtual Rect HudViewPadRect { get { return hudViewPadRect; } }
	/// <summary>
	/// Beginner-mode virtual joystick, read and drawn from OnGUI. The touch position uses
	/// bottom-origin screen coordinates, so each use flips y into GUI space with Screen.height − y.
	/// A touch over the pause button is ignored entirely, leaving the movement vector as it was. On
	/// a new press the pad recenters under the finger; after that the pad stays put and only the
	/// stick follows.
	/// </summary>
	public virtual void DrawHUDViewPadAndStick() {
		Vector3 movementTouchPosition = view.touchPosition;
		Vector2 viewPadTopLeft = new Vector2(movementTouchPosition.x - hudViewPadRect.width / 2,
		                                     movementTouchPosition.y + hudViewPadRect.height / 2);

		// Por alguna razon los touch X/Y no coinciden con la posicion del touch, esto hace que el pad parezca mas grande y mueve todo el rectangulo a un lado por lo cual es muy dificil clickear el pause.
		Vector2 pausePressed = new Vector2(movementTouchPosition.x, Screen.height - movementTouchPosition.y);
		if (hudPauseButtonRect.Contains(pausePressed)) { return; }
		if (Input.GetMouseButtonDown(0))
		{
			// The pad's top-left is offset by half its size so the pad is centered on the finger,
			// then flipped into GUI y.
			hudViewPadRect = ComputeHUDViewPadRect(viewPadTopLeft.x, Screen.height - viewPadTopLeft.y);
			updateViewPad = false;
		}

		Vector2 movementVector = new Vector2();

		Vector2 padCenter = hudViewPadRect.center;
		float padRadius = hudViewPadRect.width / 2;
		// Inside the pad circle, the movement is the raw offset from the pad center with a
		// per-axis dead zone: an offset of (10, 40) with the 25-px zone becomes (0, 40). The stick
		// is centered on the finger.
		if (isContainedInCircle(movementTouchPosition.x, Screen.height - movementTouchPosition.y, padCenter.x, padCenter.y, padRadius)) {
			movementVector = new Vector2(
				movementTouchPosition.x - padCenter.x,
				(Screen.height - movementTouchPosition.y) - padCenter.y
			);
			movementVector.x = (movementVector.x >= deadZone.x || movementVector.x <= -deadZone.x) ? movementVector.x : 0;
			movementVector.y = (movementVector.y >= deadZone.y || movementVector.y <= -deadZone.y) ? movementVector.y : 0;

			Vector2 topLeft = new Vector2(movementTouchPosition.x - hudViewPadStickRect.width / 2,
			                              movementTouchPosition.y + hudViewPadStickRect.height / 2);
			hudViewPadStickRect = ComputeHUDViewPadStickRect(topLeft.x, Screen.height - topLeft.y);
		} else {
			// Outside the circle, the offset is normalized and scaled to the pad radius: a finger
			// at (300, 400) from the center with radius 50 gives (30, 40). The stick is centered
			// on that rim point, using the previous stick rect's size; every stick rect has the
			// same size.
			Vector2 direction = new Vector2(
				movementTouchPosition.x - padCenter.x,
				(Screen.height - movementTouchPosition.y) - padCenter.y
			);
			float magnitude = direction.magnitude;
			movementVector = new Vector2((direction.x / magnitude) * padRadius, (direction.y / magnitude) * padRadius);

			Vector2 center = new Vector2(padCenter.x + movementVector.x, padCenter.y + movementVector.y);
			hudViewPadStickRect = ComputeHUDViewPadStickRect(center.x - hudViewPadStickRect.width / 2, center.y - hudViewPadStickRect.height / 2);
		}
		// The view reads this as movement input; its y grows downward because it is measured in
		// GUI space.
		view.MovementVector = movementVector;

		GUI.DrawTexture(hudViewPadRect, hudViewPadTexture);
		GUI.DrawTexture(hudViewPadStickRect, hudViewPadStickTexture);
	}

	public virtual void ReportFlyingKill() { flyingKills++; }
	public virtual void ReportPrivateKill() { privateKills++; }
	public virtual void ReportDestroyedTank() { tanksDestroyed++; }
	public virtual void ReportDestroyedShell() { shellsDestroyed++; }

	/// <summary>
	/// The score panel sits against the bottom edge, on the right with a right margin, or at the
	/// same margin from the left when left-handed.
	/// </summary>
	public virtual Rect ComputeHUDScoreRect()
	{
		float hudWidth = hudScoreWidth * Screen.width;
		float hudHeight = hudScoreHeight * Screen.height;
		float hudLeft = !settings.IsLeftHandedEnabled ? Screen.width - hudScoreMarginRight * Screen.width - hudWidth : hudScoreMarginRight * Screen.width;
		float hudTop = Screen.height - hudHeight;
		
		return new Rect(hudLeft, hudTop, hudWidth, hudHeight);
	}
	/// <summary>
	/// The padding is written into hudScoreSkin's own label style, so it persists on that skin
	/// after the call. The score text is drawn over its background in the same rect.
	/// </summary>
	public virtual void DrawHUDScore()
	{
		if (showScoreHud) {
			GUISkin oldGUISkin = GUI.skin;
			GUI.skin = hudScoreSkin;
			GUI.skin.label.padding.right = (int)(hudScoreTextPaddingRight * Screen.width);
			GUI.DrawTexture(hudScoreRect, hudScoreTexture);
			GUI.Label(hudScoreRect, score.ToString());
			GUI.skin = oldGUISkin;
		}
	}
	public virtual Rect HudShootButtonRect { get { return hudShootButtonRect; } }
	/// <summary>
	/// Square button sized at 0.95 of the bottom region, inset from its side by (1 − 0.95) / 2 of
	/// the width and from the bottom by the same fraction of the height. Example: on 1000×600 with
	/// a 100-px region, size is 95, left is 25 (or 1000 − 25 − 95 = 880 left-handed) and top is 600
	/// − 15 − 95 = 490.
	/// </summary>
	public virtual Rect ComputeHUDShootButtonRect()
	{
		float spaceSize = view.bottomMarginRegionSize * Screen.height;
		float scalingFactor = hudShootButtonSize;
		float size = spaceSize * scalingFactor;
		float marginLeft = (1 - hudShootButtonSize) * Screen.width / 2;
		float left = (!settings.IsLeftHandedEnabled) ? marginLeft : Screen.width - marginLeft - (spaceSize * hudShootButtonSize);
		float top =  Screen.height - (1 - hudShootButtonSize) * Screen.height / 2 - (spaceSize * hudShootButtonSize);
		
		return new Rect(left, top, size, size);
	}
	/// <summary>
	/// Held-fire check. It is false while paused or while weapon changes are disabled. Otherwise it
	/// is true for a held mouse button or touch on the button (mouse y flipped into GUI space), the
	/// space key, or the primary mouse button held anywhere.
	/// </summary>
	public virtual bool isShootButtonPressed { get {
		if (Mathf.Approximately(Time.timeScale, 0)) { return false; }
		if (weapons.isChangeWeaponEnabled) {
			bool mouse = hudShootButtonRect.Contains(new Vector2((Input.mousePosition).x, Screen.height - (Input.mousePosition).y)) && Input.GetMouseButton(0);
			if (mouse) { return true; }
			if (Input.GetKey("space")) { return true; }
			if (Input.GetKey(KeyCode.Mouse0)) { return true; }
			return false;
		} else {
			return false;
		}
	} }

	/// <summary>
	/// Pressed-this-frame variant. Unlike the held check it ignores isChangeWeaponEnabled, but it
	/// returns false when the shoot button is hidden.
	/// </summary>
	public virtual bool isShootButtonDown
	{
		get
		{
			if (Mathf.Approximately(Time.timeScale, 0) || !showShootButton) { return false; }
			bool mouse = hudShootButtonRect.Contains(new Vector2((Input.mousePosition).x, Screen.height - (Input.mousePosition).y)) && Input.GetMouseButtonDown(0);
			if (mouse) { return true; }
			if (Input.GetKeyDown("space")) { return true; }
			if (Input.GetKeyDown(KeyCode.Mouse0)) { return true; }
			return false;
		}
	}
	
	public virtual void Scores(int points) { score = score + points; }
	
	public virtual object HudRadarEnabled { set { hudRadarEnabled = (bool)value; } }
	public virtual ArrayList HudRadarPointRects { get { return hudRadarPointRects; } }
	public virtual ArrayList HudRadarPointRedRects { get { return hudRadarPointRedRects; } }
	/// <summary>
	/// The radar box sits near the top-left, inset by the pause-margin fraction of the screen
	/// width, and is a square sized from the bottom region.
	/// </summary>
	public virtual Rect ComputeHUDRadarRect()
	{
		//View's bottom margin gets scaled down instead of hud shit. this is a workaround to prevent hud shit from overlaping with it.
		float regionSize = view.bottomMarginRegionSize * Screen.height;
		float hudSize = regionSize * hudRadarSize;
		float hudLeft = hudPauseButtonMargin * Screen.width;
		float hudTop = hudLeft + hudRadarSize;
		
		return new Rect(hudLeft, hudTop, hudSize, hudSize);
	}
	/// <summary>
	/// The rotation angle is the camera's heading in degrees from atan2(x, z), shifted into 0–360,
	/// and is applied when drawing. The view cone's height scales with the camera's field of view
	/// and aspect relative to the texture size. Example: a 128×128 texture, 60° FOV and aspect 1.5
	/// give 2 × 64 × tan 30° ≈ 73.9, then × 1.5 ≈ 110.9, then ÷ 128 ≈ 0.87 of the radar size. The
	/// cone is centered vertically in the radar box.
	/// </summary>
	public virtual Rect ComputeHUDRadarPlayerViewRect ()
	{
		Vector3 lookAt = Camera.main.transform.forward;
		hudRadarPlayerViewAngle = Mathf.Atan2(lookAt.x, lookAt.z) * 180 / Mathf.PI; // Get rotation angle.
		if (hudRadarPlayerViewAngle < 0) { hudRadarPlayerViewAngle = 360 + hudRadarPlayerViewAngle; } // Fix negative angle.
		
		float regionSize = view.bottomMarginRegionSize * Screen.height;
		float hudSize = regionSize * hudRadarPlayerViewSize;
		
		int rectMidY = hudRadarPlayerViewTexture.width / 2; // Height of the player's view rect to make it symetric and easier to compute.
		// Perform math magic to get proper fov given the texture dimentions.
		float fov = 2 * rectMidY * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.PI / 180);
		// We got the wrong fov, so it must be multiplied by the texture proportions to get the right fov.
		float realFov = fov * Camera.main.aspect;
		
		float witdhHeightConstant = realFov / hudRadarPlayerViewTexture.height;
		float newHeight = hudSize * witdhHeightConstant;
		
		return new Rect(hudRadarRect.x, hudRadarRect.y + hudSize / 2 - newHeight / 2, hudSize, newHeight);
	}
	/// <summary>
	/// Both point lists are cleared and refilled from the unit and box pools on every call, so no
	/// stale point survives a frame.
	/// </summary>
	public virtual void ComputeHUDRadarPoints ()
	{
		hudRadarPointRects.Clear();
		hudRadarPointRedRects.Clear();
		ComputeHUDEntityPoolPointsInRadar(level.privatePool);
		ComputeHUDEntityPoolPointsInRadar(level.tankPool);
		ComputeHUDEntityPoolPointsInRadar(level.hummerPool);
		ComputeHUDEntityPoolPointsInRadar(level.ammoBoxPool);
		ComputeHUDEntityPoolPointsInRadar(level.healthBoxPool);
	}
	/// <summary>
	/// World positions map onto the radar as (z, x) → (screen x, screen y), relative to the camera.
	/// They are scaled so the larger spawn distance reaches the real-size share of the half-width.
	/// Example: radar width 200, max distance 50, and an enemy 25 units ahead on z lands 25 × 100 ×
	/// 0.8 / 50 = 40 px right of center.
	/// </summary>
	public virtual void ComputeHUDEntityPoolPointsInRadar (SpawnPool entityPool)
	{
		// Get the max distance between entities and player to calculate an approximate scale.
		float maxDistance = Mathf.Max(level.smallEntitiesMaxDistance, level.bigEntitiesMaxDistance);
		
		Vector2 center = hudRadarRect.center;
		
		float regionSize = view.bottomMarginRegionSize * Screen.height;
		float cellSize = regionSize * hudRadarPointSize;
		
		// An empty pool returns before any iteration.
		if (entityPool.Count == 0) { return; }
		
		foreach (Transform entity in entityPool) {
			GameObject enemy = entity.gameObject;
			// Objects are classified by exact GameObject name: live soldiers, tanks and hummers
			// feed the normal list, boxes not yet hit feed the red list, and any other name is
			// skipped.
			if (enemy && enemy.gameObject.active) {
				if (enemy.name == "Private" && !((PrivateBehaviour)enemy.GetComponent(typeof(PrivateBehaviour))).dead || 
				    enemy.name == "Tank" && !((TankBehaviour)enemy.GetComponent(typeof(TankBehaviour))).dead || 
				    enemy.name == "Hummer" && !((HummerBehaviour)enemy.GetComponent(typeof(HummerBehaviour))).dead
					) {
					Vector2 soldierPos = new Vector2(enemy.transform.position.z, enemy.transform.position.x);
					Vector2 playerPos = new Vector2(Camera.main.transform.position.z, Camera.main.transform.position.x);
					Vector2 dif = soldierPos - playerPos;
					Vector2 distance = dif * (hudRadarRect.width / 2) * (hudRadarRealSizePercentage / maxDistance);
					// Screen.height − (Screen.height − center.y) equals center.y, so each point is
					// centered on the radar center plus its scaled offset.
					hudRadarPointRects.Add(new Rect(
						center.x - cellSize / 2 + distance.x, Screen.height - (Screen.height - center.y) - cellSize / 2 + distance.y, 
					    cellSize, cellSize));
				} else if (enemy.name == "AmmoBox" && !((BoxBehaviour)enemy.GetComponent(typeof(BoxBehaviour))).hit || 
				           enemy.name == "HealthBox" && !((BoxBehaviour)enemy.GetComponent(typeof(BoxBehaviour))).hit) {
					Vector2 soldierPos = new Vector2(enemy.transform.position.z, enemy.transform.position.x);
					Vector2 playerPos = new Vector2(Camera.main.transform.position.z, Camera.main.transform.position.x);
					Vector2 dif = soldierPos - playerPos;
					Vector2 distance = dif * (hudRadarRect.width / 2) * (hudRadarRealSizePercentage / maxDistance);
					hudRadarPointRedRects.Add(new Rect(
						center.x - cellSize / 2 + distance.x, Screen.height - (Screen.height - center.y) - cellSize / 2 + distance.y, 
						cellSize, cellSize));
				}
			}
		}
	}
	public virtual void DrawRadar() {
		GUI.DrawTexture(hudRadarRect, hudRadarTexture);
		DrawRotatedTexture(hudRadarPlayerViewTexture, hudRadarPlayerViewRect, hudRadarPlayerViewAngle);
		DrawRadarPoints();
	}
	/// <summary>
	/// Rotates the GUI matrix about the rect's center for this one draw, then restores it.
	/// </summary>
	public virtual void DrawRotatedTexture(Texture texture, Rect rect, float angle) {
		Vector2 center = rect.center;
		Matrix4x4 oldMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, center);
		GUI.DrawTexture(rect, texture);
		GUI.matrix = oldMatrix;
	}
	/// <summary>
	/// Live units draw with the normal point texture and boxes with the red one, on top of the
	/// radar background and view cone.
	/// </summary>
	public virtual void DrawRadarPoints () {
		int i;
		Rect rect;
		for (i = 0; i < hudRadarPointRects.Count; i++) {
			rect = (Rect)hudRadarPointRects[i];
			GUI.DrawTexture(rect, hudRadarPointTexture);
		}
		for (i = 0; i < hudRadarPointRedRects.Count; i++) {
			rect = (Rect)hudRadarPointRedRects[i];
			GUI.DrawTexture(rect, hudRadarPointRedTexture);
		}
	}
	
	public virtual Rect HudSelectButtonRect {
		get { return hudSelectButtonRect; }
	}
	/// <summary>
	/// A weapon is selectable exactly when its ammo is non-zero. Update runs this before CheckAmmo
	/// and the selector so both see this frame's ammo.
	/// </summary>
	public virtual void CheckWeaponsSelector() {
		weapons.AKEnabled = (weapons.AKAmmo == 0) ? false : true;
		weapons.MGEnabled = (weapons.MGAmmo == 0) ? false : true;
		weapons.BZEnabled = (weapons.BZAmmo == 0) ? false : true;
	}
	/// <summary>
	/// True when at least one weapon other than the current one is enabled, so there is something
	/// to switch to.
	/// </summary>
	public virtual bool SelectButtonEnabled {
		get {
			return (weapons.currentWeapon == WeaponsController.WeaponType.AK && 
			        (weapons.MGEnabled || weapons.BZEnabled)) ||
				   (weapons.currentWeapon == WeaponsController.WeaponType.MG && 
			    	(weapons.AKEnabled || weapons.BZEnabled)) ||
			       (weapons.currentWeapon == WeaponsController.WeaponType.BZ && 
			    	(weapons.AKEnabled || weapons.MGEnabled));
		}
	}
	/// <summary>
	/// Places the select button beside the shoot button, with a gap equal to the shoot button's
	/// outer margin. Example: width 1000 with the shoot button at x 25 and 95 wide puts select at 2
	/// × 25 + 95 = 145, a 25-px gap. Left-handed, a shoot button at 880 gives 1000 − 2 × 120 = 760,
	/// ending 25 px before it. Size and top match the shoot button.
	/// </summary>
	public virtual Rect ComputehudSelectButtonRect()
	{
		float hudLeft = !settings.IsLeftHandedEnabled ? hudShootButtonRect.x * 2 + hudShootButtonRect.width : Screen.width - (Screen.width - hudShootButtonRect.x) * 2;
		
		return new Rect(hudLeft, hudShootButtonRect.y, hudShootButtonRect.width, hudShootButtonRect.height);
	}
	/// <summary>
	/// Centered inset of the select button scaled by the thumbnail size; 0.75 leaves a 12.5% margin
	/// on each side.
	/// </summary>
	public virtual Rect ComputeHUDSelectedWeaponThumbnail() {
		float width = hudSelectButtonRect.width * hudSelectedThumbnailSize;
		float height = hudSelectButtonRect.height * hudSelectedThumbnailSize;
		float left = hudSelectButtonRect.x + (1 - hudSelectedThumbnailSize) * hudSelectButtonRect.width / 2;
		float top = hudSelectButtonRect.y + (1 - hudSelectedThumbnailSize) * hudSelectButtonRect.height / 2;
		return new Rect(left, top, width, height);
	}
	/// <summary>
	/// The small thumbnails sit above the select button, beyond its top-left and top-right corners,
	/// offset by the margin fraction of the button size.
	/// </summary>
	public virtual Rect ComputeHUDLeftThumbnail() {
		float width = hudSelectButtonRect.width * hudUnselectedThumbnailSize;
		float height = hudSelectButtonRect.height * hudUnselectedThumbnailSize;
		float left = hudSelectButtonRect.x - width - hudUnselectedThumbnailMargin * hudSelectButtonRect.width;
		float top = hudSelectButtonRect.y - height - hudUnselectedThumbnailMargin * hudSelectButtonRect.height;
		return new Rect(left, top, width, height);
	}
	public virtual Rect ComputeHUDRightThumbnail() {
		float width = hudSelectButtonRect.width * hudUnselectedThumbnailSize;
		float height = hudSelectButtonRect.height * hudUnselectedThumbnailSize;
		float left = hudSelectButtonRect.x + hudSelectButtonRect.width + hudUnselectedThumbnailMargin * hudSelectButtonRect.width;
		float top = hudSelectButtonRect.y - height - hudUnselectedThumbnailMargin * hudSelectButtonRect.height;
		return new Rect(left, top, width, height);
	}
	/// <summary>
	/// Arrows are centered on the select button and shifted sideways by the left-margin fraction of
	/// the shoot button width. With the default −0.5 the left arrow moves half a button right of
	/// center and the right arrow half a button left. The top offset is the top-margin fraction of
	/// the shoot button width.
	/// </summary>
	public virtual Rect ComputeHUDLeftArrow() {
		float width = hudShootButtonRect.width * hudSelectArrowSize;
		float height = hudShootButtonRect.height * hudSelectArrowSize;
		float left = hudSelectButtonRect.x + hudSelectButtonRect.width / 2 - width / 2 - hudSelectArrowMarginLeft * hudShootButtonRect.width;
		float top = hudShootButtonRect.y + hudSelectArrowMarginTop * hudShootButtonRect.width;
		return new Rect(left, top, width, height);
	}
	public virtual Rect ComputeHUDRightArrow() {
		float width = hudShootButtonRect.width * hudSelectArrowSize;
		float height = hudShootButtonRect.height * hudSelectArrowSize;
		float left = hudSelectButtonRect.x + hudSelectButtonRect.width / 2 - width / 2 + hudSelectArrowMarginLeft * hudShootButtonRect.width;
		float top = hudShootButtonRect.y + hudSelectArrowMarginTop * hudShootButtonRect.width;
		return new Rect(left, top, width, height);
	}
	/// <summary>
	/// Enabled state of whichever weapon leftWeapon currently maps to; false for an unmatched type.
	/// </summary>
	public virtual bool isLeftWeaponEnabled {
		get {
			bool result = false;
			switch (leftWeapon) {
			case WeaponsController.WeaponType.AK:
				result = weapons.AKEnabled;
				break;
			case WeaponsController.WeaponType.MG:
				result = weapons.MGEnabled;
				break;
			case WeaponsController.WeaponType.BZ:
				result = weapons.BZEnabled;
				break;
			}
			return result;
		}
	}
	public virtual bool isRightWeaponEnabled {
		get {
			bool result = false;
			switch (rightWeapon) {
			case WeaponsController.WeaponType.AK:
				result = weapons.AKEnabled;
				break;
			case WeaponsController.WeaponType.MG:
				result = weapons.MGEnabled;
				break;
			case WeaponsController.WeaponType.BZ:
				result = weapons.BZEnabled;
				break;
			}
			return result;
		}
	}
	/// <summary>
	/// Neighbour mapping: AK has MG on the left and BZ on the right; MG has AK on the left and BZ
	/// on the right; BZ has AK on the left and MG on the right. The two neighbours are always the
	/// other two weapons.
	/// </summary>
	public virtual WeaponsController.WeaponType leftWeapon {
		get {
			// new WeaponType() is the enum's zero value, returned only if the selected weapon
			// matches none of the cases.
			WeaponsController.WeaponType result = new WeaponsController.WeaponType();
			switch(weapons.selectedWeapon) {
			case WeaponsController.WeaponType.AK:
				result = WeaponsController.WeaponType.MG;
				break;
			case WeaponsController.WeaponType.MG:
				result = WeaponsController.WeaponType.AK;
				break;
			case WeaponsController.WeaponType.BZ:
				result = WeaponsController.WeaponType.AK;
				break;
			}
			return result;
		}
	}
	public virtual WeaponsController.WeaponType rightWeapon {
		get {
			WeaponsController.WeaponType result = new WeaponsController.WeaponType();
			switch (weapons.selectedWeapon) {
			case WeaponsController.WeaponType.AK:
				result = WeaponsController.WeaponType.BZ;
				break;
			case WeaponsController.WeaponType.MG:
				result = WeaponsController.WeaponType.BZ;
				break;
			case WeaponsController.WeaponType.BZ:
				result = WeaponsController.WeaponType.MG;
				break;
			}
			return result;
		}
	}
	/// <summary>
	/// Returns null for any value outside the three weapon types.
	/// </summary>
	public virtual Texture GetWeaponThumbnail(WeaponsController.WeaponType weapon) {
		Texture result = null;
		switch (weapon) {
		case WeaponsController.WeaponType.AK:
			result = hudSelectAKThumbnail;
			break;
		case WeaponsController.WeaponType.MG:
			result = hudSelectMGThumbnail;
			break;
		case WeaponsController.WeaponType.BZ:
			result = hudSelectBZThumbnail;
			break;
		}
		return result;
	}
	/// <summary>
	/// Horizontal distance the finger has moved from the swipe origin, divided by the select button
	/// width times the swipe size and clamped to 0–1. Example: a 95-px button, size 1 and 38 px of
	/// travel give 0.4. It is zero whenever the select button is not pressed.
	/// </summary>
	public virtual float swipeRatio {
		get {
			float result;
			if (isSelectButtonPressed) {
				float swipeSelectSpace =  hudSelectButtonRect.width * hudSelectSwipeSize;
				float currentSwipeDistance = Mathf.Abs(swipeOrigin.x - view.swipePosition.x);
				result = Mathf.Clamp01(currentSwipeDistance / swipeSelectSpace);
			} else {
				result = 0;
			}
			return result;
		}
	}
	/// <summary>
	/// Non-zero only when the finger has moved to a larger x than the swipe origin; this ratio
	/// moves the left thumbnail into the selected slot.
	/// </summary>
	public virtual float swipeToLeftRatio {
		get {
			float result;
			if (isSelectButtonPressed && swipeOrigin.x < view.swipePosition.x) {
				result = swipeRatio;
			} else {
				result = 0;
			}
			return result;
		}
	}
	/// <summary>
	/// Mirror case for movement toward a smaller x, which moves the right thumbnail.
	/// </summary>
	public virtual float swipeToRightRatio {
		get {
			float result;
			if (isSelectButtonPressed && swipeOrigin.x > view.swipePosition.x) {
				result = swipeRatio;
			} else {
				result = 0;
			}
			return result;
		}
	}
	/// <summary>
	/// Arrows fade linearly as the swipe grows: at ratio 0.1 with a 0.25 hide point, alpha is 1 −
	/// 0.4 = 0.6. Past the hide ratio they latch hidden until UpdateSelectState sees no active
	/// swipe, so swiping back does not restore them.
	/// </summary>
	public virtual void DrawArrows() {
		if (swipeRatio <= hudSelectArrowHideAtSwipeRatio && !areArrowsHidden) {
			float oldColorAlpha = GUI.color.a;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1 - swipeRatio / hudSelectArrowHideAtSwipeRatio);
			if (isLeftWeaponEnabled) GUI.DrawTexture(ComputeHUDLeftArrow(), hudSelectLeftArrowTexture);
			if (isRightWeaponEnabled) GUI.DrawTexture(ComputeHUDRightArrow(), hudSelectRightArrowTexture);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, oldColorAlpha);
		} else {
			areArrowsHidden = true;
		}
	}
	/// <summary>
	/// The current weapon's thumbnail fades and slides down by up to half the button height as the
	/// ratio nears its own limit, and is not drawn beyond it.
	/// </summary>
	public virtual void DrawActiveThumbnail() {
		if (swipeRatio <= hudSelectedThumbnailSwipeRatio) {
			float oldColorAlpha = GUI.color.a;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1 - swipeRatio / hudSelectedThumbnailSwipeRatio);
			Rect activeThumbnail = ComputeHUDSelectedWeaponThumbnail();
			activeThumbnail.y += hudSelectButtonRect.height * swipeRatio / hudSelectedThumbnailSwipeRatio / 2;
			GUI.DrawTexture(activeThumbnail, GetWeaponThumbnail(weapons.selectedWeapon));
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, oldColorAlpha);
		}
	}
	/// <summary>
	/// Each side thumbnail interpolates its position and size toward the selected slot by its
	/// directional ratio, so only the side being swiped toward moves; disabled weapons are not
	/// drawn.
	/// </summary>
	public virtual void DrawUnselectedThumbnails() {
		Rect hudSelectedWeaponThumbnail = ComputeHUDSelectedWeaponThumbnail();
		Rect hudLeftThumbnail = ComputeHUDLeftThumbnail();
		Rect hudRightThumbnail = ComputeHUDRightThumbnail();
		
		hudLeftThumbnail.x = Mathf.Lerp(hudLeftThumbnail.x, hudSelectedWeaponThumbnail.x, swipeToLeftRatio);
		hudLeftThumbnail.y = Mathf.Lerp(hudLeftThumbnail.y, hudSelectedWeaponThumbnail.y, swipeToLeftRatio);
		hudLeftThumbnail.width = Mathf.Lerp(hudLeftThumbnail.width, hudSelectedWeaponThumbnail.width, swipeToLeftRatio);
		hudLeftThumbnail.height = Mathf.Lerp(hudLeftThumbnail.height, hudSelectedWeaponThumbnail.height, swipeToLeftRatio);
		
		hudRightThumbnail.x = Mathf.Lerp(hudRightThumbnail.x, hudSelectedWeaponThumbnail.x, swipeToRightRatio);
		hudRightThumbnail.y = Mathf.Lerp(hudRightThumbnail.y, hudSelectedWeaponThumbnail.y, swipeToRightRatio);
		hudRightThumbnail.width = Mathf.Lerp(hudRightThumbnail.width, hudSelectedWeaponThumbnail.width, swipeToRightRatio);
		hudRightThumbnail.height = Mathf.Lerp(hudRightThumbnail.height, hudSelectedWeaponThumbnail.height, swipeToRightRatio);
		
		
		if (isLeftWeaponEnabled) GUI.DrawTexture(hudLeftThumbnail, GetWeaponThumbnail(leftWeapon));
		if (isRightWeaponEnabled) GUI.DrawTexture(hudRightThumbnail, GetWeaponThumbnail(rightWeapon));
	}
	/// <summary>
	/// While pressed, it draws the fading thumbnail and arrows, then the pressed button, then the
	/// side thumbnails on top. When not pressed, it draws the normal button if weapon changes are
	/// allowed, and the dimmed version if they are not or nothing else is available.
	/// </summary>
	public virtual void DrawHUDSelect() {
		if (showWeaponsSelector) {
			if (SelectButtonEnabled) {
				if (isSelectButtonPressed) {
					DrawActiveThumbnail();
					DrawArrows();
					GUI.DrawTexture(hudSelectButtonRect, hudSelectButtonPressedTexture);
					DrawUnselectedThumbnails();
				} else {
					if (weapons.isChangeWeaponEnabled) {
						GUI.DrawTexture(ComputeHUDSelectedWeaponThumbnail(), GetWeaponThumbnail(weapons.selectedWeapon));
						GUI.DrawTexture(hudSelectButtonRect, hudSelectButtonTexture);
					} else {
						DrawHUDSelectDisabled();
					}
				}
			} else {
				DrawHUDSelectDisabled();
			}
		}
	}
	/// <summary>
	/// Same thumbnail and button drawn at the disabled alpha; the previous alpha is restored
	/// afterwards.
	/// </summary>
	public virtual void DrawHUDSelectDisabled() {
		float oldColorAlpha = GUI.color.a;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, hudSelectDisabledAlpha);
		GUI.DrawTexture(ComputeHUDSelectedWeaponThumbnail(), GetWeaponThumbnail(weapons.selectedWeapon));
		GUI.DrawTexture(hudSelectButtonRect, hudSelectButtonTexture);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, oldColorAlpha);
	}
	/// <summary>
	/// Tracks the select swipe across frames. While a swipe is active the press holds and the
	/// signed progress is stored, negative for a swipe toward a larger x. With no active swipe, a
	/// new swipe starting inside the button begins a press and records its origin. On the frame the
	/// press ends, a stored progress beyond the 0.9 threshold switches weapon: to the left
	/// neighbour when negative and that weapon is enabled, otherwise to the right neighbour if it
	/// is enabled. A press lost to a pause or a weapon-change lock counts as a release.
	/// </summary>
	public virtual void UpdateSelectState() {
		if (!showWeaponsSelector) { return; }
		lastSelectState = isSelectButtonPressed;
		if (Time.timeScale > 0 && weapons.isChangeWeaponEnabled) {
			if (view.isCurrentSwipeActive) {
				isSelectButtonPressed = true;
				lastSelectProgress = (swipeToLeftRatio > 0) ? -swipeRatio : swipeRatio;
			} else {
				areArrowsHidden = false;
				isSelectButtonPressed = view.IsNewSwipeIn(hudSelectButtonRect);
				if (isSelectButtonPressed) { swipeOrigin = view.swipePosition; }
			}
		} else {
			isSelectButtonPressed = false;
		}
		if (lastSelectState &&
		    !isSelectButtonPressed &&
		    Mathf.Abs(lastSelectProgress) > hudSelectThreshold) {
			if (lastSelectProgress < 0 && isLeftWeaponEnabled) { weapons.selectedWeapon = leftWeapon; }
			else if (isRightWeaponEnabled) { weapons.selectedWeapon = rightWeapon; }
		}
	}
	public virtual Rect HudPauseButtonRect {
		get { return hudPauseButtonRect; }
	}
	/// <summary>
	/// Square button in the top-right corner; size and margin are both fractions of the screen
	/// width.
	/// </summary>
	public virtual Rect ComputeHUDPauseButtonRect()
	{
		float buttonSize = hudPauseButtonSize * Screen.width;
		float margin = hudPauseButtonMargin * Screen.width;
		return new Rect(Screen.width - buttonSize - margin, margin, buttonSize, buttonSize);
	}
	/// <summary>
	/// Three layouts, with b the button size: paused, the button is centered; after a loss it sits
	/// just right of center beside the left button; after a win it is the middle of three. Example
	/// with b = 100 on a 1000-px width: a loss puts left at 375–475 and middle at 525–625; a win
	/// puts left at 325–425, middle at 450–550 and right at 575–675, all at height − 150.
	/// </summary>
	public virtual Rect ComputeHUDMiddlePauseControlButtonRect()
	{
		float buttonSize = hudPauseControlButtonsSize * Screen.width;
		float left; float top;
		if (died && !isAWin) {
			left = Screen.width / 2 + buttonSize * 0.25f;
			top = Screen.height - buttonSize * 1.5f;
		} else if (isAWin) {
			left = Screen.width / 2 - buttonSize / 2;
			top = Screen.height - buttonSize * 1.5f;
		} else {
			left = Screen.width / 2 - buttonSize / 2;
			top = Screen.height / 2 - buttonSize / 2;
		}
		return new Rect(left, top, buttonSize, buttonSize);
	}
	/// <summary>
	/// In the paused layout it sits one button width plus the control margin left of the centered
	/// middle button.
	/// </summary>
	public virtual Rect ComputeHUDLeftPauseControlButtonRect()
	{
		float buttonSize = hudPauseControlButtonsSize * Screen.width;
		float left; float top;
		if (died && !isAWin) {
			left = Screen.width / 2 - buttonSize * 1.25f;
			top = Screen.height - buttonSize * 1.5f;
		} else if (isAWin) {
			left = Screen.width / 2 - buttonSize * 1.25f - buttonSize / 2;
			top = Screen.height - buttonSize * 1.5f;
		} else {
			left = Screen.width / 2 - buttonSize / 2 - buttonSize - hudPauseControlButtonsMargin * Screen.width;
			top = Screen.height / 2 - buttonSize / 2;
		}
		return new Rect(left, top, buttonSize, buttonSize);
	}
	/// <summary>
	/// Only the win and pause layouts use this button; paused, it mirrors the left button's offset
	/// on the right.
	/// </summary>
	public virtual Rect ComputeHUDRightPauseControlButtonRect()
	{
		float buttonSize = hudPauseControlButtonsSize * Screen.width;
		float left; float top;
		if (isAWin) {
			left = Screen.width / 2 + buttonSize * 0.75f;
			top = Screen.height - buttonSize * 1.5f;
		} else {
			left = Screen.width / 2 + buttonSize / 2 + hudPauseControlButtonsMargin * Screen.width;
			top = Screen.height / 2 - buttonSize / 2;
		}
		return new Rect(left, top, buttonSize, buttonSize);
	}
	/// <summary>
	/// Losing focus during a running level sets the time scale to zero, which Update and OnGUI
	/// treat as paused, so the pause menu is showing on return.
	/// </summary>
	public virtual void OnApplicationPause(bool pause) {
		if (pause && !died && !won) Time.timeScale = 0;
	}
	/// <summary>
	/// Closes the banner if one was shown, using the Android call under that compilation scheme and
	/// the default banner manager otherwise. If Die has not already sent the time-played event, it
	/// is sent here, outside the tutorial.
	/// </summary>
	public virtual void OnDestroy() {
		if (hasAdBeenShown) {
			if (Application.platform == RuntimePlatform.Android && GeneralSettings.compilationScheme == GeneralSettings.CompilationScheme.ANDROID_CHINESE_ADS) EvledexIns.Instance.CloseBannerAdCs();
			else MoPubMultiPlatformManager.DestroyBanner();
		}
		if (!timePlayedEventSent && !level.IsTutorial) {
			if (!levelIsEndless) GA_Design.NewEvent("TimePlayed:Classic", Time.timeSinceLevelLoad);
			else GA_Design.NewEvent("TimePlayed:Endless", Time.timeSinceLevelLoad);
		}
	}
	/// <summary>
	/// On quit, under that Android scheme all ads are destroyed and the shown flag is cleared;
	/// otherwise the banner is destroyed.
	/// </summary>
	public virtual void OnApplicationQuit() {
		if (Application.platform == RuntimePlatform.Android && GeneralSettings.compilationScheme == GeneralSettings.CompilationScheme.ANDROID_CHINESE_ADS) {
			hasAdBeenShown = false;
			EvledexIns.Instance.DestroyAdsCs();
		}
		else MoPubMultiPlatformManager.DestroyBanner();
	}
	/// <summary>
	/// Removes the banner after the configured duration. The wait uses scaled time, so it is held
	/// while paused.
	/// </summary>
	public virtual IEnumerator CloseBannerCoroutine() {
		yield return new WaitForSeconds(settings.bannerAdDuration);
		MoPubMultiPlatformManager.DestroyBanner();
	}
	/// <summary>
	/// Raises the shared scene-changing flag for 3.7 scaled seconds, then waits one more second.
	/// </summary>
	public virtual IEnumerator WaitScreen() {
		LoadScreen.isChangingScene = true;
		yield return new WaitForSeconds(3.7f);
		LoadScreen.isChangingScene = false;
		yield return new WaitForSeconds(1);
	}
	public bool hasAdBeenShown = false;
	public bool isBannerAdShowing = true;
	/// <summary>
	/// Per-frame order: refresh enabled weapons, check ammo, show the banner once, then either
	/// in-level input (notifications, pause, selector, radar, pause-menu buttons) or end-screen
	/// buttons once they appear. The pressed flags set here only choose textures in OnGUI; actions
	/// fire on touch-up.
	/// </summary>
	public virtual void Update() {
		CheckWeaponsSelector();
		CheckAmmo();

		// hasAdBeenShown latches, so the banner is requested once per component lifetime;
		// tutorials skip the banner itself but still start its close timer.
		if (!settings.AreAdsRemoved && !hasAdBeenShown) {
			hasAdBeenShown = true;
			settings.timeWhenBannerAdLastShown = Time.time;
			isBannerAdShowing = true;
			if (Application.platform == RuntimePlatform.Android && GeneralSettings.compilationScheme == GeneralSettings.CompilationScheme.ANDROID_CHINESE_ADS) EvledexIns.Instance.ShowBannerAdCs(1);
			else {
				if (!LevelController.isInTutorial) {
					MoPubMultiPlatformManager.CreateBanner(MoPubMultiPlatformManager.BannerType.MEDIUM_RECTANGLE, MoPubMultiPlatformManager.AdPosition.BOTTOM_CENTER, MoPubMultiPlatformEventListener.MoPubBannerAdUnitId);
				}
				StartCoroutine("CloseBannerCoroutine");
			}
		}
		if (!died) {
			if (Time.timeScale > 0) { UpdateNotifications(); }
			// Pausing requires a running level, a touch released over the pause button, and more
			// than 3.5 s since level load.
			if ((Time.timeScale > 0) && view.isUpTouchIn(hudPauseButtonRect) && Time.timeSinceLevelLoad > 3.5f)//web ca¡ia este error que no se por que. si se lo ejecuta mientras carga el lvl1, 
			{//por eso se hizo la condicion de que primero carguen los materiales y despues si se puede pausar.  
				Time.timeScale = 0;
				isPauseButtonPressed = Time.timeScale > 0 && view.isTouchIn(hudPauseButtonRect);
				// The last-shown ad time is refreshed only once the configured interval between
				// ads has passed.
				if(!settings.AreAdsRemoved && GeneralSettings.compilationScheme != GeneralSettings.CompilationScheme.ANDROID_CHINESE_ADS && Time.time > settings.timeWhenAdLastShown + settings.TimeBetweenAds) {
					settings.timeWhenAdLastShown = Time.time;
				}
				if (Application.platform == RuntimePlatform.Android && GeneralSettings.compilationScheme == GeneralSettings.CompilationScheme.ANDROID_CHINESE_ADS) EvledexIns.Instance.ShowFullScreenAdCs("gamepause");
			}
			UpdateSelectState();
			// Radar geometry is recomputed every frame before the level ends, paused or not, so it
			// follows the camera.
			if (hudRadarEnabled) {
				hudRadarPlayerViewRect = ComputeHUDRadarPlayerViewRect();
				ComputeHUDRadarPoints();
			}
			// Pause-menu actions: the middle button goes to the main menu, the resume rect
			// unpauses, and the left button restarts the current mode. The time scale is set back
			// to 1 so the loaded scene starts at normal speed.
			if (Mathf.Approximately(Time.timeScale, 0)) {
				isHomeButtonPressed = view.isTouchIn(ComputeHUDMiddlePauseControlButtonRect());
				isRestartButtonPressed = view.isTouchIn(ComputeHUDLeftPauseControlButtonRect());
				isResumeButtonPressed = view.isTouchIn(hudResumeButtonRect);
				isAldeniaMoreGamesButtonPressed = view.isTouchIn(aldeniaMoreGamesButtonRect);
				isAldeniaScoreButtonPressed = view.isTouchIn(aldeniaScoreButtonRect);
				if (view.isUpTouchIn(ComputeHUDMiddlePauseControlButtonRect())) {
					Application.LoadLevel("MainMenu");
					Time.timeScale = 1;
				} else if (view.isUpTouchIn(hudResumeButtonRect)) {
					Time.timeScale = 1;
				} else if (view.isUpTouchIn(ComputeHUDLeftPauseControlButtonRect())) {
					// A restart reloads by mode: the tutorial scene, the endless scene, or a
					// classic scene chosen by whether the level is a survival level, with the
					// level number carried over in the static field.
					LevelController.level = levelNumber;
					Debug.LogError("Tutorial : " + LevelController.isInTutorial + "," + "EndlessMode : " + LevelController.isInEndlessMode); 
					if (LevelController.isInTutorial) { Application.LoadLevel("Tutorial"); }
					else if (LevelController.isInEndlessMode) { Application.LoadLevel("EndlessMode"); }
					else {
						LevelController.level = levelNumber;
						Application.LoadLevel(levelIsSurvival ? "ClassicModeLevel4" : "ClassicModeLevel2");
					}
					Time.timeScale = 1;
				}
			}
		} else {
			// End-screen buttons respond only after TextCoroutine finishes. Home and restart set
			// the settings flag requesting an ad, except when restarting the tutorial. The right
			// button, drawn only after a win, unpauses and loads the stored next level through the
			// level controller.
			if (showScoreButtons) {
				isHomeButtonPressed = view.isTouchIn(ComputeHUDMiddlePauseControlButtonRect());
				isRestartButtonPressed = view.isTouchIn(ComputeHUDLeftPauseControlButtonRect());
				isResumeButtonPressed = view.isTouchIn(ComputeHUDRightPauseControlButtonRect());
				if (view.isUpTouchIn(ComputeHUDMiddlePauseControlButtonRect())) {
					settings.shouldShowRevMobAd = true;
					Application.LoadLevel("MainMenu");
					Time.timeScale = 1;
				} else if (view.isUpTouchIn(ComputeHUDLeftPauseControlButtonRect())) {
					settings.shouldShowRevMobAd = true;
					Debug.LogError("Tutorial : " + LevelController.isInTutorial + "," + "EndlessMode : " + LevelController.isInEndlessMode); 
					if (LevelController.isInTutorial) {
						settings.shouldShowRevMobAd = false;
						Application.LoadLevel("Tutorial");
					} else if (LevelController.isInEndlessMode) { Application.LoadLevel("EndlessMode"); }
					else {
						LevelController.level = levelNumber;
						Application.LoadLevel(levelIsSurvival ? "ClassicModeLevel4" : "ClassicModeLevel2");
					}
				} else if (view.isUpTouchIn(ComputeHUDRightPauseControlButtonRect())) {
					settings.shouldShowRevMobAd = true;
					Time.timeScale = 1;
					level.StartCoroutine(level.FadeOutSoundAndLoadLevel(nextLevel));
				}
			}
		}
	}
	/// <summary>
	/// Elapsed-time clock at the top, just right of the radar, shown only during a running level
	/// when enabled; it uses the same m:ss format as the score screen.
	/// </summary>
	public virtual void DrawSurvivedTime() {
		if (hudSurviveTimeEnabled && !won && !died) {
			GUISkin oldGUISkin = GUI.skin;
			GUI.skin = hudSurviveTimeSkin;
			
			Rect hudSurviveRect =  new Rect(Screen.width * hudSurviveMarginLeft + hudRadarRect.width,
			                                0,
			                                Screen.width, Screen.height * hudSurviveTimeHeight);
			
			float mins = Mathf.Floor(Time.timeSinceLevelLoad / 60);
			float secs = Mathf.Floor(Time.timeSinceLevelLoad - mins * 60);
			
			string timstr = mins + ":" + (secs >= 10 ? String.Empty : "0") + secs;
			
			GUI.Label(hudSurviveRect, timstr);
			
			GUI.skin = oldGUISkin;
		}
	}
	/// <summary>
	/// Compares squared distances to avoid a square root; a point exactly on the circle counts as
	/// inside.
	/// </summary>
	public virtual bool isContainedInCircle (float x, float y, float circleX, float circleY, float radius) {
		float distanceX = x - circleX;
		float distanceY = y - circleY;
		return (distanceX * distanceX + distanceY * distanceY > radius * radius) ? false : true;
	}
	/// <summary>
	/// Draw order sets the layering: survival timer, blood, then either the live HUD or the end
	/// overlay and score text, then the flash, and last the pause overlay and its buttons so they
	/// cover everything. The completion percentage comes from the progress slider (0.437 becomes
	/// 44) and appears only on the pause overlay in classic levels.
	/// </summary>
	public virtual void OnGUI() {
		float percentage = 0;
		if (!isInEndlessMode && !isInTutorial) {
			float sliderValue = progressBar.sliderValue * 100;
			percentage = Mathf.Round(sliderValue);
		}

		DrawSurvivedTime();

		Texture topLeftButtonTexture = null;
		Texture bottomLeftButtonTexture = null;
		Texture topRightButtonTexture = null;

		DrawHUDBlood();

		if (!died) {
			if (showStatusBars) {
				GUI.DrawTexture(hudAmmoRect, weapons.ammo <= 0 ? hudNoAmmoTexture : hudAmmoTexture);
				GUI.DrawTexture(ComputeHUDAmmoBarRect(), hudAmmoBarTexture);
				
				GUI.DrawTexture(hudHealthRect, hudHealthTexture);
				GUI.DrawTexture(ComputeHUDHealthBarRect(), hudHealthBarTexture);
			}
			if (hudRadarEnabled) { DrawRadar(); }
			// In beginner mode the joystick shows while the view reports a beginner target touch
			// or it is forced on; otherwise the movement input is zeroed on every call so no stale
			// vector remains.
			if (settings.IsBeginnerModeEnabled && (view.isTargetTouchBeginnerMode || drawViewPad)) {
				DrawHUDViewPadAndStick();
			} else {
				view.resetBeginnerModePosition();
				view.MovementVector = Vector2.zero;
			}
			// Without beginner mode and outside the tutorial, the two camera-turn regions are
			// shaded and their arrows drawn rotated by 270° and 90°.
			if (!settings.IsBeginnerModeEnabled && !level.isTutorial) {
				DrawRectangle(view.LeftRegion, regionOpacity);
				DrawRectangle(view.RightRegion, regionOpacity);
				DrawTurnCameraArrow(leftTurnCameraArrowRect, regionOpacity, 270);
				DrawTurnCameraArrow(rightTurnCameraArrowRect, regionOpacity, 90);
			}
			topLeftButtonTexture = !isPauseButtonPressed ? hudPauseButtonTexture : hudPauseButtonPressedTexture;
			GUI.DrawTexture(hudPauseButtonRect, topLeftButtonTexture);
			
			DrawHUDScore();
			DrawHUDSelect();
			DrawNotifications();
		} else {
			// The end overlay uses the loss or win texture at the dead-overlay alpha; the rows
			// queued by TextCoroutine are drawn through Text.OnGUIDraw.
			Texture background = !isAWin ? deadHudOverlay : winHudOverlay;
			float oldColorAlpha = GUI.color.a;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, deadOverlayAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, oldColorAlpha);
			if (showScoreButtons) {
				bottomLeftButtonTexture = !isHomeButtonPressed ? hudHomeButtonTexture : hudHomeButtonPressedTexture;
				GUI.DrawTexture(ComputeHUDMiddlePauseControlButtonRect(), bottomLeftButtonTexture);
				
				topLeftButtonTexture = !isRestartButtonPressed ? hudRestartButtonTexture : hudRestartButtonPressedTexture;
				GUI.DrawTexture(ComputeHUDLeftPauseControlButtonRect(), topLeftButtonTexture);
				
				if (isAWin) {
					topRightButtonTexture = !isResumeButtonPressed ? hudResumeButtonTexture : hudResumeButtonPressedTexture;
					GUI.DrawTexture(ComputeHUDRightPauseControlButtonRect(), topRightButtonTexture);
				}
			}
			Text.OnGUIDraw();
		}
		DrawHUDFlash();

		if (Mathf.Approximately(Time.timeScale, 0)) { // Pause overlay.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), hudPauseOverlayTexture);

			if (!isInEndlessMode && !isInTutorial) {
				GUISkin oldGUISkin = GUI.skin;
				settingsValueSkin.label.font = fonts.bigFont;
				GUI.skin = settingsValueSkin;
				GUI.Label(new Rect(Screen.width / 2 * 0.5f,  Screen.height * 0.1f, classicModeLeftMargin * Screen.width, classicModeTopMargin * Screen.height), percentage +" % Accomplished ");
				GUI.skin = oldGUISkin;
			}

			topLeftButtonTexture = !isHomeButtonPressed ? hudHomeButtonTexture : hudHomeButtonPressedTexture;
			GUI.DrawTexture(ComputeHUDMiddlePauseControlButtonRect(), topLeftButtonTexture);
			
			bottomLeftButtonTexture = !isRestartButtonPressed ? hudRestartButtonTexture : hudRestartButtonPressedTexture;
			GUI.DrawTexture(ComputeHUDLeftPauseControlButtonRect(), bottomLeftButtonTexture);
			
			topRightButtonTexture = !isResumeButtonPressed ? hudResumeButtonTexture : hudResumeButtonPressedTexture;
			GUI.DrawTexture(hudResumeButtonRect, topRightButtonTexture);
		}
	}

	/// <summary>
	/// Strip starting at the classic-mode margins and running to the right edge, with its height a
	/// fraction of the screen height.
	/// </summary>
	public virtual Rect ComputeClassicModeRect()
	{
		float top = classicModeTopMargin * Screen.height;
		float left = classicModeLeftMargin * Screen.width;
		float width = Screen.width - left;
		float height = classicModeHeight * Screen.height;

		return new Rect(left, top, width, height);
	}

	/// <summary>
	/// Draws a white texture tinted with the current colour at the given alpha, then restores the
	/// full GUI colour.
	/// </summary>
	public virtual void DrawRectangle(Rect rect, float opacity) {
		Color currentColor = GUI.color;
		GUI.color = new Color(currentColor.r, currentColor.g, currentColor.b, opacity);
		GUI.DrawTexture(rect, whiteSquareTexture);
		GUI.color = currentColor;
	}

	/// <summary>
	/// Draws the arrow at the given alpha, rotated about its own center; matrix and colour are
	/// restored afterwards.
	/// </summary>
	public virtual void DrawTurnCameraArrow(Rect rect, float opacity, float rotation) {
		Color currentColor = GUI.color;
		GUI.color = new Color(currentColor.r, currentColor.g, currentColor.b, opacity);
		Matrix4x4 matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(rotation, rect.center);
		GUI.DrawTexture(rect, turnCameraArrowTexture);
		GUI.matrix = matrixBackup;
		GUI.color = currentColor;
	}

	public virtual Rect ComputeAldeniaMoreGamesButtonRect() {
		float left = aldeniaMoreGamesButtonLeftMargin * Screen.width;
		float top = aldeniaMoreGamesButtonTopMargin * Screen.height;
		float width = aldeniaMoreGamesButtonWidth * Screen.width;
		float height = aldeniaMoreGamesButtonHeight * Screen.height;
		return new Rect(left, top, width, height);
	}
	/// <summary>
	/// The height reuses the more-games button's height fraction, so both buttons have the same
	/// height.
	/// </summary>
	public virtual Rect ComputeAldeniaScoreButtonRect() {
		float left = aldeniaScoreButtonLeftMargin * Screen.width;
		float top = aldeniaScoreButtonTopMargin * Screen.height;
		float width = aldeniaScoreButtonWidth * Screen.width;
		float height = aldeniaMoreGamesButtonHeight * Screen.height;
		return new Rect(left, top, width, height);
	}

	/// <summary>
	/// Drawn as a label; the pressed flag set in Update swaps in the hover skin, and the previous
	/// skin is restored.
	/// </summary>
	public virtual void DrawAldeniaMoreGamesButton() {
		GUISkin oldGUISkin = GUI.skin;
		GUI.skin = !isAldeniaMoreGamesButtonPressed ? menuOptionSkin : menuHoverOptionSkin;
		GUI.Label(aldeniaMoreGamesButtonRect, aldeniaMoreGamesButtonText);
		GUI.skin = oldGUISkin;
	}

	public virtual void DrawAldeniaScoreButton() {
		GUISkin oldGUISkin = GUI.skin;
		GUI.skin = !isAldeniaScoreButtonPressed ? menuOptionSkin : menuHoverOptionSkin;
		GUI.Label(aldeniaScoreButtonRect, aldeniaScoreButtonText);
		GUI.skin = oldGUISkin;
	}
}
