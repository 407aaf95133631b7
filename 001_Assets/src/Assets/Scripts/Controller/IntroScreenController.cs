/*
 * Plays the images as a timed slideshow, then loads nextScene. Update runs a fade cycle from
 * isOnFadeOut and currentTimestamp: fade in over fadeInDelay, hold for timelapse, fade out over
 * fadeOutDelay. Iterate then moves to the next image, and OnGUI draws it with currentAlpha.
 */
using UnityEngine;

public class IntroScreenController : MonoBehaviour {
	public float fadeInDelay = 1;
	public float fadeOutDelay = 1;
	public Texture[] images;
	public string nextScene;
	public Vector2[] sizes;
	public float timelapse = 3;
	
	public GUISkin loadingLabelSkin;
	public float loadingLabelMarginTop = .95f;
	public float loadingLabelMarginLeft = .5f;
	public float loadingLabelSize = .95f;
	
	private bool isOnFadeOut;
	private Texture currentImage;
	private float currentAlpha = 1;
	private int currentIndex;
	private float currentTimestamp;
	private float currentMaxAlpha = 1;
	private FontManager fonts;
	private Rect loadingLabelRect;
	
	/// <summary>
	/// Each entry in sizes is a fraction: y of the screen height and x of a 4:3 width, and the rect
	/// is centred. At 1920x1080, width43 is 1440, so a size of (0.5, 0.5) gives 720x540 at (600,
	/// 270).
	/// </summary>
	private Rect ComputeImageRectOf(int index)
	{
		float screenAR = Camera.main.aspect; // Screen ratio
		int width43 = Screen.height * 4 / 3; // width of 4:3 screen
		float height = sizes[index].y*Screen.height;
		float width = sizes[index].x*width43;
		float x = (Screen.width-width)/2;
		float y = (Screen.height-height)/2;
		return new Rect(x, y, width, height);
	}
	
	public void Awake()
	{
		currentIndex = 0;
		currentAlpha = 1;
		currentImage = images[currentIndex];
		currentTimestamp = Time.time;
		// Starting in fade-out shows the first image at full alpha and fades it out before Iterate
		// moves to index 1.
		isOnFadeOut = true;
		fonts = GetComponent(typeof(FontManager)) as FontManager;
		loadingLabelSkin.label.font = fonts.bigFont;
		loadingLabelRect = ComputeLoadingLabelRect();
	}
	
	public void Iterate()
	{
		// The next index must exist in both images and sizes; when they differ in length, the else
		// branch loads the scene early.
		if(currentIndex + 1 < images.Length && currentIndex + 1 < sizes.Length)
		{
			currentIndex++;
			currentImage = images[currentIndex];
			currentTimestamp = Time.time;
			isOnFadeOut = false;
		}
		else if(currentIndex + 1 == images.Length && currentIndex + 1 == sizes.Length)
		{
			currentIndex++;
		}
		else
		{
			Application.LoadLevel(nextScene);
		}
	}
	
	public void FadeOut(float initialAlpha)
	{
		currentMaxAlpha = initialAlpha;
		isOnFadeOut = true;
		currentTimestamp = Time.time;
	}
	
	public void Update()
	{
		if(isOnFadeOut)
		{
			if(Time.time - currentTimestamp <= fadeOutDelay)
			{
				float coef = 1-(Time.time - currentTimestamp)/fadeOutDelay;
				currentAlpha = coef * currentMaxAlpha;
			}
			else
			{
				currentAlpha = 0f;
				Iterate();
			}
		}
		else
		{
			if(Time.time - currentTimestamp < fadeInDelay)
				currentAlpha = (Time.time - currentTimestamp)/fadeInDelay;
			else if(Time.time - currentTimestamp - fadeInDelay >= timelapse)
				FadeOut(1f);
			else
				currentAlpha = 1f;
		}
		
		// Passing currentAlpha starts the fade-out at the current alpha without a jump, and the
		// isOnFadeOut check keeps a held key from restarting it.
		if(Input.anyKey && !isOnFadeOut) FadeOut(currentAlpha);
	}
	
	public void OnGUI()
	{
		if(currentIndex+1 <= images.Length && currentIndex+1 <= sizes.Length)
		{
			Color color = GUI.color;
			color.a = currentAlpha;
			GUI.color = color;
			GUI.DrawTexture(ComputeImageRectOf(currentIndex), currentImage);
		}
	}
	
	public Rect ComputeLoadingLabelRect()
	{
		var cx = loadingLabelMarginLeft*Screen.width;
		var cy = loadingLabelMarginTop*Screen.height;
		var size = loadingLabelSize*Screen.height;
		return new Rect(cx - size/2, cy, size, size);
	}
}
