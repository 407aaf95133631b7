/*
 * Keeps a static list of screen-space arrow images drawn from OnGUIDraw. Each arrow adds itself to
 * the list when constructed, stays invisible for delay seconds, then fades in over fadeInLapse and
 * is drawn rotated around its center. Hide restarts the timer for a fade-out over fadeOutLapse,
 * after which the arrow goes into trash. The static size, texture and lapses are shared by every
 * arrow and must be set before drawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Arrow
{
	[NonSerialized]
	public static float fadeInLapse;

	[NonSerialized]
	public static float fadeOutLapse;

	[NonSerialized]
	public static float size;

	[NonSerialized]
	public static Texture texture;

	[NonSerialized]
	private static List<Arrow> arrows = new List<Arrow>();

	[NonSerialized]
	private static List<Arrow> trash = new List<Arrow>();

	private bool isOnHide;

	private float timestamp;

	private Rect rect;

	private Vector2 center;

	private float delay;

	private float rotation;

	public Arrow(float delay, float x, float y, float r)
	{
		arrows.Add(this);
		this.delay = delay;
		rotation = r;
		rect = ComputeRect(x, y);
		center = ComputeRectCenter(rect);
		timestamp = Time.time;
	}

	public static void OnGUIDraw()
	{
		foreach (Arrow arrow in arrows)
		{
			arrow.Draw();
		}
		// Removal happens after the drawing loop because changing a list inside its foreach
		// throws.
		foreach (Arrow trashedArrow in trash)
		{
			arrows.Remove(trashedArrow);
		}
	}

	private Rect ComputeRect(float x, float y)
	{
		// Positions are screen fractions and size is a fraction of screen width, giving a square:
		// size 0.1 on an 800-wide screen is 80×80, and x 0.5 is 400.
		float width = size * Screen.width;
		float rectX = x * Screen.width;
		float rectY = y * Screen.height;
		return new Rect(rectX, rectY, width, width);
	}

	private Vector2 ComputeRectCenter(Rect r)
	{
		return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
	}

	public virtual void Hide()
	{
		isOnHide = true;
		timestamp = Time.time;
	}

	public virtual void Draw()
	{
		// Nothing is drawn until delay has passed, unless a hide is in progress.
		if (!isOnHide && !(Time.time - timestamp > delay))
		{
			return;
		}
		float savedAlpha = GUI.color.a;
		Matrix4x4 matrix = GUI.matrix;
		if (isOnHide)
		{
			// Once fadeOutLapse has fully passed, the arrow is queued for removal but still drawn
			// this frame at alpha 0.
			if (!(Time.time - timestamp < fadeOutLapse))
			{
				trash.Add(this);
			}
			float fadeOutAlpha = Mathf.Max(0f, 1f - (Time.time - timestamp) / fadeOutLapse);
			Color color = GUI.color;
			color.a = fadeOutAlpha;
			GUI.color = color;
		}
		else if (!(Time.time - timestamp - delay > fadeInLapse))
		{
			// Example: delay 1 and fadeInLapse 0.5 give alpha 0.5 at 1.25 s after creation.
			float fadeInAlpha = (Time.time - timestamp - delay) / fadeInLapse;
			Color fadeInColor = GUI.color;
			fadeInColor.a = fadeInAlpha;
			GUI.color = fadeInColor;
		}
		GUIUtility.RotateAroundPivot(rotation, center);
		GUI.DrawTexture(rect, texture);
		// RotateAroundPivot changed GUI.matrix; restoring the matrix and the alpha keeps later GUI
		// drawing unrotated and opaque.
		GUI.matrix = matrix;
		Color restoredColor = GUI.color;
		restoredColor.a = savedAlpha;
		GUI.color = restoredColor;
	}
}
