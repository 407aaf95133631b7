/*
 * Declares an empty Unity component with no fields or event handlers of its own.
 */
using UnityEngine;

public class EtceteraAndroidEventListener : MonoBehaviour
{
}
