/*
 * Scrolls a text asset up the screen as a GUI label, then loads nextScene once the label has left
 * the top or once a fade-out started by any key ends. Update moves the label and decides when to
 * leave, and OnGUI draws it with the fading alpha.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour
{
	public TextAsset text;
	public float speed = 1;
	public float fadeOutLapse = 1;
	public GUISkin skin;
	public string nextScene;
	
	private FontManager fonts;
	private Rect currentRect;
	private float outTimestamp;
	private bool isOnFadeOut;
	private string textString;
	private float textlines;
	private float currentY;
	
	public void Awake()
	{
		textString = text.text;
		// Splitting on both \n and \r with empty entries removed counts "A\r\n\r\nB" as 2 lines,
		// so CRLF endings and blank lines add no height.
		textlines = textString.Split(new string[]{"\n", "\r"}, System.StringSplitOptions.RemoveEmptyEntries).Length;
		fonts = GetComponent(typeof(FontManager)) as FontManager;
		skin.label.font = fonts.bigFont;
		currentY = Screen.height;
		currentRect = ComputeRect();
	}
	
	public void Update()
	{
		// Speed is measured in small-font heights per second: speed 1 with littleFontSize 20 moves
		// the text up 20 pixels per second.
		currentY -= Time.deltaTime*speed*fonts.littleFontSize;
		currentRect = ComputeRect();
		if(currentRect.y+currentRect.height < 0)
			Application.LoadLevel(nextScene);
		
		if(isOnFadeOut)
		{
			if(Time.time - outTimestamp >= fadeOutLapse) Application.LoadLevel(nextScene);
		}
		else if(Input.anyKey)
		{
			isOnFadeOut = true;
			outTimestamp = Time.time;
		}
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		if(isOnFadeOut)
		{
			Color color = GUI.color;
			// Alpha falls linearly: with fadeOutLapse 1, alpha is 0.75 at 0.25 s after the key
			// press.
			color.a = 1 - (Time.time - outTimestamp)/fadeOutLapse;
			GUI.color = color;
		}
		GUI.Label(currentRect, textString);
	}
	
	private Rect ComputeRect()
	{
		float textheight = textlines*(fonts.bigFontSize*2);
		return new Rect(0, currentY, Screen.width, textheight);
	}
}
