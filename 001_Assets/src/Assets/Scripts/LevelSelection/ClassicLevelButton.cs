/*
 * Builds and runs a paged grid of level-select buttons. Each constructor adds its instance to a
 * static list, and OnGUIDraw and OnUpdate walk that list to draw or update each button. Layout,
 * textures and skins are static fields shared by all buttons. They must be set before any button
 * is built, because ComputeRect reads them in the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public partial class ClassicLevelButton
{
	[System.NonSerialized] static private List<ClassicLevelButton> buttons = new List<ClassicLevelButton>();
	
	[System.NonSerialized] static public Texture defaultTexture;
	[System.NonSerialized] static public Texture pressedTexture;
	[System.NonSerialized] static public GUISkin defaultSkin;
	[System.NonSerialized] static public GUISkin pressedSkin;
	
	[System.NonSerialized] static public Vector2 scrollPosition = Vector2.zero;
	
	[System.NonSerialized] static public float buttonSize;
	[System.NonSerialized] static public float leftMargin;
	[System.NonSerialized] static public float topMargin;
	[System.NonSerialized] static public float padding;
	[System.NonSerialized] static public int rowItems;
	
	[System.NonSerialized] static public Texture starNotAchievedTexture;
	[System.NonSerialized] static public Texture starAchievedTexture;
	[System.NonSerialized] static public float starSize;
	[System.NonSerialized] static public float starLeftMargin;
	[System.NonSerialized] static public float starTopMargin;
	[System.NonSerialized] static public float starPadding;
	
	[System.NonSerialized] static public bool allButtonsEnabled;
	
	
	// Static functions
	static public void OnGUIDraw()
	{
		foreach(ClassicLevelButton button in buttons)
		{
			button.Draw();
		}
	}
	
	static public void OnUpdate()
	{
		foreach(ClassicLevelButton button in buttons)
		{
			if(button.Update())
				break;
		}
	}
	
	
	// Instance
	private GeneralSettings settings;
	
	private bool enabled;
	private Rect rect;
	private bool isHover;
	private GUISkin skin;
	
	private int level;
	
	private Vector2 originalPosition = Vector2.zero;
	
	public ClassicLevelButton(int lvl)
	{
		settings = GeneralSettings.GetInstance();
		
		level = lvl;
		// Only levels up to MaxLevelReached respond to touches; the rest are drawn faded.
		this.enabled = (level <= settings.MaxLevelReached);
		ComputeRect();
		
		buttons.Add(this);
	}
	
	private void ComputeRect()
	{
		float sizePx = Screen.height * buttonSize;
		
		float leftMarginPx = Screen.width * leftMargin;
		float topMarginPx = Screen.height * topMargin;
		float paddingPx = Screen.width * padding;
		
		// Levels fill rowItems columns and three rows per page, and each page sits one screen
		// width further right. With rowItems 5, level 17 gives col 1, row 0, page 1. A rowItems of
		// zero divides by zero.
		int col = (level - 1) % rowItems;
		int page = (level - 1)/(rowItems*3);
		int row = ((level - 1)/rowItems)%3;
		
		float x = leftMarginPx + col*sizePx + col*paddingPx + Screen.width*page;
		originalPosition.x = x;
		
		float y = topMarginPx + row * sizePx + row * paddingPx;
		originalPosition.y = y;
		
		this.rect = new Rect(x, y, sizePx, sizePx);
	}
	
	public virtual bool Update()
	{
		if(enabled && allButtonsEnabled)
		{
			// The hover state set here is what Draw later uses to choose the pressed or default
			// skin and texture.
			isHover = MainMenuController.isTouchIn(rect);
			if(MainMenuController.isUpTouchIn(rect) && enabled)
			{
				// Both controllers get the level before the coroutine fades the sound and loads
				// the scene named "ClassicModeLevel" plus the number.
				LevelController.level = level;
				MainMenuController.level = level;
				mainMenuController.StartCoroutine_Auto(mainMenuController.FadeOutSoundAndLoadLevel("ClassicModeLevel" + level));
				// Returning true makes OnUpdate stop, so at most one button acts on a release in a
				// frame.
				return true;
			}
		}
		return false;
	}
	
	public virtual void Draw()
	{
		// Only x follows scrollPosition, which slides whole pages sideways.
		rect.x = originalPosition.x + scrollPosition.x;
		var previousAlpha = GUI.color.a;
		var prevSkin = GUI.skin;
		
		// Disabled buttons are capped at 0.15 alpha. The skin and alpha are restored after
		// drawing, so later GUI calls are unaffected.
		float alpha = !enabled ? Mathf.Min(0.15f, previousAlpha) : previousAlpha;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.skin = !isHover ? defaultSkin : pressedSkin;
		var texture = !isHover ? defaultTexture : pressedTexture;
		GUI.DrawTexture(rect, texture);
		GUI.Label(rect, level.ToString());
		GUI.skin = prevSkin;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, previousAlpha);
	}
}
