/*
 * Component holding layout values for loading-screen text, given as screen fractions, plus a
 * static scene-change flag. Start fetches font and localisation components from the same object,
 * and OnGUI draws nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadScreen : MonoBehaviour
{
	public float classicModeTopMargin = 0.5f;

	public float classicModeIPhoneTopMargin = 0.5f;

	public float classicModeLeftMargin = 0.5f;

	public float classicModeHeight = 0.1f;

	public string classicModeText = "algo";

	public GUISkin settingsValueSkin;

	[NonSerialized]
	public static bool isChangingScene;

	protected L18n l18n;

	private FontManager fonts;

	public virtual void Start()
	{
		fonts = GetComponent(typeof(FontManager)) as FontManager;
		l18n = GetComponent(typeof(L18n)) as L18n;
	}

	public virtual void OnGUI()
	{
	}
}
