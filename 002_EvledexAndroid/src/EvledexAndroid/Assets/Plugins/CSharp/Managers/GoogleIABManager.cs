/*
 * Declares a class deriving from the Prime31 AbstractManager that adds no members of its own.
 */
using UnityEngine;
using Prime31;



public class GoogleIABManager : AbstractManager
{
}
