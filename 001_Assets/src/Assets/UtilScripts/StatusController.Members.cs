/*
 * State of a partial MonoBehaviour for a level's HUD: mode flags, the weapons object and progress
 * bar it is wired to, ad flags, button rectangles and weapon-selector swipe state.
 */
using System;
using UnityEngine;

public partial class StatusController : MonoBehaviour {

	public enum Position {Top, Right, Bottom, Left};
	public enum Direction {Forward, Right, Backward, Left};

	/// <summary>
	/// Static, so one value is shared by every instance and outlasts a scene load.
	/// </summary>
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
}
