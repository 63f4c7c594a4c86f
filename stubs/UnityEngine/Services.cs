// Stand-in for the Unity engine (not Unity's code): time, application, input, screen, saved
// preferences, resources, web requests, audio and the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// 60 frames a second; time, deltaTime and fixedTime follow timeScale.
	/// </summary>
	public static class Time
	{
		internal const float fixedDeltaTime = 0.02f;
		static double clock, fixedClock;

		public static float timeScale { get; set; } = 1;
		public static float time => (float)clock;
		public static float deltaTime { get; private set; }

		public static float fixedTime
		{
			get => (float)fixedClock;
			internal set => fixedClock = Math.Round(value / fixedDeltaTime) * fixedDeltaTime;
		}

		internal static void Advance()
		{
			deltaTime = timeScale / 60f;
			clock += deltaTime;
		}

		internal static void Reset()
		{
			clock = fixedClock = deltaTime = 0;
			timeScale = 1;
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>
		/// The stand-in is always playing.
		/// </summary>
		public static bool isPlaying => true;

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) => Engine.pendingScene = name;

		public static void Quit() => Engine.QuitRequested = true;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		internal static KeyCode key;

		public static bool multiTouchEnabled = true;

		public static bool GetKeyDown(KeyCode code) => code != KeyCode.None && key == code;
	}

	public enum ScreenOrientation
	{
		Portrait = 1
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static bool fullScreen = true;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>
	/// Loads files under Resources/ beside the program: a TextAsset from .json, a Sprite from .png
	/// at its pixel size.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path) as T;

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out var asset)) {
				return asset;
			}
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".json")) {
				asset = new TextAsset { text = File.ReadAllText(file + ".json") };
			}
			else if (File.Exists(file + ".png")) {
				// The PNG header holds the width and height, big-endian, at bytes 16 and 20.
				var header = new byte[24];
				using (var stream = File.OpenRead(file + ".png")) {
					stream.ReadExactly(header);
				}
				int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
				int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
				asset = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
			}
			if (asset != null) {
				asset.name = Path.GetFileName(path);
				loaded[path] = asset;
			}
			return asset;
		}
	}

	/// <summary>
	/// A GET of a file: URL, read at once, or an http: URL, done in the background; error stays null on success.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;

		public WWW(string url)
		{
			var uri = new Uri(url);
			request = uri.IsFile ? ReadFile(uri.LocalPath) : client.GetStringAsync(uri);
		}

		static Task<string> ReadFile(string path)
		{
			try {
				return Task.FromResult(File.ReadAllText(path));
			}
			catch (Exception e) {
				return Task.FromException<string>(e);
			}
		}

		public bool isDone => request.IsCompleted;

		public string error => request.IsFaulted ? request.Exception.InnerException.Message : null;

		public string text => request.IsCompletedSuccessfully ? request.Result : "";
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name };
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// A play is printed as "[sound] NAME" while the volume is above 0.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Sound(clip);
		}

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip oneShot) => Sound(oneShot);

		void Sound(AudioClip played)
		{
			if (played != null && AudioListener.volume > 0) {
				Engine.Print("[sound] " + played.name);
			}
		}
	}

	/// <summary>
	/// Writes to standard error.
	/// </summary>
	public static class Debug
	{
		/// <summary>
		/// The stand-in runs as a development build.
		/// </summary>
		public static bool isDebugBuild => true;

		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
	}
}
