// Stand-in for NGUI (Tasharen's UI plug-in): the label, slider, root and anchor widgets the game touches.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	float rawValue = 1f;

	public float sliderValue {
		get { return rawValue; }
		set { rawValue = Mathf.Clamp01(value); }
	}
}
