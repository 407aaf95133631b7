/*
 * Runs a scripted tutorial level. Init switches several game classes into tutorial mode, hides and
 * disables the weapons, precomputes screen rectangles and starts TutorialCoroutine, which walks
 * the player through timed steps. Each step shows a message through ShowMessage and waits until
 * the player taps below it. UpdateMessageStatus (from Update) and DrawMessage (from OnGUI) share
 * messageEnabled, messageIsOnFadeOut and messageTimestamp to fade each message in, dismiss it and
 * fade it out. Later steps wait for a full camera turn, a destroyed box and a cleared enemy wave
 * while ammo and health are refilled every frame, then mark the tutorial completed and load
 * nextLevel.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class TutorialController : LevelController
{	
	/// <summary>
	/// Sets layout and timing defaults: sizes and margins are fractions of Screen.width or
	/// Screen.height, and fade lapses are in seconds.
	/// </summary>
	public TutorialController()
	{
		classicModeTopMargin = 0.5f;
        classicModeIPhoneTopMargin = 0.5f;
        classicModeLeftMargin = 0.5f;
        classicModeHeight = 0.1f;
        classicModeText = "algo";
        selGridInt = -1;
        arrowsFadeInLapse = 0.5f;
        arrowsFadeOutLapse = 0.25f;
        arrowsSize = 0.15f;
        messageFadeInLapse = 0.75f;
        messageFadeOutLapse = 0.25f;
        messageHeightIPad = 0.5f;
        messageMarginTop = 0.2f;
        messageWidthIPad = 0.5f;
        messageWidthIPhone = 0.75f;
        messageHeightIPhone = 0.5f;
        tapHeight = 0.5f;
        tapWidth = 0.5f;
        timeBetweenTryAgainNotifications = 2;
        regionOpacity = 0.2f;
        turnCameraArrowWidth = 2;
        turnCameraArrowHeight = 0.15f;
	}

	public override void Init()
	{
		useGUILayout = true;
		isInTutorial = true;
		
		// Copies the flag into the static isInTutorial of each listed class so they all read the
		// same value.
		LevelController.isInTutorial = TutorialController.isInTutorial;
		PrivateBehaviour.isInTutorial = TutorialController.isInTutorial;
		TankBehaviour.isInTutorial = TutorialController.isInTutorial;
		HummerBehaviour.isInTutorial = TutorialController.isInTutorial;
		StatusController.isInTutorial = TutorialController.isInTutorial;

		// These Arrow settings are static, so every Arrow created later by the coroutine uses
		// them.
		Arrow.fadeInLapse = arrowsFadeInLapse;
		Arrow.fadeOutLapse = arrowsFadeOutLapse;
		Arrow.size = arrowsSize;
		Arrow.texture = arrowsTexture;

		fonts = GetComponent(typeof(FontManager)) as FontManager;
		// The skins get their fonts here, before the first OnGUI draws with them.
		messageSkin.label.font = fonts.littleFont;
		tapSkin.label.font = fonts.bigFont;

		view = player.GetComponent(typeof(ViewController)) as ViewController;
		// Camera turning stays off until the coroutine reaches the 360-degree step.
		view.vwEnabled = false;
		weapons = weaponsObject.GetComponent(typeof(WeaponsController)) as WeaponsController;
		weapons.Disable();
		// The original height is kept so the coroutine can restore it. The offset -100 - y always
		// lands the object at y = -100: with y = 2 the offset is -102.
		weaponsOriginHeight = weaponsObject.transform.position.y;
		weaponsObject.transform.position = weaponsObject.transform.position + 
			new Vector3(0, -100 - weaponsObject.transform.position.y, 0);
		player.HudRadarEnabled = true;

		l18n = GetComponent(typeof(L18n)) as L18n;
		player.Notify(l18n.Get("Tutorial"));

		// messageRect must be computed first, because tapRect sits under it and copies its x and
		// width. messageRectCenter is the pivot for the fade-out shrink in DrawMessage.
		messageRect = ComputeMessageRect();
		tapRect = ComputeTapRect();
		messageRectCenter = new Vector2(
			messageRect.x + messageRect.width/2, 
			messageRect.y + messageRect.height/2);
		tapMessage = l18n.Get("Tap here to continue");
		
		// IsTutorialDone is set as soon as the tutorial starts. IsTutorialCompleted is set only at
		// the end, and OnDestroy reads it to report an early exit.
		settings.IsTutorialDone = true;
		StartCoroutine(TutorialCoroutine());

		// Each arrow rect is centred on its view region, at twice the region width and 0.15 of its
		// height. Example: a region 100 wide and 400 high centred at (50,200) gives x = -50, y =
		// 170, w = 200, h = 60.
		leftTurnCameraArrowRect = new Rect(
			view.LeftRegion.center.x - view.LeftRegion.width*turnCameraArrowWidth/2,
			view.LeftRegion.center.y - view.LeftRegion.height*turnCameraArrowHeight/2,
			view.LeftRegion.width*turnCameraArrowWidth,
			view.LeftRegion.height*turnCameraArrowHeight);
		rightTurnCameraArrowRect = new Rect(
			view.RightRegion.center.x - view.RightRegion.width*turnCameraArrowWidth/2,
			view.RightRegion.center.y - view.RightRegion.height*turnCameraArrowHeight/2,
			view.RightRegion.width*turnCameraArrowWidth,
			view.RightRegion.height*turnCameraArrowHeight);
	}

	public override void OnDestroy()
	{
		// Leaving the level before the final step records a not-completed design event and hides
		// any arrow still on screen.
		if(!settings.IsTutorialCompleted)
			GA_Design.NewEvent("Tutorial:Not Completed");
		if(arrow!=null)
			arrow.Hide();
	}

	public override void SpawTrainingBox()
	{
		// The box appears 20 units ahead along the player's facing and 15 units up. It is added to
		// trainingBoxes so the coroutine can reach it by index.
		Vector3 targetPosition = 
			player.transform.rotation * Vector3.forward * 20 +
			Vector3.up * 15;
		box = Instantiate(trainingBox, targetPosition, trainingBox.transform.rotation) as GameObject;
		box.SetActiveRecursively(true);
		trainingBoxes.Add(box);
	}

	public override IEnumerator SpawAllEnemies()
	{
		tankCount = 1;
		currentTank = SpawTank();
		// Keeps the tank's direction from the origin but places it at distance 30. The hummer
		// below goes to distance 90.
		tank.transform.position = tank.transform.position.normalized*30;
		(tank.GetComponent(typeof(TankBehaviour)) as TankBehaviour).health = 900;
		
		hummerCount = 1;
		currentHummer = SpawHummer();
		hummer.transform.position = hummer.transform.position.normalized*90;
		(hummer.GetComponent(typeof(HummerBehaviour)) as HummerBehaviour).health = 500;
		
		privateCount = 6;
		privateMaxCount = 20;
		
		// The six privates arrive after waits of 3.5, 4.5, 3, 2 and 1 seconds (14 s in all).
		// WaitUntilTankDestroyed waits 0.2 s longer at each step, so it reads each currentPrivateN
		// only after it has been assigned.
		currentPrivate = SpawPrivate();
		yield return new WaitForSeconds(3.5f);
		currentPrivate2 = SpawPrivate();
		yield return new WaitForSeconds(4.5f);
		currentPrivate3 = SpawPrivate();
		yield return new WaitForSeconds(3f);
		currentPrivate4 = SpawPrivate();
		yield return new WaitForSeconds(2f);
		currentPrivate5 = SpawPrivate();
		yield return new WaitForSeconds(1f);
		currentPrivate6 = SpawPrivate();
		
		privateSoldier.transform.position = hummer.transform.position.normalized;
		(privateSoldier.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour).health = 300;
	}
	
	/// <summary>
	/// Sets the text and restarts the fade-in clock, then yields each frame until
	/// UpdateMessageStatus clears messageEnabled. Callers yield on this coroutine to block until
	/// the message is dismissed.
	/// </summary>
	private IEnumerator ShowMessage(string message)
	{
		messageText = message;
		messageTimestamp = Time.time;
		messageEnabled = true;
		
		while(messageEnabled)
		{
			yield return null;
		}
	}
	
	private void DrawMessage()
	{
		if(messageEnabled)
		{
			Matrix4x4 matrixBackup = GUI.matrix;
			float alphaBackup = GUI.color.a;
			// Fade-out uses scale = 1 - elapsed/messageFadeOutLapse for both alpha and size. At
			// 0.1 s of 0.25 s that gives 0.6.
			if(messageIsOnFadeOut)
			{
				float scale = 1 - (Time.time - messageTimestamp)/messageFadeOutLapse;
				float alpha = scale;
				var gUIColor = GUI.color;
				gUIColor.a = alpha;
				GUI.color = gUIColor;
				GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), messageRectCenter);
			}
			else if(Time.time - messageTimestamp <= messageFadeInLapse)
			{
				float alpha = (Time.time-messageTimestamp)/messageFadeInLapse;
				var gUIColor = GUI.color;
				gUIColor.a = alpha;
				GUI.color = gUIColor;
			}
			else
			{
				var gUIColor = GUI.color;
				gUIColor.a = 1;
				GUI.color = gUIColor;
			}
			
			GUISkin skinBackup = GUI.skin;
			GUI.skin = messageSkin;
			GUI.Label(
				messageRect,
				messageText);
			
			GUI.skin = tapSkin;
			
			// The tap prompt is hidden while interruptor is set, because taps cannot dismiss the
			// message then.
			if(!interruptor)
				GUI.Label(
					tapRect,
					tapMessage);
			
			// Restores skin, matrix and alpha so the arrows and regions drawn later in OnGUI are
			// unaffected.
			GUI.skin = skinBackup;
			GUI.matrix = matrixBackup;
			var gUIColor1 = GUI.color;
			gUIColor1.a = alphaBackup;
			GUI.color = gUIColor1;
		}
	}
	
	private void UpdateMessageStatus()
	{
		if(!interruptor)
		{
		
			if(messageEnabled)
			{
				if(!messageIsOnFadeOut)
				{
					// A touch release in tapRect starts the fade-out only once the fade-in has
					// finished. Once the fade-out lapse passes, both flags are cleared, which ends
					// the waiting ShowMessage loop.
					if(view.isUpTouchIn(tapRect))
					{
						if(Time.time - messageTimestamp > messageFadeInLapse)
						{
							messageIsOnFadeOut = true;
							messageTimestamp = Time.time;
						}
					}
				}
				if(messageIsOnFadeOut)
				{
					if(Time.time - messageTimestamp > messageFadeOutLapse)
					{
						messageEnabled = false;
						messageIsOnFadeOut = false;
					}
				}
			}
		}
	}
	
	private Rect ComputeTapRect()
	{
		// Example on a 768-pixel-high screen: the message spans y 153.6 to 537.6, so the tap rect
		// starts at 537.6 and is 384 high.
		float topMargin = messageRect.y + messageRect.height;
		float height = tapHeight*Screen.height;
		return new Rect(messageRect.x, topMargin, messageRect.width, height);
	}
	
	/// <summary>
	/// Always uses the iPad width and height fractions, centred horizontally. On 1024x768 this
	/// gives x 256, y 153.6, w 512, h 384.
	/// </summary>
	private Rect ComputeMessageRect()
	{
		float width = messageWidthIPad;
		float height = messageHeightIPad;
		float x = (1-width)/2*Screen.width;
		float y = messageMarginTop*Screen.height;
		float w = width*Screen.width;
		float h = height*Screen.height;
		return new Rect(x, y, w, h);
	}

	IEnumerator WaitUntilPlayerTurns360Degrees()
	{
		var timeWhenNotificationLastShown = 0f;
		var lastRotation = startRotation;
		var currentAngle = 0f;
		
		while(currentAngle < 360f && currentAngle > -360f)
		{
			// Atan2(x, z) gives the yaw in degrees of each facing direction. DeltaAngle returns
			// the wrapped difference lastHeading - currentHeading. From 10 to 15 degrees that is
			// -5, added to currentAngle. The loop ends when the total reaches +360 or -360.
			var forwardA = player.transform.rotation * Vector3.forward;
			var forwardB = lastRotation * Vector3.forward;
			
			var angleA = Mathf.Atan2(forwardA.x, forwardA.z) * Mathf.Rad2Deg;
			var angleB = Mathf.Atan2(forwardB.x, forwardB.z) * Mathf.Rad2Deg;
			
			var angleDiff = Mathf.DeltaAngle(angleA, angleB); 
			
			// Turning against the accumulated direction resets the view to startAngle and the
			// total to 0. The retry notifications are shown at most once every
			// timeBetweenTryAgainNotifications seconds.
			if((angleDiff > 0 && currentAngle < 0) ||
			   (angleDiff < 0 && currentAngle > 0))
			{
				if(timeWhenNotificationLastShown == 0 ||
					Time.time - timeWhenNotificationLastShown 
					> timeBetweenTryAgainNotifications)
				{
					player.Notify(l18n.Get("Move around 360 degrees: ¡try again!"));
					timeWhenNotificationLastShown = Time.time;
					
					player.Notify(l18n.Get("Move around 360 degrees: be sure to press and turn."));
				}
				
				view.getViewPoint().XZAngle = startAngle;
				currentAngle = 0;
			}
			else if(Mathf.Abs(angleDiff) > .00001f)
			{
				currentAngle += angleDiff;
				lastRotation = player.transform.rotation;
			}
			yield return null;
		}
	}
	
	IEnumerator WaitUntilBoxDestroyed()
	{
		// Polls the most recently spawned box. Ammo for every enabled weapon and player health are
		// refilled each frame, so the player cannot run out or die during this step.
		while(box.active)
		{
			if(weapons.AKEnabled)
				weapons.AKAmmo = weapons.AKMaxAmmo;
			if(weapons.MGEnabled)
				weapons.MGAmmo = weapons.MGMaxAmmo;
			if(weapons.BZEnabled)
				weapons.BZAmmo = weapons.BZMaxAmmo;
			
			player.health = player.maxHealth;
			yield return null;
		}
	}
	
	/// <summary>
	/// Despite its name, this waits until the tank, the hummer and all six privates report dead.
	/// Ammo and health are refilled each frame, and the machine gun is kept enabled.
	/// </summary>
	IEnumerator WaitUntilTankDestroyed()
	{
		var TankisAlive = true;
		var PrivateisAlive = true;
		var PrivateisAlive2 = true;
		var PrivateisAlive3 = true;
		var PrivateisAlive4 = true;
		var PrivateisAlive5 = true;
		var PrivateisAlive6 = true;
		var HummerisAlive = true;
		var tankBehaviour = currentTank.GetComponent(typeof(TankBehaviour)) as TankBehaviour;
		var privateBehaviour = currentPrivate.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour;
		yield return new WaitForSeconds(3.7f);
		var privateBehaviour2 = currentPrivate2.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour;
		yield return new WaitForSeconds(4.7f);
		var privateBehaviour3 = currentPrivate3.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour;
		yield return new WaitForSeconds(3.2f);
		var privateBehaviour4 = currentPrivate4.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour;
		yield return new WaitForSeconds(2.2f);
		var privateBehaviour5 = currentPrivate5.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour;
		yield return new WaitForSeconds(1.2f);
		var privateBehaviour6 = currentPrivate6.GetComponent(typeof(PrivateBehaviour)) as PrivateBehaviour;
		var hummerBehaviour = currentHummer.GetComponent(typeof(HummerBehaviour)) as HummerBehaviour;
		
		while(TankisAlive || 
			PrivateisAlive || 
			HummerisAlive ||
			PrivateisAlive2 ||
			PrivateisAlive3 ||
			PrivateisAlive4 ||
			PrivateisAlive5 ||
			PrivateisAlive6)
		{
			TankisAlive = !tankBehaviour.dead;
			PrivateisAlive = !privateBehaviour.dead;
			PrivateisAlive2 = !privateBehaviour2.dead;
			PrivateisAlive3 = !privateBehaviour3.dead;
			PrivateisAlive4 = !privateBehaviour4.dead;
			PrivateisAlive5 = !privateBehaviour5.dead;
			PrivateisAlive6 = !privateBehaviour6.dead;
			HummerisAlive = !hummerBehaviour.dead;
			weapons.MGEnabled = true;
			if(weapons.AKEnabled)
                weapons.AKAmmo = weapons.AKMaxAmmo;
			if(weapons.MGEnabled)
                weapons.MGAmmo = weapons.MGMaxAmmo;
			if(weapons.BZEnabled)
                weapons.BZAmmo = weapons.BZMaxAmmo;
			
			player.health = player.maxHealth;
			yield return null;
		}
	}
	
	public override void DrawRectangle(Rect rect, float opacity)
	{
		// Tints with the given opacity and restores the previous colour afterwards.
		Color backup = GUI.color;
		GUI.color = new Color(backup.r, backup.g, backup.b, opacity);
		GUI.DrawTexture(rect, whiteSquareTexture);
		GUI.color = backup;
	}

	// Runs a simulation to indicate what the player should do
	IEnumerator TutorialCoroutine()
	{
		// The starting rotation and view angle are captured first. The turn step measures from
		// them and resets to them.
		startRotation = player.transform.rotation;
		startAngle = view.getViewPoint().XZAngle;
		
		yield return new WaitForSeconds(2);
		yield return StartCoroutine(ShowMessage(l18n.Get("Welcome")));
		
		yield return new WaitForSeconds(1);
		arrow = new Arrow(0.5f, 0.845f, 0.075f, 45);
		yield return StartCoroutine(ShowMessage(l18n.Get("Pause: you can skip the tutorial pressing here")));
		arrow.Hide();

		SpawTrainingBox();
		yield return new WaitForSeconds(1);
		// The turn regions are highlighted only when beginner mode is off.
		if (!settings.IsBeginnerModeEnabled) {
			showLeftRegion = true;
			showRightRegion = true;
		}
		yield return new WaitForSeconds(0.15f);
		yield return StartCoroutine(ShowMessage(l18n.Get("Move around 360 degrees")));
		player.Notify(l18n.Get("Move around 360 degrees: be sure to press and turn."));
		view.vwEnabled = true;
		yield return StartCoroutine(WaitUntilPlayerTurns360Degrees());
		
		player.showStatusBars = true;
		weapons.Enable();
		showLeftRegion = false;
		showRightRegion = false;
		
		// Moves the weapons back to the height saved in Init.
		weaponsObject.transform.position = weaponsObject.transform.position + 
			new Vector3(0, weaponsOriginHeight - weapons.transform.position.y, 0);
		
		yield return new WaitForSeconds(0.15f);
		player.showShootButton = true;
		arrow = new Arrow(0, 0.125f, 0.7f, 225);
		yield return StartCoroutine(ShowMessage(l18n.Get("press the button to shoot")));
		arrow.Hide();
		
		player.Notify(l18n.Get("Destroy the falling box"));
		(trainingBoxes[0].GetComponent(typeof(BoxBehaviour)) as BoxBehaviour).Hit();
		trainingBoxes.RemoveAt(0); 
		SpawTrainingBox();
		
		yield return StartCoroutine(WaitUntilBoxDestroyed());
		
		yield return new WaitForSeconds(1);
		Debug.LogError(selGridInt);

		// interruptor blocks tap dismissal of the next message. OnGUI clears it once a mode is
		// chosen.
		interruptor = true;
		yield return StartCoroutine(ShowMessage(l18n.Get("Choose, with what game mode you want to play")));

		yield return new WaitForSeconds(1);
		arrow = new Arrow(0, 0.25f, 0.75f, 220);
		player.showWeaponsSelector = true;

		yield return StartCoroutine(ShowMessage(l18n.Get("Slide your finger on the button to change weapons")));
		arrow.Hide();
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(ShowMessage(l18n.Get("Now you will take practice")));
		
		player.Notify(l18n.Get("Defeat all the Enemies"));
		weapons.BZEnabled = true;
		weapons.BZAmmo = weapons.BZMaxAmmo;
		// SpawAllEnemies runs alongside the wait rather than being yielded on.
		StartCoroutine(SpawAllEnemies());
		yield return StartCoroutine(WaitUntilTankDestroyed());
		
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(ShowMessage(l18n.Get("Good job soldier! Try it now with a real mission.")));
		
		if(!settings.IsTutorialCompleted)
		{
			settings.IsTutorialCompleted = true;
			GA_Design.NewEvent("Tutorial:Completed");
		}
		
		// All steps have finished here, so the tutorial moves on to nextLevel.
		Application.LoadLevel(nextLevel);
	}
	
	public override void OnGUI() {
		DrawMessage();
		// Draws the message first, then the arrows, then the mode selector and the region overlays
		// on top.
		Arrow.OnGUIDraw();
		
		if (interruptor)
		{
			string[] selStrings = new string[2];
			selStrings[0] = l18n.Get("Beginner Mode (D-pad)");
			selStrings[1] = l18n.Get("Normal Mode");
			
			// selGridInt starts at -1, so nothing is selected until the player picks one of the
			// two options. Picking one sets beginner mode and clears interruptor. The ShowMessage
			// started here replaces the text and timing of the message the coroutine is still
			// waiting on, so the next tap ends both.
			selGridInt = GUI.SelectionGrid(new Rect(Screen.width * 0.32f,Screen.height/2,400,30), selGridInt, selStrings, 2);
			if(selGridInt == 0)
			{
				GUI.Label(messageRect, l18n.Get("Press and Slide your finger to move the sight."));
				StartCoroutine(ShowMessage(l18n.Get("Press and Slide your finger to move the sight.")));
				
				settings.IsBeginnerModeEnabled = true;
				interruptor = false;
			}
			
			
			
			if(selGridInt == 1)
			{
				GUI.Label(messageRect, l18n.Get("Press the screen to aim."));
				StartCoroutine(ShowMessage(l18n.Get("Press the screen to aim.")));
				
				settings.IsBeginnerModeEnabled = false;
				interruptor = false;
			}
		}
		
		
		if(showLeftRegion)
		{
			DrawRectangle(view.LeftRegion, regionOpacity);
            // The left arrow texture is rotated 270 degrees and the right one 90 degrees.
            DrawTurnCameraArrow(leftTurnCameraArrowRect, regionOpacity, 270);
		}
		
		if(showRightRegion)
		{
			DrawRectangle(view.RightRegion, regionOpacity);
            DrawTurnCameraArrow(rightTurnCameraArrowRect, regionOpacity, 90);
		}
	}
	
	public override void Update()
	{
		// All message state changes happen here each frame. DrawMessage only reads that state.
		UpdateMessageStatus();
	}

	public override void DrawTurnCameraArrow(Rect rect, float opacity, float rotation) {
		Color backup = GUI.color;
		GUI.color = new Color(backup.r, backup.g, backup.b, opacity);
		Matrix4x4 matrixBackup = GUI.matrix;
		// Rotates the GUI matrix around the rect centre for this one texture, then restores the
		// matrix and colour.
		GUIUtility.RotateAroundPivot(rotation, rect.center);
		GUI.DrawTexture(rect, arrowsTexture);
		GUI.matrix = matrixBackup;
		GUI.color = backup;
	}
}
