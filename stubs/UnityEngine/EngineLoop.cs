// Stand-in for the engine's player loop: scenes, frames, lifecycle messages, coroutines, time, input and screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineLoop
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal MethodInfo method;
			internal float next;
			internal float repeat;
		}

		internal class Scheduled
		{
			internal float time;
			internal Action action;
		}

		internal const float frameTime = 1f / 30f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Scheduled> scheduled = new List<Scheduled>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool deferAwake;
		private static List<Component> pendingAwake = new List<Component>();
		private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static List<string> sceneOrder = new List<string>();
		private static string pendingScene;
		private static float pendingTime;
		private static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		// Shows the start each clip that starts (the source, the clip, true for a one-shot).
		internal static Action<AudioSource, AudioClip, bool> clipStarted;
		// Shows the start each address the game opens.
		internal static Action<string> urlOpened;

		internal static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}

		internal static void Schedule(float delaySeconds, Action action)
		{
			scheduled.Add(new Scheduled { time = Time.time + delaySeconds, action = action });
		}

		// The scene loads at the end of the first frame after the delay (none for LoadLevel).
		internal static void RequestScene(string name, float delaySeconds)
		{
			pendingScene = name;
			pendingTime = Time.time + delaySeconds;
		}

		// Destroys what the old scene held (but objects kept on load), builds the new one with
		// Awake held back until its objects and fields are set, then sends OnLevelWasLoaded.
		internal static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.keepOnLoad)
					go.DestroyNow();
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			deferAwake = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				deferAwake = false;
			}
			List<Component> toWake = new List<Component>(pendingAwake);
			pendingAwake.Clear();
			foreach (Component c in toWake)
				Awaken(c);
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static void Awaken(Component c)
		{
			if (deferAwake)
			{
				pendingAwake.Add(c);
				return;
			}
			MonoBehaviour b = c as MonoBehaviour;
			if (ReferenceEquals(b, null) || b.destroyed || b.gameObject.destroyed || b.awoken)
				return;
			b.awoken = true;
			Call(b, "Awake");
			if (!b.destroyed)
				Call(b, "OnEnable");
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (!ReferenceEquals(b, null) && !b.destroyed && b.awoken)
						list.Add(b);
				}
			return list;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			methodCache[key] = m;
			return m;
		}

		// Sends a message by name; an IEnumerator answer runs as a coroutine, as Start can.
		internal static object Call(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null)
				return null;
			object[] parameters = m.GetParameters().Length == 0 ? null : args;
			try
			{
				object result = m.Invoke(b, parameters);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !b.destroyed)
					b.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				if (e.InnerException is ExitGUIException)
					return null;
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Step(Coroutine co)
		{
			if (co.done)
				return;
			co.steppedFrame = Time.frameCount;
			co.waitingOn = null;
			co.waitUntil = 0;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.done)
				return;
			if (!more)
			{
				Stop(co);
				return;
			}
			object y = co.routine.Current;
			if (y is WaitForSeconds)
				co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine)
				co.waitingOn = (Coroutine)y;
			else if (y is IEnumerator)
				co.waitingOn = co.owner.StartCoroutine((IEnumerator)y);
		}

		internal static void Stop(Coroutine co)
		{
			co.done = true;
			co.owner.coroutines.Remove(co);
			coroutines.Remove(co);
		}

		// One frame: time, due plug-in answers, Start, Update, invokes, coroutines, OnGUI, then
		// the destroys and the scene change asked for during the frame.
		internal static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			Input.BeginFrame();

			foreach (Scheduled s in scheduled.ToArray())
			{
				if (s.time <= Time.time)
				{
					scheduled.Remove(s);
					try
					{
						s.action();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}

			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started || b.destroyed)
						continue;
					b.started = true;
					any = true;
					Call(b, "Start");
				}
			}

			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && b.enabled)
					Call(b, "Update");

			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed)
				{
					invokes.Remove(inv);
					continue;
				}
				if (Time.time >= inv.next)
				{
					inv.next = Time.time + inv.repeat;
					Call(inv.owner, inv.method.Name);
				}
			}

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.steppedFrame == Time.frameCount)
					continue;
				if (co.owner.destroyed)
				{
					Stop(co);
					continue;
				}
				if (co.waitingOn != null && !co.waitingOn.done)
					continue;
				if (co.waitUntil > Time.time)
					continue;
				Step(co);
			}

			GUI.BeginFrame();
			foreach (MonoBehaviour b in Behaviours().OrderBy(b => b.guiDepth))
			{
				if (b.destroyed || !b.enabled || FindMethod(b.GetType(), "OnGUI") == null)
					continue;
				GUI.BeginScript(b);
				Call(b, "OnGUI");
				GUI.EndScript(b);
			}

			foreach (Object o in destroyQueue.ToArray())
				Object.DestroyImmediate(o);
			destroyQueue.Clear();

			if (pendingScene != null && Time.time >= pendingTime)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		internal static void SendApplicationPause(bool pause)
		{
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "OnApplicationPause", pause);
		}

		// Ends every object, coroutine and answer, and starts time again (tests start clean).
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				go.DestroyNow();
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			scheduled.Clear();
			destroyQueue.Clear();
			pendingAwake.Clear();
			pendingScene = null;
			Time.time = 0;
			Time.frameCount = 0;
			Input.Set(Vector3.zero, false);
			Resources.cache.Clear();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
	}

	public static class Input
	{
		private static bool held, wasHeld;
		private static Vector3 position;
		internal static Vector3 pressPosition;

		// The start sets where the mouse is and whether its button is down for the next frame.
		internal static void Set(Vector3 mousePosition, bool buttonHeld)
		{
			position = mousePosition;
			held = buttonHeld;
		}

		internal static bool down, up;

		internal static void BeginFrame()
		{
			down = held && !wasHeld;
			up = !held && wasHeld;
			wasHeld = held;
			if (down)
				pressPosition = position;
		}

		public static Vector3 mousePosition { get { return position; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}
	}
}
