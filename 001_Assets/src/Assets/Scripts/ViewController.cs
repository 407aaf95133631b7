/*
 * Steers the attached camera. Each Update turns a ViewPoint from input, adds a small cosine bob to
 * the object's height and aims the transform at the view point projected to the camera's far clip
 * distance. settings.IsBeginnerModeEnabled picks one of two schemes. One uses fixed steps from
 * input axes. The other uses a pad movement vector that also moves an on-screen marker and leaves
 * inertia that decays afterwards. It also offers mouse hit tests over screen regions and tracks
 * one swipe at a time.
 */
using System;
using UnityEngine;


[System.Serializable]public partial class ViewController : MonoBehaviour 
{
	/// <summary>
	/// Screen fractions: regionsSize sets the width or height of the edge strips,
	/// bottomMarginRegionSize sets the margin under targetRegion and the marker's lowest position.
	/// </summary>
	public float regionsSize = 0.25f;
	public float bottomMarginRegionSize = 0.15f;
	/// <summary>
	/// Passed to ViewPoint as the maximum and minimum view height.
	/// </summary>
	public float topLimit = 30f;
	public float bottomLimit = 1f;
	public float acceleration = 2f;
	public float beginnerModeViewAcceleration = 1.5f;
	public float deceleration = 0.1f;
	public float beginnerModeViewDeceleration = 0.1f;
	public float beginnerModePositionAcceleration = 1.5f;
	/// <summary>
	/// Bob amplitude in world units and period scale: Mathf.Cos takes radians, so with
	/// pitchingSpeed 150 one cycle lasts 2π·150/360, about 2.6 seconds.
	/// </summary>
	public float pitching = 0.0025f;
	public float pitchingSpeed = 150.0f;
	private Rect bottomRegion;
	private Rect leftRegion;
	private Rect rightRegion;
	private Rect topRegion;
	private Rect targetRegion;
	private ViewPoint viewPoint;
	private float yOrigin;
	private Vector2 inertia;
	private Touch currentTouch;
	private bool touchLooked;
	/// <summary>
	/// Set by IsNewSwipeIn on a press inside the given rect and cleared by UpdateSwipeTouch on the
	/// frame the left mouse button is released.
	/// </summary>
	private bool isSwipeTouchLooked;
	private Touch swipeTouch;
	public bool vwEnabled = true;
	private GeneralSettings settings = GeneralSettings.GetInstance();
	private Vector2 beginnerModePos;
	/// <summary>
	/// Pad offset supplied through MovementVector; beginner mode ignores it while the vector, taken
	/// as a point, lies inside targetRegion.
	/// </summary>
	private Vector2 movementVector=Vector2.zero;
	
	public virtual void Awake()
	{
		useGUILayout=false;
		touchLooked=false;
		
		status=(StatusController) GetComponent(typeof(StatusController));
		// initial point is this object y position
		yOrigin=transform.position.y;
		viewPoint=new ViewPoint(topLimit, bottomLimit);
		SetupRegions();

		beginnerModePos= new Vector2(Screen.width/2, Screen.height/2);
		
	}	
	
	public virtual void Disable()
	{
		vwEnabled=false;
	}	
	
	public virtual ViewPoint getViewPoint()
	{
		return(viewPoint);
	}
	
	public virtual Rect LeftRegion
	{
		get
		{
			return this.leftRegion;
		}
	}
	
	public virtual Rect RightRegion
	{
		get
		{
			return this.rightRegion;
		}
	}
	
	/// <summary>
	/// On a 1000x800 screen with the defaults, the side strips are 250 wide, the top and bottom
	/// strips are 200 high, and targetRegion starts at y 120 and is 680 high.
	/// </summary>
	public virtual void  SetupRegions()
	{
		var bottomMargin=Screen.height*bottomMarginRegionSize;
		var regionHeight=Screen.height*regionsSize;
		var regionWidth=Screen.width*regionsSize;
		bottomRegion=new Rect(0, 0, Screen.width, regionHeight);
		leftRegion=new Rect(0, 0, regionWidth, Screen.height);
		rightRegion=new Rect(Screen.width-regionWidth, 0, regionWidth, Screen.height);
		topRegion=new Rect(0, Screen.height-regionHeight, Screen.width, regionHeight);
		targetRegion=new Rect(0, bottomMargin, Screen.width, Screen.height-bottomMargin);
	}
	
	public virtual void UpdateSwipeTouch()
	{
		if (isSwipeTouchLooked) isSwipeTouchLooked=!Input.GetMouseButtonUp(0);
	}
	
	/// <summary>
	/// Skips the tracked swipe touch; in beginner mode only touches inside targetRegion are
	/// returned.
	/// </summary>
	public virtual UnityScript.Lang.Array getTargetTouches()
	{
		UnityScript.Lang.Array result=new UnityScript.Lang.Array();
		Touch[] touches = Input.touches;
		int len = touches.Length;
		for (int i=0; i<len; i++)
		{
			if (isSwipeTouchLooked && touches[i].Equals(swipeTouch)) continue;
			if (!settings.IsBeginnerModeEnabled || targetRegion.Contains(touches[i].position)) result.Push(touches[i]);
		}
		return result;
	}
	
	public virtual bool isTouchLooked
	{
		get
		{
			// True whenever Time.timeScale is not approximately 0; it reads no touch state.
			return !Mathf.Approximately(Time.timeScale, 0);
		}
	}
	
	public virtual Vector3 touchPosition
	{
		get
		{
			Vector2 touch;
			touch=Input.mousePosition;
			return (new Vector3(touch.x,touch.y, 0));
		}
	}

	public virtual Vector3 beginnerModePosition
	{
		get
		{
			return new Vector3((beginnerModePos.x), (beginnerModePos.y), 0);
		}
	}

	public virtual void resetBeginnerModePosition()
	{
		beginnerModePos= new Vector2(Screen.width/2, Screen.height/2);
	}
	
	public virtual object MovementVector
	{
		set
		{
			movementVector = (Vector2)value;
		}
	}
	
	public virtual bool isTargetTouchBeginnerMode
	{
		get
		{
			var result=isTouchLooked; 
			if (result) {
				// Uses the raw mouse position, whose y counts from the bottom of the screen.
				result=targetRegion.Contains(touchPosition);
			}
			return result;
		}
	}
	
	public virtual bool isTargetTouch
	{
		get
		{
			return isTouchLooked;
		}
	}

	public virtual Vector2 swipePosition
	{
		get
		{
			return isSwipeTouchLooked ? (Vector2) Input.mousePosition : new Vector2 (0,0);
		}
	}
	
	public virtual bool isCurrentSwipeActive
	{
		get
		{
			return isSwipeTouchLooked;
		}
	}
	
	/// <summary>
	/// Starts a swipe only on a press this frame while none is active; y is flipped so the point
	/// matches GUI rects, which count y from the top.
	/// </summary>
	public virtual bool IsNewSwipeIn(Rect where)
	{
		if (!isSwipeTouchLooked) {
			if (Input.GetMouseButtonDown(0)){
				var pos=new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
				if (where.Contains(pos)) {
					isSwipeTouchLooked=true;
					return true;
				}
			}
		}
		return false;
	}
	
	public virtual bool isTouchIn(Rect where)
	{
		var pos=new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
		var result=Input.GetMouseButton(0); 
		if  (result) {
			result=where.Contains (pos);
		}
		return result;
	}
	
	public virtual bool isUpTouchIn(Rect where)
	{
		var pos=new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
		var result=Input.GetMouseButtonUp(0); 
		if  (result) {
			result=where.Contains (pos);
		}
		return result;
	}
	
	/// <summary>
	/// Each nonzero axis turns the view by 1.4 degrees or lifts it by 1.4 per frame; inertia left
	/// from beginner mode is decayed here but not applied.
	/// </summary>
	public virtual void  UpdateViewPoint()
	{
		// yep, these info, because it's not frame rate independant
		if (Input.GetAxis("up") != 0) {viewPoint.RotateXZ(0);viewPoint.MoveY(1.4f);}
		if (Input.GetAxis("down") != 0) {viewPoint.RotateXZ(0);viewPoint.MoveY(-1.4f);}
		if (Input.GetAxis("left") != 0) {viewPoint.RotateXZ(-1.4f);viewPoint.MoveY(0);}
		if (Input.GetAxis("right") != 0) {viewPoint.RotateXZ(1.4f);viewPoint.MoveY(0);}
		
		inertia.x=decelerate(inertia.x, deceleration);
		inertia.y=decelerate(inertia.y, deceleration);
	}
	
	/// <summary>
	/// While time runs and the pad vector lies outside targetRegion, turns and lifts the view in
	/// proportion to the offset, moves the marker and stores the step as inertia; otherwise any
	/// stored inertia keeps moving the view while decaying by beginnerModeViewDeceleration per
	/// call.
	/// </summary>
	public virtual void updateBeginnerModePosition()
	{
		if (isTouchLooked) {
			float x;
			x=0f;
			if (!targetRegion.Contains(movementVector))
			{
				var radius=58;
				// movementVector.x 29 gives 29/58*1.5 = 0.75, so the view turns
				// 0.75*PadSensitivity degrees and the marker moves 0.75*1.5*min(1, PadSensitivity)
				// pixels.
				x=movementVector.x/radius*beginnerModeViewAcceleration;
				float a = Mathf.Min(1, settings.PadSensitivity);
				beginnerModePos.x=beginnerModePos.x+x*beginnerModePositionAcceleration*a;
				beginnerModePos.x=Mathf.Max(beginnerModePos.x, 0);
				beginnerModePos.x=Mathf.Min(beginnerModePos.x, Screen.width);
				viewPoint.RotateXZ(x*settings.PadSensitivity);
				inertia.x= x;
				x=movementVector.y/radius*beginnerModeViewAcceleration;
				beginnerModePos.y=beginnerModePos.y-x*beginnerModePositionAcceleration*a;
				// say that botton Pad must never disappear
				beginnerModePos.y=Mathf.Max(beginnerModePos.y, Screen.height*bottomMarginRegionSize*4/3);
				// On an 800-high screen the lower bound above is 800*0.15*4/3 = 160.
				beginnerModePos.y=Mathf.Min(beginnerModePos.y, Screen.height);
				viewPoint.MoveY(-x*settings.PadSensitivity);
				inertia.y=-x;
			}
		} else {
			if (inertia.x!=0 || inertia.y!=0) {
				viewPoint.RotateXZ(inertia.x);
				viewPoint.MoveY(inertia.y);
				inertia.x=decelerate(inertia.x, beginnerModeViewDeceleration);
				inertia.y=decelerate(inertia.y, beginnerModeViewDeceleration);
			}
		}
	}
	
	
	public virtual void Update() 
	{
		if (vwEnabled) {
			UpdateSwipeTouch();
			// prevent updating if time scale is zero
			if (Time.timeScale>0) {
				if (settings.IsBeginnerModeEnabled) updateBeginnerModePosition(); else UpdateViewPoint();
				// The target is farClipPlane units out horizontally plus the ViewPoint height,
				// measured from the world origin rather than from the camera.
				var vp=viewPoint.GetAsVector(GetComponent<Camera>().farClipPlane);
				// With pitching 0.0025 the camera moves at most 0.0025 above or below yOrigin.
				var newyPos=yOrigin + (Mathf.Cos(Time.time*360/pitchingSpeed)*pitching);
				var aPos=transform.position;
				aPos.y=newyPos;
				transform.position=aPos;
				transform.LookAt(vp);
			}
		}
	}
	
	/// <summary>
	/// Moves value toward zero by deceleration and returns 0 instead of crossing zero:
	/// decelerate(0.25, 0.1) is 0.15 and decelerate(0.05, 0.1) is 0. Mathf.Sign(0) is 1, so an
	/// input of 0 also returns 0.
	/// </summary>
	public virtual float decelerate(float value, float deceleration)
	{
		// says if sign changed, minus becomes plus or plus becomes minus in absolute value
		// deceleration is always positive, we'll calculate deceleration sign
		// we'll use variables for sign because sign == 0 is important
		var result=value-Mathf.Sign(value)*deceleration;
		// sign has changed look, we are out of deceleration fade effect, decelerated value is 0
		return (Mathf.Sign(value-Mathf.Sign(value)*deceleration)!=Mathf.Sign(value)?0:result);
	}
}
