/*
 * Makes camara2d follow camara3d's position, copying it at start and every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class camara : MonoBehaviour
{
	public GameObject camara3d;

	public GameObject camara2d;

	public virtual void Start()
	{
		camara2d.transform.position = camara3d.transform.position;
	}

	public virtual void Update()
	{
		// Only position is copied; rotation and scale stay independent.
		camara2d.transform.position = camara3d.transform.position;
	}
}
