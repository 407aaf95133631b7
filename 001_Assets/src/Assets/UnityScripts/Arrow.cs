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
		Arrow arrow = this;
		arrows.Add(this);
		this.delay = delay;
		rotation = r;
		rect = arrow.ComputeRect(x, y);
		center = arrow.ComputeRectCenter(rect);
		timestamp = Time.time;
	}

	public static void OnGUIDraw()
	{
		foreach (Arrow arrow in arrows)
		{
			arrow.Draw();
		}
		foreach (Arrow trashedArrow in trash)
		{
			arrows.Remove(trashedArrow);
		}
	}

	private Rect ComputeRect(float x, float y)
	{
		float width = size * (float)Screen.width;
		float rectX = x * (float)Screen.width;
		float rectY = y * (float)Screen.height;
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
		if (!isOnHide && !(Time.time - timestamp > delay))
		{
			return;
		}
		float a = GUI.color.a;
		Matrix4x4 matrix = GUI.matrix;
		if (isOnHide)
		{
			if (!(Time.time - timestamp < fadeOutLapse))
			{
				trash.Add(this);
			}
			float fadeOutAlpha = Mathf.Max((float)0, (float)1 - (Time.time - timestamp) / fadeOutLapse);
			Color color = GUI.color;
			color.a = fadeOutAlpha;
			GUI.color = color;
		}
		else if (!(Time.time - timestamp - delay > fadeInLapse))
		{
			float fadeInAlpha = (Time.time - timestamp - delay) / fadeInLapse;
			Color color2 = GUI.color;
			color2.a = fadeInAlpha;
			GUI.color = color2;
		}
		GUIUtility.RotateAroundPivot(rotation, center);
		GUI.DrawTexture(rect, texture);
		GUI.matrix = matrix;
		Color color3 = GUI.color;
		color3.a = a;
		GUI.color = color3;
	}
}
