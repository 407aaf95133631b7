using System;
using UnityEngine;

public partial class StatusController : MonoBehaviour {

	public enum Position {Top, Right, Bottom, Left};
	public enum Direction {Forward, Right, Backward, Left};

	[System.NonSerialized]
	public static bool isInEndlessMode = false;
	[System.NonSerialized]
	public static bool isInTutorial = false;

	public GameObject weaponsObject;
	public UISlider progressBar;

	// Set by the level controller
	public int levelNumber;
	public bool levelIsEndless = false;
	public bool levelIsSurvival = false;
	public bool hudSurviveTimeEnabled = false;

	string nextLevel;
	bool timePlayedEventSent = false;

	// Ads
	RevMob revmob;
	bool adsRemoved;
	bool revMobAdShown = false;
	bool revMobAdFinished = false;

	Rect aldeniaMoreGamesButtonRect;
	Rect aldeniaScoreButtonRect;

	// Weapons selector swipe
	bool isSelectButtonPressed = false;
	Vector2 swipeOrigin;
	bool lastSelectState = false;
	float lastSelectProgress = 0;
	bool areArrowsHidden = false;

	// The HUD art is not in the scripts: each texture alias gets a blank placeholder named after it.
	public StatusController() {
		hudAmmoTexture = PlaceholderTexture("hudAmmoTexture");
		hudNoAmmoTexture = PlaceholderTexture("hudNoAmmoTexture");
		hudAmmoBarTexture = PlaceholderTexture("hudAmmoBarTexture");
		hudNotificationTexture = PlaceholderTexture("hudNotificationTexture");
		hudShootButtonTexture = PlaceholderTexture("hudShootButtonTexture");
		hudSelectButtonTexture = PlaceholderTexture("hudSelectButtonTexture");
		hudSelectButtonPressedTexture = PlaceholderTexture("hudSelectButtonPressedTexture");
		hudSelectLeftArrowTexture = PlaceholderTexture("hudSelectLeftArrowTexture");
		hudSelectRightArrowTexture = PlaceholderTexture("hudSelectRightArrowTexture");
		hudSelectAKThumbnail = PlaceholderTexture("hudSelectAKThumbnail");
		hudSelectMGThumbnail = PlaceholderTexture("hudSelectMGThumbnail");
		hudSelectBZThumbnail = PlaceholderTexture("hudSelectBZThumbnail");
		hudHealthTexture = PlaceholderTexture("hudHealthTexture");
		hudGreenBloodTexture = PlaceholderTexture("hudGreenBloodTexture");
		hudBloodTexture = PlaceholderTexture("hudBloodTexture");
		hudFlahsTexture = PlaceholderTexture("hudFlahsTexture");
		hudHealthBarTexture = PlaceholderTexture("hudHealthBarTexture");
		hudViewPadTexture = PlaceholderTexture("hudViewPadTexture");
		hudViewPadStickTexture = PlaceholderTexture("hudViewPadStickTexture");
		hudScoreTexture = PlaceholderTexture("hudScoreTexture");
		hudPauseButtonTexture = PlaceholderTexture("hudPauseButtonTexture");
		hudPauseButtonPressedTexture = PlaceholderTexture("hudPauseButtonPressedTexture");
		hudPauseOverlayTexture = PlaceholderTexture("hudPauseOverlayTexture");
		winHudOverlay = PlaceholderTexture("winHudOverlay");
		deadHudOverlay = PlaceholderTexture("deadHudOverlay");
		hudHomeButtonTexture = PlaceholderTexture("hudHomeButtonTexture");
		hudHomeButtonPressedTexture = PlaceholderTexture("hudHomeButtonPressedTexture");
		hudRestartButtonTexture = PlaceholderTexture("hudRestartButtonTexture");
		hudRestartButtonPressedTexture = PlaceholderTexture("hudRestartButtonPressedTexture");
		hudResumeButtonTexture = PlaceholderTexture("hudResumeButtonTexture");
		hudResumeButtonPressedTexture = PlaceholderTexture("hudResumeButtonPressedTexture");
		hudRadarTexture = PlaceholderTexture("hudRadarTexture");
		hudRadarPointTexture = PlaceholderTexture("hudRadarPointTexture");
		hudRadarPlayerViewTexture = PlaceholderTexture("hudRadarPlayerViewTexture");
		hudRadarPointRedTexture = PlaceholderTexture("hudRadarPointRedTexture");
		whiteSquareTexture = PlaceholderTexture("whiteSquareTexture");
	}

	static Texture2D PlaceholderTexture(string textureName) {
		Texture2D texture = new Texture2D(64, 64);
		texture.name = textureName;
		return texture;
	}
}
