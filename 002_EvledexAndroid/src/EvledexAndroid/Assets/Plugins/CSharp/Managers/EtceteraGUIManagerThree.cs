using UnityEngine;

public class EtceteraGUIManagerThree : MonoBehaviour {	
	//	plugin	usage	GUI
	void	OnGUI()
	{
	}
}
