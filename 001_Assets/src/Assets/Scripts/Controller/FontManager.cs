/*
 * Chooses a font pair and matching pixel sizes from four tiers by the screen's pixel count, which
 * is read afresh on each property access.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
	public Font littleLowFont;
	public Font bigLowFont;
	public Font littleMidLowFont;
	public Font bigMidLowFont;
	public Font littleMedFont;
	public Font bigMedFont;
	public Font littleHighFont;
	public Font bigHighFont;
	
	/// <summary>
	/// These are thresholds on width*height, tested from high to low with &gt;=. For example,
	/// 800x600 gives 480000, which meets midCutoff exactly and so selects the Med fonts with sizes
	/// 20 and 44. 640x480 gives 307200 and falls in the MidLow tier.
	/// </summary>
	public int midLowCutoff = 249600;
	public int midCutoff = 480000;
	public int highCutoff = 1880064;
	
	public Font littleFont { get { return Screen.width*Screen.height >= highCutoff ? littleHighFont : Screen.width*Screen.height >= midCutoff ? littleMedFont : Screen.width*Screen.height >= midLowCutoff ? littleMidLowFont : littleLowFont; } }
	public Font bigFont { get { return Screen.width*Screen.height >= highCutoff ? bigHighFont : Screen.width*Screen.height >= midCutoff ? bigMedFont : Screen.width*Screen.height >= midLowCutoff ? bigMidLowFont : bigLowFont; } }
	public float littleFontSize { get { return Screen.width*Screen.height >= highCutoff ? 42 : Screen.width*Screen.height >= midCutoff ? 20 : Screen.width*Screen.height >= midLowCutoff ? 18 : 16; } }
	public float bigFontSize { get { return Screen.width*Screen.height >= highCutoff ? 72 : Screen.width*Screen.height >= midCutoff ? 44 : Screen.width*Screen.height >= midLowCutoff ? 34 : 24; } }
}
