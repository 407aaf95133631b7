/*
 * Runs the main menu. Awake clears the mode flags, copies this component's art and layout into
 * ClassicLevelButton's static settings, rebuilds one button per level and places the Endless Mode
 * and Tutorial options. Each frame Update hands input to the level buttons and then checks for a
 * release over either option, and OnGUI draws the buttons first and the options over them. Picking
 * an option starts FadeOutSoundAndLoadLevel, which sets isLoading so that Update ignores further
 * input, fades the music, sets the survival flags on the enemy behaviours and loads the scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainMenuController : MonoBehaviour
{
	/// <summary>
	/// Static, so it outlasts scene loads. FadeOutSoundAndLoadLevel reads it to decide survival
	/// mode.
	/// </summary>
	[System.NonSerialized] static public int level;
	
	// Level buttons (ClassicLevelButton's layout and art)
	public Texture levelButtonTexture;
	public Texture levelButtonPressedTexture;
	public GUISkin levelButtonSkin;
	public GUISkin levelButtonPressedSkin;
	public float levelButtonSize = 0.15f;
	public float levelButtonsLeftMargin = 0.1f;
	public float levelButtonsTopMargin = 0.2f;
	public float levelButtonsPadding = 0.02f;
	public int levelButtonsRowItems = 6;
	
	public Texture starNotAchievedTexture;
	public Texture starAchievedTexture;
	public float starSize = 0.03f;
	public float starLeftMargin = 0.01f;
	public float starTopMargin = 0.01f;
	public float starPadding = 0.005f;
	
	// Menu options
	public GUISkin menuOptionSkin;
	public GUISkin menuHoverOptionSkin;
	/// <summary>
	/// These are fractions of the screen. ComputeMenuOptionRect multiplies them by Screen.width and
	/// Screen.height.
	/// </summary>
	public float menuOptionsTopMargin = 0.8f;
	public float menuOptionHeight = 0.1f;
	public float menuOptionWidth = 0.4f;
	
	private GeneralSettings settings = GeneralSettings.GetInstance();
	private AudioSource music;
	private FontManager fonts;
	private L18n l18n;
	
	private string endlessModeText;
	private string tutorialText;
	private Rect endlessModeRect;
	private Rect tutorialRect;
	private bool isEndlessModeHover;
	private bool isTutorialHover;
	private bool isLoading;
	
	public virtual void Awake()
	{
		// This skips Unity's layout pass for OnGUI. That is fine here because the drawing uses
		// only GUI calls with explicit rectangles and no GUILayout.
		useGUILayout = false;
		
		// A mode that has run leaves these set: the menu starts from a classic level.
		LevelController.isInEndlessMode = false;
		LevelController.isInTutorial = false;
		
		// GetComponent gives null when there is no AudioSource. The null checks here and in the
		// fade loop let the menu run without music.
		music = GetComponent(typeof(AudioSource)) as AudioSource;
		if(music != null) music.mute = !settings.IsMusicEnabled;
		fonts = GetComponent(typeof(FontManager)) as FontManager;
		l18n = GetComponent(typeof(L18n)) as L18n;
		
		menuOptionSkin.label.font = fonts.bigFont;
		menuHoverOptionSkin.label.font = fonts.bigFont;
		levelButtonSkin.label.font = fonts.bigFont;
		levelButtonPressedSkin.label.font = fonts.bigFont;
		
		// All of these are static, so they are set before Init and the constructors below.
		// allButtonsEnabled is set back to true because FadeOutSoundAndLoadLevel cleared it during
		// an earlier visit, and the static value survives the scene change.
		ClassicLevelButton.defaultTexture = levelButtonTexture;
		ClassicLevelButton.pressedTexture = levelButtonPressedTexture;
		ClassicLevelButton.defaultSkin = levelButtonSkin;
		ClassicLevelButton.pressedSkin = levelButtonPressedSkin;
		ClassicLevelButton.scrollPosition = Vector2.zero;
		ClassicLevelButton.buttonSize = levelButtonSize;
		ClassicLevelButton.leftMargin = levelButtonsLeftMargin;
		ClassicLevelButton.topMargin = levelButtonsTopMargin;
		ClassicLevelButton.padding = levelButtonsPadding;
		ClassicLevelButton.rowItems = levelButtonsRowItems;
		ClassicLevelButton.starNotAchievedTexture = starNotAchievedTexture;
		ClassicLevelButton.starAchievedTexture = starAchievedTexture;
		ClassicLevelButton.starSize = starSize;
		ClassicLevelButton.starLeftMargin = starLeftMargin;
		ClassicLevelButton.starTopMargin = starTopMargin;
		ClassicLevelButton.starPadding = starPadding;
		ClassicLevelButton.allButtonsEnabled = true;
		ClassicLevelButton.mainMenuController = this;
		
		// Init empties the static button list left from an earlier visit. The loop then makes
		// buttons for levels 1 through TotalNumberOfLevels and does not keep the new objects here.
		ClassicLevelButton.Init();
		for(int lvl = 1; lvl <= settings.TotalNumberOfLevels; lvl++)
			new ClassicLevelButton(lvl);
		
		endlessModeText = l18n.Get("Endless Mode");
		tutorialText = l18n.Get("Tutorial");
		// Index 0 is the slot just left of the screen centre and index 1 the slot just right of
		// it.
		endlessModeRect = ComputeMenuOptionRect(0);
		tutorialRect = ComputeMenuOptionRect(1);
		
		// Starts sign-in with the platform's social service. The result goes to SocialGame's
		// ProcessAuthentication callback.
		Social.localUser.Authenticate(SocialGame.GetInstance().ProcessAuthentication);
	}
	
	/// <summary>
	/// On a 1024x768 screen with the defaults, the width is 409.6 and the height 76.8. Index 0 gets
	/// left = 512 - 409.6 = 102.4, any other index gets left = 512, and both get top = 614.4.
	/// Screen.width / 2 is integer division, so an odd width of 1025 also gives 512.
	/// </summary>
	public virtual Rect ComputeMenuOptionRect(int index)
	{
		float width = menuOptionWidth * Screen.width;
		float height = menuOptionHeight * Screen.height;
		float left = index == 0 ? Screen.width / 2 - width : Screen.width / 2;
		float top = menuOptionsTopMargin * Screen.height;
		return new Rect(left, top, width, height);
	}
	
	public virtual void Update()
	{
		// Once a load has begun, input is ignored, so a second release cannot start another fade
		// coroutine.
		if(isLoading)
			return;
		
		ClassicLevelButton.OnUpdate();
		
		// The hover flags are true only while the button is held over an option. A load starts
		// only on the frame of release, and the else makes sure one release loads at most one
		// scene.
		isEndlessModeHover = isTouchIn(endlessModeRect);
		isTutorialHover = isTouchIn(tutorialRect);
		if(isUpTouchIn(endlessModeRect))
		{
			LevelController.isInEndlessMode = true;
			StartCoroutine(FadeOutSoundAndLoadLevel("EndlessMode"));
		}
		else if(isUpTouchIn(tutorialRect))
		{
			LevelController.isInTutorial = true;
			StartCoroutine(FadeOutSoundAndLoadLevel("Tutorial"));
		}
	}
	
	public virtual void OnGUI()
	{
		// The options are drawn after the level buttons, so they sit on top where the two overlap.
		ClassicLevelButton.OnGUIDraw();
		DrawMenuOption(endlessModeRect, endlessModeText, isEndlessModeHover);
		DrawMenuOption(tutorialRect, tutorialText, isTutorialHover);
	}
	
	public virtual void DrawMenuOption(Rect rect, string text, bool isHover)
	{
		// The previous skin is put back so that OnGUI code running after this still sees its own
		// skin.
		GUISkin oldGUISkin = GUI.skin;
		GUI.skin = !isHover ? menuOptionSkin : menuHoverOptionSkin;
		GUI.Label(rect, text);
		GUI.skin = oldGUISkin;
	}
	
	/// <summary>
	/// isLoading and the disabled buttons take effect before the first yield, so no input is
	/// handled during the fade. The volume drops by 0.1 every 0.1 s: from full volume that is about
	/// ten steps, or roughly a second.
	/// </summary>
	public virtual IEnumerator FadeOutSoundAndLoadLevel(string loadLevel)
	{
		isLoading = true;
		ClassicLevelButton.allButtonsEnabled = false;
		while (music != null && music.volume > 0){
			music.volume = music.volume - 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		// As LevelController's: levels 4, 8, 12 and 16 are survival levels.
		bool survival = !LevelController.isInEndlessMode && !LevelController.isInTutorial &&
			(level == 4 || level == 8 || level == 12 || level == 16);
		// The flags are static, so they are still set for the enemy behaviours in the loaded
		// scene. For example, classic level 8 gives true, while endless mode or the tutorial gives
		// false whatever the level is.
		PrivateBehaviour.isInSurvivalMode = survival;
		HummerBehaviour.isInSurvivalMode = survival;
		TankBehaviour.isInSurvivalMode = survival;
		Application.LoadLevel(loadLevel);
	}
	
	/// <summary>
	/// Input.mousePosition counts y from the bottom, but GUI rectangles count it from the top, so y
	/// is flipped. On a 768-pixel-high screen, mouse y 700 becomes 68. This check is true on every
	/// frame that button 0 is held over the rectangle.
	/// </summary>
	static public bool isTouchIn(Rect where)
	{
		Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		bool result = Input.GetMouseButton(0);
		if(result)
			result = where.Contains(pos);
		return result;
	}
	
	/// <summary>
	/// Unlike isTouchIn, this is true only on the single frame when button 0 is released over the
	/// rectangle.
	/// </summary>
	static public bool isUpTouchIn(Rect where)
	{
		Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		bool result = Input.GetMouseButtonUp(0);
		if(result)
			result = where.Contains(pos);
		return result;
	}
}
