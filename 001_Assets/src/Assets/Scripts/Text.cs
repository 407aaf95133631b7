/*
 * Keeps every created label in a static list and draws them all when OnGUIDraw is called, each
 * fading in over its own delay counted from construction. Only Init removes entries.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]public class Text
{
	[System.NonSerialized]
	private static List<Text> texts=new List<Text>();
	private float timestamp;
	private string txt;
	private Rect rect;
	private GUISkin skin;
	private float delay;

	public Text(GUISkin skin, Rect rect, float delay, string txt)
	{
		Text.texts.Add(this);
		this.timestamp=Time.realtimeSinceStartup;
		this.txt=txt;
		this.rect=rect;
		this.skin=skin;
		this.delay=delay;
	}

	public static void OnGUIDraw()
	{
		foreach (Text txt in Text.texts){
			txt.Draw();
		}
	}

	public static void Init()
	{
		Text.texts.Clear();
	}

	public virtual float timeSinceStart { get { return Time.realtimeSinceStartup-timestamp; } }

	public virtual void Draw()
	{
		GUISkin previousSkin=GUI.skin;
		float previousAlpha = GUI.color.a;
		GUI.skin=skin;
		// With delay 2, alpha is 0.25 at 0.5 seconds and stays 1 after 2 seconds.
		float alpha= timeSinceStart<=delay ? timeSinceStart/delay : 1;
		var alphaColor=GUI.color;
		alphaColor.a=alpha;
		GUI.color=alphaColor;
		GUI.Label(rect, txt);
		GUI.skin=previousSkin;
		var color=GUI.color;
		color.a=previousAlpha;
		GUI.color=color;
	}
}
