using System.Collections.Generic;
using UnityEngine;

public partial class ClassicLevelButton
{
	[System.NonSerialized] static public MainMenuController mainMenuController;
	
	// Drops the buttons of an earlier visit to the menu.
	static public void Init()
	{
		buttons.Clear();
	}
}
