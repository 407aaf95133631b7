using System;
using UnityEngine;

[Serializable]
public class slowEnd : MonoBehaviour
{
	public slowEnd()
	{
	}

	public virtual void Main()
	{
	}
}
