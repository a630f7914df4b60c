// Stand-in for the Unity engine's static services and plain components: they hold their values and
// do nothing more, except that what goes out to the device and the page is recorded in Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Logs.Add("Log: " + message); }
		public static void LogWarning(object message) { Host.Logs.Add("Warning: " + message); }
		public static void LogError(object message) { Host.Logs.Add("Error: " + message); }
	}

	public static class Time
	{
		public static float deltaTime = 1f / 30f;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
		public static bool fullScreen;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Application
	{
		public static void ExternalCall(string functionName, params object[] args)
		{
			var call = new List<object> { functionName };
			call.AddRange(args ?? new object[0]);
			Host.ExternalCalls.Add(call.ToArray());
		}
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void LoadLevel(string name) { Host.LoadedLevels.Add(name); }
		public static void LoadLevel(int index) { Host.LoadedLevels.Add(index.ToString()); }
		public static void Quit() { Host.QuitCount++; }
	}

	/// <summary>Kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values_ = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values_.ContainsKey(key); }
		public static void DeleteKey(string key) { values_.Remove(key); }
		public static void DeleteAll() { values_.Clear(); }
		public static void Save() { }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values_.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values_[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values_.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values_[key] = value; }
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; }
		public static bool ready { get { return true; } }
	}

	public struct Mathf
	{
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type_;
		public RequireComponent(Type type) { type_ = type; }
	}

	/// <summary>Immediate-mode GUI: nothing is drawn; a button answers true for the label Host.Click named.</summary>
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return text == Host.click_; }
	}

	public class GUILayoutOption { }

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return text == Host.click_; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public class GUISkin : Object { }
	public sealed class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;
		public void Play() { if (clip) { Host.Sounds.Add(clip.name); isPlaying = true; } }
		public void PlayOneShot(AudioClip c) { if (c) Host.Sounds.Add(c.name); }
		public void Stop() { isPlaying = false; }
	}
	public class Animation : Behaviour { }
	public class Camera : Behaviour { public float orthographicSize = 5f; }

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; }
	public class MeshCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture = new Texture();
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
}
