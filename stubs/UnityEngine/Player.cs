// Engine stand-in: time, input, the player application, screen, logs, saved preferences and
// resources. Members marked "stand-in" are for the host program (examples/Play, tests) only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		/// <summary>
		/// Real time here grows only by the dt passed in, so realtimeSinceStartup follows the
		/// simulated frames, unlike Unity, where it reads the wall clock.
		/// </summary>
		internal static void Advance(float dt) {
			frameCount++;
			realtimeSinceStartup += dt;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touches = new Touch[0];
		static string[] joysticks = new string[0];

		/// <summary>Stand-in: the mouse position in pixels.</summary>
		public static Vector3 mousePosition { get; set; }

		/// <summary>Stand-in: presses or releases a key (mouse buttons as KeyCode.Mouse0..); seen from the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed == pending.Contains(key)) return;
			if (pressed) pending.Add(key); else pending.Remove(key);
		}
		/// <summary>Stand-in: sets an axis such as "Horizontal" or "Vertical" (-1 to 1).</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		/// <summary>Stand-in: the touches now on the screen.</summary>
		public static void SetTouches(params Touch[] now) { touches = now; }
		/// <summary>Stand-in: the names of the joysticks connected.</summary>
		public static void SetJoystickNames(params string[] names) { joysticks = names; }

		internal static void BeginFrame() {
			down = new HashSet<KeyCode>(pending.Except(held));
			up = new HashSet<KeyCode>(held.Except(pending));
			held = new HashSet<KeyCode>(pending);
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() {
			held.Clear(); pending.Clear(); down.Clear(); up.Clear(); axes.Clear();
			touches = new Touch[0]; joysticks = new string[0]; mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		/// <summary>
		/// GetAxis returns the raw value from SetAxis with no smoothing, unlike Unity, which eases
		/// keyboard axes toward their target by sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static string[] GetJoystickNames() { return joysticks; }

		/// <summary>Every axis back to 0 and every key released, as if nothing were pressed.</summary>
		public static void ResetInputAxes() {
			axes.Clear(); down.Clear(); up.Clear(); held.Clear(); pending.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B = 98, C = 99, D = 100, S = 115,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player }

	public enum SystemLanguage
	{
		Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Norwegian, Portuguese, Russian, Spanish, Turkish, Unknown
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application
	{
		/// <summary>
		/// With no setter call the platform is LinuxPlayer whatever the machine, whereas Unity
		/// reports the platform the player actually runs on.
		/// </summary>
		static RuntimePlatform? _platform;
		static SystemLanguage? _language;
		static string _dataPath;

		/// <summary>The desktop player unless the host sets another (stand-in setter).</summary>
		public static RuntimePlatform platform { get { return _platform ?? RuntimePlatform.LinuxPlayer; } set { _platform = value; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android || platform == RuntimePlatform.WP8Player; } }

		/// <summary>From the current culture unless the host sets it (stand-in setter).</summary>
		public static SystemLanguage systemLanguage {
			get {
				if (_language.HasValue) return _language.Value;
				foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage))) {
					if (l.ToString() == CultureInfo.CurrentUICulture.Parent.EnglishName || l.ToString() == CultureInfo.CurrentUICulture.EnglishName) return l;
				}
				return CultureInfo.CurrentUICulture.Name == "" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
			set { _language = value; }
		}

		/// <summary>The folder named by PERSISTENT_DATA_PATH, else ~/.local/share/standin-player; the host may set it (stand-in setter).</summary>
		public static string persistentDataPath {
			get {
				if (_dataPath == null) {
					_dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(_dataPath)) _dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "standin-player");
				}
				Directory.CreateDirectory(_dataPath);
				return _dataPath;
			}
			set { _dataPath = value; PlayerPrefs.Forget(); }
		}

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>Clears the scene (not what DontDestroyOnLoad kept) and builds the scene registered under the name.</summary>
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static void LoadLevel(int index) { Host.LoadLevel(index); }

		/// <summary>Stand-in: whether Quit was asked, and the URLs asked to be opened.</summary>
		public static bool quitRequested { get; private set; }
		public static List<string> openedURLs = new List<string>();
		/// <summary>
		/// Quit and OpenURL only record and log the request, while Unity's Quit closes a built
		/// player and OpenURL hands the link to the system.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }

		internal static void Reset() {
			_platform = null; _language = null; _dataPath = null; quitRequested = false; openedURLs.Clear();
			loadedLevelName = null; loadedLevel = -1;
			PlayerPrefs.Forget();
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen;
		public static bool showCursor = true;
		internal static void Reset() { width = 1280; height = 720; fullScreen = false; showCursor = true; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
		public static int maxQueuedFrames = 2;
		internal static void Reset() { vSyncCount = 1; maxQueuedFrames = 2; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is a fixed name, where Unity reports the actual graphics device.
		/// </summary>
		public static string graphicsDeviceName { get { return "Stand-in Graphics "; } }
		public static DeviceType deviceType { get { return Application.isMobilePlatform ? DeviceType.Handheld : DeviceType.Desktop; } }
	}

	public static class Debug
	{
		/// <summary>Stand-in: what was logged, and the errors and exceptions among it; echo prints logs too.</summary>
		public static List<string> logs = new List<string>();
		public static List<string> errors = new List<string>();
		public static bool echo;

		public static void Log(object message) { Add(message, false); }
		public static void LogWarning(object message) { Add(message, false); }
		public static void LogError(object message) { Add(message, true); }
		public static void LogException(Exception e) { Add(e, true); }

		static void Add(object message, bool error) {
			string s = message == null ? "Null" : message.ToString();
			if (logs.Count > 1000) logs.RemoveAt(0);
			logs.Add(s);
			if (error) { errors.Add(s); Console.Error.WriteLine(s); } else if (echo) Console.WriteLine(s);
		}
		internal static void Reset() { logs.Clear(); errors.Clear(); }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> prefs {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] p = line.Split('\t');
							if (p.Length != 3) continue;
							string v = Uri.UnescapeDataString(p[2]);
							values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
						}
					}
				}
				return values;
			}
		}

		/// <summary>Stand-in: forgets what was read, so the file is read again (as at a new start).</summary>
		internal static void Forget() { values = null; }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		/// <summary>
		/// Every Set and Delete rewrites the whole file at once, unlike Unity, which keeps changes
		/// in memory until Save or application quit.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static void SetFloat(string key, float value) { prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { prefs[key] = value; Save(); }

		public static void Save() {
			File.WriteAllLines(file, prefs.Select(p => string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}",
				p.Value is int ? "i" : p.Value is float ? "f" : "s", Uri.EscapeDataString(p.Key),
				Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)))));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		/// <summary>Stand-in: an asset with the given name and text, as the editor would import a .txt file.</summary>
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	/// <summary>Loads from the Resources folder beside the game's assembly.</summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>A TextAsset for Resources/path.txt, a blank Texture2D for an image there, else null.</summary>
		public static Object Load(string path) {
			Object o;
			if (loaded.TryGetValue(path, out o) && o != null) return o;
			string baseName = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			// An image file gives a blank 1x1 Texture2D here, whereas Unity loads the image with
			// its real size and pixels.
			if (File.Exists(baseName + ".txt")) o = new TextAsset(name, File.ReadAllText(baseName + ".txt"));
			else if (new[] { ".png", ".jpg", ".psd", ".tga" }.Any(e => File.Exists(baseName + e))) o = new Texture2D(1, 1) { name = name };
			else return null;
			loaded[path] = o;
			return o;
		}

		public static void UnloadAsset(Object assetToUnload) {
			foreach (string key in loaded.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToList()) loaded.Remove(key);
		}
	}
}
