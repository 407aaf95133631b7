using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in is one global state: each test starts it anew, with its own PlayerPrefs and the game's statics reset.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	protected readonly Host host;
	readonly string prefs = Path.GetTempFileName();

	protected GameTest() {
		PlayerPrefs.Path = prefs;
		Engine.Reset();
		Input.SetMouseButton(0, false);
		Input.SetMousePosition(0, 0);
		Screen.width = 1024;
		Screen.height = 768;
		LevelController.level = 0;
		LevelController.isInEndlessMode = LevelController.isInTutorial = false;
		// It is private and static, so it is set by reflection; otherwise it would carry over from
		// the previous test.
		typeof(L18n).GetField("isStringsInitialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		GeneralSettings.compilationScheme = GeneralSettings.CompilationScheme.IOS_STANDARD;
		Scenes.Register();
		host = new Host(output);
	}

	// A script that threw during the test fails it.
	public virtual void Dispose() {
		// Taken before Engine.Reset, and asserted last so the cleanup still runs when it fails.
		Exception[] thrown = Engine.Exceptions.ToArray();
		host.Dispose();
		Engine.Reset();
		File.Delete(prefs);
		Assert.Empty(thrown);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return (T) UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
