/*
 * Static fields for Android display measurements such as density, DPI and pixel size; nothing here
 * assigns them, so each holds its type's default value.
 */
using System;
using UnityEngine;

[Serializable]
public class DisplayMetricsAndroid
{
	[NonSerialized]
	public static float Density;

	[NonSerialized]
	public static int DensityDPI;

	[NonSerialized]
	public static int HeightPixels;

	[NonSerialized]
	public static int WidthPixels;

	[NonSerialized]
	public static object ScaledDensity;

	[NonSerialized]
	public static float XDPI;

	[NonSerialized]
	public static float YDPI;
}
