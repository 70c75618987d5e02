// Stand-in for the Unity engine (UnityEngine), a host that can't be had here: only the members that
// src/Scripts call, written from those callers, and Engine, the least that lets the example and the
// tests play the engine's frames and touches. The clock moves only with frames, so runs repeat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo ("Tests")]

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Empty here; in Unity it keeps the object alive across scene loads, and this engine has
		/// no scenes.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal void Run (string method, params object[] args) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
		}
	}

	public class MonoBehaviour : Component
	{
		readonly List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)> ();

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal void Tick () {
			Run ("Update");
			foreach (var due in routines.Where (r => r.wake <= Time.time).ToList ()) {
				routines.Remove (due);
				StartCoroutine (due.routine);
			}
		}
	}

	public class GameObject : Object
	{
		static readonly List<GameObject> all = new List<GameObject> ();
		readonly List<Component> components = new List<Component> ();

		public string name { get; set; } = "New Game Object";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject () {
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			component.Run ("Awake");
			return component;
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public static GameObject Find (string name) {
			return all.FirstOrDefault (o => o.activeSelf && o.name == name);
		}

		internal void SendMessage (string method, string message) {
			foreach (Component component in components)
				component.Run (method, message);
		}

		internal static List<MonoBehaviour> Active () {
			return all.Where (o => o.activeSelf).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform> ();

		public void SetParent (Transform parent) {
			// Unlike Unity, the child is never taken off a former parent's list, and a null parent
			// throws instead of moving the child to the root.
			parent.children.Add (this);
		}

		public IEnumerator GetEnumerator () {
			return children.GetEnumerator ();
		}
	}

	public static class Debug
	{
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Memory only: Unity's PlayerPrefs keeps values on disk between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) {
			return ints.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			ints[key] = value;
		}

		public static void DeleteAll () {
			ints.Clear ();
		}
	}

	public static class Time
	{
		public static float realtimeSinceStartup { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1;

		internal static void Advance (float seconds) {
			realtimeSinceStartup += seconds;
			time += seconds * timeScale;
		}
	}

	public struct Vector2
	{
		public float x, y;
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Touch? touch;

		public static int touchCount => touch == null ? 0 : 1;

		/// <summary>
		/// The index is ignored, and with no touch this throws, whereas Unity throws for any index
		/// out of range.
		/// </summary>
		public static Touch GetTouch (int index) {
			return touch.Value;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Random
	{
		/// <summary>
		/// Fixed seed 1, so Range gives the same sequence every run, while Unity seeds its
		/// generator differently at each start.
		/// </summary>
		static readonly System.Random random = new System.Random (1);

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	// JNI: a Java class is the stand-in class of the same full name in stubs/, reached by reflection.
	public class AndroidJavaObject : IDisposable
	{
		protected readonly Type type;
		readonly object target;

		internal AndroidJavaObject (Type type, object target) {
			this.type = type;
			this.target = target;
		}

		public T Call<T> (string methodName, params object[] args) {
			object[] values = args.Select (a => a is AndroidJavaObject o ? o.target : a).ToArray ();
			MethodInfo method = type.GetMethod (methodName, values.Select (v => v.GetType ()).ToArray ())
				?? throw new MissingMethodException (type.FullName, methodName);
			return Wrap<T> (method.Invoke (target, values));
		}

		protected static T Wrap<T> (object value) {
			return typeof (T) == typeof (AndroidJavaObject) ? (T)(object)new AndroidJavaObject (value.GetType (), value) : (T)value;
		}

		public void Dispose () { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className)
			: base (typeof (AndroidJavaClass).Assembly.GetType (className) ?? throw new TypeLoadException ("ClassNotFound: " + className), null) { }

		public void CallStatic (string methodName, params object[] args) {
			Call<object> (methodName, args);
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			return Call<T> (methodName, args);
		}

		public T GetStatic<T> (string fieldName) {
			return Wrap<T> ((type.GetField (fieldName) ?? throw new MissingFieldException (type.FullName, fieldName)).GetValue (null));
		}
	}

	// Not Unity's: what the example and the tests use to play the engine.
	public static class Engine
	{
		static readonly Queue<(string objectName, string method, string message)> messages = new Queue<(string, string, string)> ();

		internal static void Send (string objectName, string method, string message) {
			messages.Enqueue ((objectName, method, message));
		}

		// One frame of the given real seconds: the messages queued since the last frame, then Update and coroutines.
		public static void Frame (float seconds) {
			Time.Advance (seconds);
			for (int n = messages.Count; n > 0; n--) {
				var m = messages.Dequeue ();
				GameObject.Find (m.objectName)?.SendMessage (m.method, m.message);
			}
			foreach (MonoBehaviour behaviour in GameObject.Active ())
				behaviour.Tick ();
			Input.touch = null;
		}

		// A touch that begins at (x, y), seen now and through the next frame.
		public static void Touch (float x, float y) {
			Input.touch = new Touch { position = new Vector2 { x = x, y = y }, phase = TouchPhase.Began };
		}
	}
}
