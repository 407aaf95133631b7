/*
 * Declares a class deriving from the Prime31 AbstractManager that adds no members of its own.
 */
using Prime31;


public class EtceteraAndroidManager : AbstractManager
{
}
