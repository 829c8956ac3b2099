// Stand-in for the Unity engine (UnityEngine), not the engine itself: the value types, static
// services (time, input, random, application, resources, player prefs) and the asset and audio
// classes that the game's scripts use, each in its plainest working form.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0f) { }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0 at start, so every run gives the same sequence until InitState is called;
		/// Unity seeds its generator differently on each run.
		/// </summary>
		static System.Random generator = new System.Random(0);
		public static void InitState(int seed) { generator = new System.Random(seed); }
		/// <summary>An int from min up to but not including max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.Time; } }
		public static float deltaTime { get { return Engine.DeltaTime; } }
		public static int frameCount { get { return Engine.FrameCount; } }
	}

	public static class Input
	{
		/// <summary>True during the frame in which the key went down.</summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.IsKeyDown(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the sphere as a gizmo in the
		/// editor.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return Engine.DataPath; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(Engine.DataPath, "StreamingAssets"); } }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadAsset(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadAsset(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadAsset(path, typeof(T)); }
	}

	/// <summary>Kept in a file under the persistent data path, written at every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FileName { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FileName)
				{
					values = new Dictionary<string, string>();
					loadedFrom = FileName;
					if (File.Exists(FileName))
						foreach (string line in File.ReadAllLines(FileName))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Write()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FileName, lines);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Write(); }
		/// <summary>
		/// Newlines and tabs in the value become spaces so each entry stays one tab-separated line
		/// in the file; Unity stores the string unchanged.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value.Replace('\n', ' ').Replace('\t', ' '); Write(); }
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
		}
		/// <summary>
		/// Does nothing here, since every change has already been written to the file; in Unity,
		/// Save is what writes pending changes to disk.
		/// </summary>
		public static void Save() { }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Reads a local file at once; a coroutine that yields it goes on at the next frame.</summary>
	public class WWW : IDisposable
	{
		public readonly string url;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else { bytes = new byte[0]; error = "file not found: " + path; }
		}
		public void Dispose() { }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public readonly int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public readonly byte[] bytes;
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class AudioClip : Object
	{
		public float length;

		/// <summary>The clip's length from a PCM WAV file's header.</summary>
		internal static AudioClip FromWav(byte[] data)
		{
			AudioClip clip = new AudioClip();
			if (data.Length >= 44)
			{
				int byteRate = BitConverter.ToInt32(data, 28);
				int dataSize = BitConverter.ToInt32(data, 40);
				if (byteRate > 0) clip.length = (float)dataSize / byteRate;
			}
			return clip;
		}
	}

	/// <summary>Plays on the engine clock: it is playing until the clip's length has passed, or
	/// until Stop or Pause. Each Play is reported as a sound the player hears.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public int priority;
		public float volume = 1f, pitch = 1f, maxDistance = 500f;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		bool playing;
		double startedAt;
		float pausedAt;

		public void Play()
		{
			playing = true;
			startedAt = Engine.Time;
			if (clip != null) Engine.Report("sound " + clip.name);
		}
		public void Stop() { playing = false; pausedAt = 0f; }
		public void Pause() { if (playing) { pausedAt = time; playing = false; } }

		public float time
		{
			get { return playing ? (float)(Engine.Time - startedAt) : pausedAt; }
			set { if (playing) startedAt = Engine.Time - value; else pausedAt = value; }
		}
		public bool isPlaying { get { return playing && (loop || clip == null || time < clip.length); } }
	}

	/// <summary>An orthographic camera that sees world space one to one.</summary>
	public class Camera : Behaviour
	{
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene is replaced at the end of the frame, as in Unity.</summary>
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
	}
}
