/*
 * A Unity component that adds no members, attachable to GameObjects.
 */
using UnityEngine;


public class EtceteraEventListener : MonoBehaviour
{
}
