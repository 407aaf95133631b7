// Stand-in for Prime31's Android plug-in base classes (Etcetera, In-App Billing): the 002 managers only derive from them.
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
	}

	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
