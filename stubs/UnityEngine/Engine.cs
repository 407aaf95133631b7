// Stand-in for UnityEngine (Unity engine): the player loop (scenes, lifecycle, frames, coroutines, invokes), Time and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal float resumeAt;
		internal Coroutine waitingOn;
		internal int lastFrame;
	}

	// The host's side of the engine: what Unity's player does to load scenes and pump frames.
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> SceneOrder = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>
		/// Every frame advances time by this fixed step, unlike Unity, where deltaTime follows the
		/// real time each frame took.
		/// </summary>
		public static float FrameTime = 1 / 30f;
		public static string CurrentScene;
		public static event Action<string> SceneLoaded;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static string pendingLevel;
		static float fixedTimeLeft;

		class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float next;
			public float rate;
		}

		// Marks a hierarchy made by the host as an asset (a prefab): out of the scene, never awake.
		public static GameObject Asset(GameObject go) {
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Asset(child.gameObject);
			return go;
		}

		/// <summary>
		/// Every live object is destroyed on load. Unity keeps the objects marked with
		/// DontDestroyOnLoad, and this stub does not.
		/// </summary>
		public static void LoadScene(string name) {
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) DestroyObject(go);
			objects.Clear();
			coroutines.Clear();
			invocations.Clear();
			CurrentScene = name;
			Time.levelLoadTime = Time.time;
			building = true;
			try { Scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray()) WakeObject(go);
			if (SceneLoaded != null) SceneLoaded(name);
		}

		public static void Reset() {
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) DestroyObject(go);
			objects.Clear();
			coroutines.Clear();
			invocations.Clear();
			Exceptions.Clear();
			CurrentScene = null;
			Time.Reset();
			fixedTimeLeft = 0;
		}

		public static void Frame() {
			float scaled = FrameTime * Time.timeScale;
			// In this stub realtimeSinceStartup moves by the fixed frame step and ignores
			// timeScale, unlike Unity, which reads the real clock.
			Time.realtimeSinceStartup += FrameTime;
			Time.time += scaled;
			Time.frameCount++;
			foreach (Behaviour b in Behaviours()) {
				if (!b.started && Runs(b)) {
					b.started = true;
					IEnumerator routine = Call(b, "Start", null) as IEnumerator;
					if (routine != null) StartCoroutine((MonoBehaviour) b, routine, null);
				}
			}
			fixedTimeLeft += scaled;
			while (fixedTimeLeft >= Time.fixedDeltaTime) {
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (Behaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "FixedUpdate", null);
				foreach (GameObject go in objects.ToArray())
					if (go.active && go.rigidbody) go.rigidbody.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			foreach (Behaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "Update", null);
			foreach (Invocation i in invocations.ToArray()) {
				if (i.owner.destroyed) { invocations.Remove(i); continue; }
				if (Time.time < i.next) continue;
				if (i.rate < 0) invocations.Remove(i); else i.next += i.rate;
				Call(i.owner, i.methodName, null);
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.lastFrame == Time.frameCount || Time.time < c.resumeAt) continue;
				if (c.waitingOn != null && !c.waitingOn.done) continue;
				Step(c);
			}
			foreach (Behaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "LateUpdate", null);
			// OnGUI runs once per behaviour per frame here, unlike Unity, which calls it once for
			// each GUI event, such as layout, repaint and each input event.
			GUI.BeginFrame();
			foreach (Behaviour b in Behaviours()) {
				if (!b.started || !Runs(b)) continue;
				GUI.BeginOnGUI();
				Call(b, "OnGUI", null);
			}
			Input.EndFrame();
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		static List<Behaviour> Behaviours() {
			var list = new List<Behaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is Behaviour) list.Add((Behaviour) c);
			return list;
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.active; }

		internal static IEnumerable<GameObject> Live() { return objects.ToArray(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void RequestLevel(string name) { pendingLevel = name; }

		internal static void Added(Component c) {
			if (!building && !c.gameObject.isAsset && c.gameObject.active) WakeComponent(c);
		}

		// Wakes what the game made while running: at once, as Unity does.
		internal static void Wake(GameObject go) {
			if (go.isAsset || building) return;
			WakeObject(go);
		}

		static void WakeObject(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (!go.active) return;
				WakeComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray()) WakeObject(child.gameObject);
		}

		static void WakeComponent(Component c) {
			if (!(c is Behaviour) || c.destroyed) return;
			if (!c.awoken) {
				c.awoken = true;
				Call(c, "Awake", null);
			}
			if (((Behaviour) c).enabled && !c.onEnabled && c.gameObject.active) {
				c.onEnabled = true;
				Call(c, "OnEnable", null);
			}
		}

		static void Disable(Component c) {
			if (c.onEnabled) {
				c.onEnabled = false;
				Call(c, "OnDisable", null);
			}
		}

		/// <summary>
		/// Only this object's own components get OnEnable, OnDisable and coroutine stops here.
		/// Unity applies activation changes down the whole hierarchy, so the children's components
		/// are handled too.
		/// </summary>
		internal static void SetActive(GameObject go, bool value) {
			if (go.activeSelf == value) return;
			go.activeSelf = value;
			if (go.isAsset || building || go.destroyed) return;
			if (value) {
				foreach (Component c in go.components.ToArray()) {
					if (!go.active) return;
					WakeComponent(c);
				}
			} else {
				foreach (Component c in go.components.ToArray()) {
					Disable(c);
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour) c, null);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			if (b.gameObject == null || b.gameObject.isAsset || building || !b.gameObject.active || !b.awoken) return;
			if (b.enabled) WakeComponent(b); else Disable(b);
		}

		internal static void DestroyComponent(Component c) {
			Disable(c);
			if (c.awoken) Call(c, "OnDestroy", null);
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour) c, null);
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static void DestroyObject(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				Disable(c);
				if (c.awoken) Call(c, "OnDestroy", null);
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour) c, null);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// Calls a message by name (any visibility, declared anywhere up the class chain) with no or one argument.
		internal static object Call(Component target, string methodName, object value) {
			MethodInfo method = Find(target.GetType(), methodName);
			if (method == null) return null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new object[] { Convert(value, parameters[0].ParameterType) };
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
				return null;
			}
		}

		static object Convert(object value, Type type) {
			if (value == null || type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static MethodInfo Find(Type type, string methodName) {
			string key = type.FullName + ":" + methodName;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		static void Report(Exception e) {
			Exceptions.Add(e);
			Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.active) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = owner, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c) {
			c.lastFrame = Time.frameCount;
			c.waitingOn = null;
			c.resumeAt = 0;
			try {
				if (!c.routine.MoveNext()) { Finish(c); return; }
			} catch (Exception e) {
				// As Unity: the coroutine ends, and one that waits on it never resumes.
				Report(e);
				coroutines.Remove(c);
				return;
			}
			object current = c.routine.Current;
			if (current is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds) current).seconds;
			else c.waitingOn = current as Coroutine;
		}

		static void Finish(Coroutine c) {
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && (methodName == null || c.methodName == methodName)) Finish(c);
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time, float repeatRate) {
			invocations.Add(new Invocation { owner = owner, methodName = methodName, next = Time.time + time, rate = repeatRate });
		}

		// Copies a hierarchy as Instantiate does: serialized fields, with references inside the original pointed at the copy.
		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map) {
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null) go.transform.SetParentLocal(parent);
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var copy = (Component) Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				if (c is Behaviour) ((Behaviour) copy).isEnabled = ((Behaviour) c).isEnabled;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
			if (parent == null)
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			return go;
		}

		static void CopyFields(object source, object copy, Dictionary<object, object> map) {
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Engine).Assembly || !(source is Component);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField), false);
					if (!engineType && !serialized) continue;
					bool copied;
					object value = Copy(f.GetValue(source), map, engineType, out copied);
					if (copied) f.SetValue(copy, value);
				}
			}
		}

		static object Copy(object value, Dictionary<object, object> map, bool engineType, out bool copied) {
			copied = true;
			object mapped;
			if (value == null || value is string || value is Type || value is Delegate || value.GetType().IsValueType) return value;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array) {
				var array = (Array) ((Array) value).Clone();
				map[value] = array;
				for (int i = 0; i < array.Length; i++) {
					bool ok;
					object element = Copy(array.GetValue(i), map, engineType, out ok);
					if (ok) array.SetValue(element, i);
				}
				return array;
			}
			if (value is IList) {
				var list = (IList) Activator.CreateInstance(value.GetType());
				map[value] = list;
				foreach (object element in (IList) value) {
					bool ok;
					object item = Copy(element, map, engineType, out ok);
					list.Add(ok ? item : element);
				}
				return list;
			}
			if (value is IDictionary) {
				var dictionary = (IDictionary) Activator.CreateInstance(value.GetType());
				map[value] = dictionary;
				foreach (DictionaryEntry entry in (IDictionary) value) {
					bool ok;
					object item = Copy(entry.Value, map, engineType, out ok);
					dictionary[entry.Key] = ok ? item : entry.Value;
				}
				return dictionary;
			}
			if (value.GetType().IsSerializable || value.GetType().Assembly == typeof(Engine).Assembly) {
				object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				map[value] = clone;
				CopyFields(value, clone, map);
				return clone;
			}
			copied = engineType;
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup;
		public static int frameCount;
		internal static float levelLoadTime;
		static float scale = 1;

		public static float timeScale {
			get { return scale; }
			set { scale = Mathf.Max(value, 0); }
		}
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		internal static void Reset() {
			time = deltaTime = realtimeSinceStartup = levelLoadTime = 0;
			frameCount = 0;
			scale = 1;
		}
	}

	public static class Application
	{
		// As Unity: the level changes at the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Engine.SceneOrder[index]); }

		/// <summary>
		/// Always LinuxPlayer, whatever the machine is, unlike Unity, which reports the platform it
		/// is actually running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>
		/// Gives only Spanish, English or Unknown, taken from the LANG variable. Unity reads the
		/// operating system's language and has a value for many more languages.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				if (lang.StartsWith("en")) return SystemLanguage.English;
				return SystemLanguage.Unknown;
			}
		}
	}
}
