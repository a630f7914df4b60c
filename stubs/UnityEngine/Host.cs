// Stand-in only, not Unity's API: Unity's part of the run. Host.Frame runs one frame of the scene
// (Start, Update, coroutines, OnGUI), Host.Click presses a GUI button in the next OnGUI pass, and
// the records keep what went out to the device and the page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> scene_ = new List<GameObject>();
		internal static int frameCount_;
		internal static string click_;
		private static readonly Dictionary<(Type, string), MethodInfo> methods_ = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Application.ExternalCall to the page: the function name, then its arguments.</summary>
		public static readonly List<object[]> ExternalCalls = new List<object[]>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<string> LoadedLevels = new List<string>();
		/// <summary>AndroidJavaObject calls: "method(arg1,arg2)".</summary>
		public static readonly List<string> JavaCalls = new List<string>();
		/// <summary>Sounds played, by clip or id.</summary>
		public static readonly List<string> Sounds = new List<string>();
		/// <summary>Debug output: "Log: ..", "Warning: ..", "Error: ..".</summary>
		public static readonly List<string> Logs = new List<string>();
		public static int QuitCount;

		public static void Frame(float deltaTime = 1f / 30f)
		{
			frameCount_++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Behaviour b in behaviours())
				if (!b.started_ && b.enabled) { b.started_ = true; message(b, "Start"); }
			foreach (Behaviour b in behaviours())
				if (b.started_ && b.enabled) message(b, "Update");
			Coroutine.runAll();
			foreach (Behaviour b in behaviours())
				if (b.started_ && b.enabled) message(b, "OnGUI");
			click_ = null;
		}

		/// <summary>Presses the GUI button with this label in the next OnGUI pass.</summary>
		public static void Click(string label) { click_ = label; }

		public static void Reset()
		{
			foreach (GameObject go in scene_.ToArray()) go.destroyTree();
			scene_.Clear();
			ExternalCalls.Clear(); OpenedUrls.Clear(); LoadedLevels.Clear(); JavaCalls.Clear(); Sounds.Clear(); Logs.Clear();
			QuitCount = 0;
			Time.time = 0f;
			Screen.width = 1280; Screen.height = 720; Screen.fullScreen = false;
			PlayerPrefs.DeleteAll();
		}

		private static List<Behaviour> behaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in scene_.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components_.ToArray())
						if (c is Behaviour b && b.awoken_ && !b.destroyed_) list.Add(b);
			return list;
		}

		/// <summary>Calls a message method by name, private or public, as Unity and SendMessage do.</summary>
		internal static object message(Component target, string name, object arg = null)
		{
			Type type = target.GetType();
			if (!methods_.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				methods_[(type, name)] = m;
			}
			if (m == null || target.destroyed_) return null;
			try {
				return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static IEnumerator invokeLater(MonoBehaviour target, string name, float time)
		{
			yield return new WaitForSeconds(time);
			message(target, name);
		}
	}
}
