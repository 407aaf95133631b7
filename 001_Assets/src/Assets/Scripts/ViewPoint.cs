/*
 * Holds a look direction as a horizontal angle in degrees, starting at -90, and a height that
 * MoveY keeps within [min, max]; GetAsVector turns both into a point at a given distance.
 */
using System;
using UnityEngine;


[System.Serializable]public class ViewPoint
{
	private float xzAngle;
	private float y;
	private float max;
	private float min;
	
	public ViewPoint(float max, float min)
	{
		xzAngle=-90;
		y=0;
		this.max=max;
		this.min=min;
	}
	
	public virtual void RotateXZ(float delta)
	{
		xzAngle=xzAngle+delta;
		// C# % keeps the sign, so the angle stays between -360 and 360.
		xzAngle=xzAngle%360;
	}
	
	public virtual void MoveY(float delta)
	{
		float newY=y+delta;
		y=Mathf.Max(Mathf.Min(newY,max),min);
	}
	
	public virtual Vector3 GetAsVector(float distance)
	{
		Vector3 v1=Vector3.right*distance;
		Vector3 v2=Vector3.up*y;
		Quaternion q1=Quaternion.AngleAxis(xzAngle, Vector3.up);
		return q1*(v1+v2);
	}
	
	public override string  ToString()
	{
		return (GetAsVector(1)).ToString();
	}
	
	public virtual float XZAngle
	{
		get
		{
			return xzAngle;
		}
		set
		{
			xzAngle = value;
		}
	}
}
