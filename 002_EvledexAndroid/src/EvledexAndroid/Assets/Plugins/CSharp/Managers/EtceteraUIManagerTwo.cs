/*
 * Declares a class deriving from the Prime31 MonoBehaviourGUI that adds no members of its own.
 */
using UnityEngine;
using Prime31;

public class EtceteraUIManagerTwo : MonoBehaviourGUI
{
}
