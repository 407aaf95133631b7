/*
 * Each frame, sets the screen orientation to follow the device's physical orientation.
 */
using UnityEngine;

public class EtceteraGUIManager : MonoBehaviour

{
    void Start() {
    }

    void Update()
    {
        // The cast maps each device orientation to the screen orientation with the same enum
        // number.
        Screen.orientation = (ScreenOrientation)Input.deviceOrientation;
    }

    //plugin usage GUI
    void OnGUI()
	{
	}
}
