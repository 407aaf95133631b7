/*
 * Adds the tutorial's inspector settings and working state to LevelController. The public fields
 * size and style the classic-mode text, the fading arrows, the messages, the tap prompt and the
 * turn-camera arrows and regions, with separate iPad and iPhone sizes where the layout differs.
 * The protected fields keep references to the font, view and weapons controllers, the current
 * message with its timestamp and fade flags, a start rotation and angle, and slots for one box,
 * one tank, one hummer and six privates.
 */
using UnityEngine;
using System;

// TutorialController's own fields. Its class is not partial, so they live in its base class.
public partial class LevelController : MonoBehaviour
{
	public float classicModeTopMargin;
	public float classicModeIPhoneTopMargin;
	public float classicModeLeftMargin;
	public float classicModeHeight;
	public string classicModeText;

	public float arrowsFadeInLapse;
	public float arrowsFadeOutLapse;
	public float arrowsSize;
	public Texture arrowsTexture;

	public float messageFadeInLapse;
	public float messageFadeOutLapse;
	public float messageHeightIPad;
	public float messageMarginTop;
	public float messageWidthIPad;
	public float messageWidthIPhone;
	public float messageHeightIPhone;
	public GUISkin messageSkin;

	public float tapHeight;
	public float tapWidth;
	public GUISkin tapSkin;

	public float timeBetweenTryAgainNotifications;
	public float regionOpacity;
	public float turnCameraArrowWidth;
	public float turnCameraArrowHeight;
	public Texture whiteSquareTexture;

	protected FontManager fonts;
	protected ViewController view;
	protected WeaponsController weapons;
	protected float weaponsOriginHeight;

	protected string messageText;
	protected float messageTimestamp;
	protected bool messageEnabled;
	protected bool messageIsOnFadeOut;
	protected Rect messageRect;
	protected Vector2 messageRectCenter;
	protected Rect tapRect;
	protected string tapMessage;

	protected int selGridInt;
	protected bool interruptor;
	protected bool showLeftRegion;
	protected bool showRightRegion;
	protected Rect leftTurnCameraArrowRect;
	protected Rect rightTurnCameraArrowRect;
	protected Arrow arrow;

	protected Quaternion startRotation;
	protected float startAngle;

	/// <summary>
	/// There are six private slots, currentPrivate through currentPrivate6, next to the single box,
	/// tank and hummer slots.
	/// </summary>
	protected GameObject box;
	protected GameObject currentTank;
	protected GameObject currentHummer;
	protected GameObject currentPrivate;
	protected GameObject currentPrivate2;
	protected GameObject currentPrivate3;
	protected GameObject currentPrivate4;
	protected GameObject currentPrivate5;
	protected GameObject currentPrivate6;
}
