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
		typeof(L18n).GetField("isStringsInitialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		GeneralSettings.compilationScheme = GeneralSettings.CompilationScheme.IOS_STANDARD;
		Scenes.Register();
		host = new Host(output);
	}

	public virtual void Dispose() {
		host.Dispose();
		Engine.Reset();
		File.Delete(prefs);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return (T) UnityEngine.Object.FindObjectOfType(typeof(T)); }

	protected static object Field(object target, string name) {
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}
}
