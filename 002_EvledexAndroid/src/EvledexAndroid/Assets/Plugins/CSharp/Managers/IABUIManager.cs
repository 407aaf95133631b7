/*
 * A component built on Prime31's MonoBehaviourGUI, adding no members.
 */
using UnityEngine;
using Prime31;

public class IABUIManager : MonoBehaviourGUI
{
}
