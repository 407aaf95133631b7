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
		Vector3 vector = label.transform.position - camara2d.transform.position;
		int num = 20;
		Vector3 upwards = Vector3.RotateTowards(base.transform.forward, vector, (float)num, (float)0);
		label.transform.rotation = Quaternion.LookRotation(upwards);
	}
}
