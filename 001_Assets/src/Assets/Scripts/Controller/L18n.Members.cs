using System.Collections.Generic;
using UnityEngine;
using System;

public partial class L18n: MonoBehaviour
{
	/**
	 * Reads the texts of the system language, one "English text=translation" a line.
	 * Without texts for that language there are no strings and Get returns its text unchanged.
	 */
	private void InitStringsList()
	{
		strings.Clear();
		TextAsset localTexts = GetLocalTexts();
		if(localTexts != null)
		{
			string[] lines = localTexts.text.Split(new string[]{"\r\n", "\n", "\r"}, StringSplitOptions.RemoveEmptyEntries);
			foreach(string line in lines)
			{
				int separator = line.IndexOf('=');
				if(separator > 0)
					strings[line.Substring(0, separator)] = line.Substring(separator + 1);
			}
		}
		isStringsInitialized = true;
	}
}
