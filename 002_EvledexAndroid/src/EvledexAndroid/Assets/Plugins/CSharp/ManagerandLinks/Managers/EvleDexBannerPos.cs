public class EvleDexBannerPos {
	/// <summary>
	/// left top position
	/// </summary>
	public const int POS_LEFT_TOP = 0;

	/// <summary>
	/// middle top position
	/// </summary>
	public const int POS_MID_TOP = 1;

	/// <summary>
	/// right top position
	/// </summary>
	public const int POS_RIGHT_TOP = 2;

	/// <summary>
	/// left middle position
	/// </summary>
	public const int POS_LEFT_MID = 3;

	/// <summary>
	/// middle middle position
	/// </summary>
	public const int POS_MID_MID = 4;

	/// <summary>
	/// middle right position
	/// </summary>
	public const int POS_MID_RIGHT = 5;

	/// <summary>
	/// left bottom position
	/// </summary>
	public const int POS_LEFT_BOTTOM = 6;

	/// <summary>
	/// midbottom position
	/// </summary>
	public const int POS_MID_BOTTOM = 7;

	/// <summary>
	/// right bottom position
	/// </summary>
	public const int POS_RIGHT_BOTTOM = 8;
}
