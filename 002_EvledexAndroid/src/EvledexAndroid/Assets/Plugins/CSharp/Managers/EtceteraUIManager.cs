/*
 * Prime31 MonoBehaviourGUI subclass whose only member is a scene object assigned in the Inspector.
 */
using UnityEngine;
using Prime31;


public class EtceteraUIManager : MonoBehaviourGUI
{

	public GameObject testPlane;

}
