/*
 * Each frame, turns a label to face along the direction from the static camara2d object to the
 * label; camara2d must be set before Update runs.
 */
using System;
using UnityEngine;

[Serializable]
public class rotationlabel : MonoBehaviour
{
	[NonSerialized]
	public static GameObject camara2d;

	public UILabel label;

	public virtual void Update()
	{
		Vector3 fromCamera = label.transform.position - camara2d.transform.position;
		// A 20-radian limit exceeds a half turn, so the full target direction is reached.
		Vector3 upwards = Vector3.RotateTowards(transform.forward, fromCamera, 20f, 0f);
		label.transform.rotation = Quaternion.LookRotation(upwards);
	}
}
