// Stand-in for the Unity engine (Unity 3/4): Application (levels, folders, quit), PlayerPrefs kept in a
// file, QualitySettings, Gizmos, Debug, and WWW/WWWForm doing real HTTP requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Host: the player's data folder (a setting; tests use a temporary one).</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "DraconianWars");
		/// <summary>Host: the game's data folder.</summary>
		public static string dataPath { get; set; } = ".";
		/// <summary>
		/// Fixed at false in this stub, whereas Unity returns true while running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static void LoadLevel(string name) { Engine.loadLevel(name); }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.levels.Count) Engine.loadLevel(Engine.levels[index]);
			else Debug.LogError("Level " + index + " is not in the build");
		}
		public static int loadedLevel { get { return Engine.levels.IndexOf(Engine.loadedLevelName); } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static int levelCount { get { return Engine.levels.Count; } }
		/// <summary>
		/// Always true in this stub, whereas Unity reports whether the level is actually available.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
		/// <summary>
		/// Always 1 in this stub: every level counts as fully streamed.
		/// </summary>
		public static float GetStreamProgressForLevel(string levelName) { return 1; }
		/// <summary>
		/// Only logs the URL in this stub, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.log("open URL: " + url); }
		public static void Quit() { Engine.quit = true; }
	}

	// Kept in a file in persistentDataPath: loaded on first use, saved on each Set.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string path { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> all
		{
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) prefs[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return prefs;
			}
		}
		static void set(string key, string value)
		{
			all[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(path, prefs.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}
		static string get(string key) { return all.TryGetValue(key, out string v) ? v : null; }
		internal static void reset() { prefs = null; }
		static readonly System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;

		public static void SetInt(string key, int value) { set(key, value.ToString(inv)); }
		public static void SetFloat(string key, float value) { set(key, value.ToString("R", inv)); }
		public static void SetString(string key, string value) { set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return int.TryParse(get(key), System.Globalization.NumberStyles.Integer, inv, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return float.TryParse(get(key), System.Globalization.NumberStyles.Float, inv, out float v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return get(key) ?? defaultValue; }
	}

	public static class QualitySettings
	{
		public static int currentLevel { get { return PlayerPrefs.GetInt("UnityGraphicsQuality", 3); } }
		public static void SetQualityLevel(int index) { PlayerPrefs.SetInt("UnityGraphicsQuality", index); }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Empty body in this stub: nothing is drawn, whereas Unity draws the cube in the scene
		/// view.
		/// </summary>
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.log("ERROR: " + (message == null ? "Null" : message.ToString())); }
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real HTTP request, made in the background; a coroutine that yields it resumes when it is done.
	public sealed class WWW : IDisposable
	{
		/// <summary>Host: maps host names in the game's URLs to this machine (e.g. "www.example.com" -> "127.0.0.1:8080").</summary>
		public static Dictionary<string, string> hostMap = new Dictionary<string, string>();
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> task;
		string _error;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = fetch(map(url), form);
		}
		static string map(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			string to;
			if (!hostMap.TryGetValue(u.Host, out to) && !hostMap.TryGetValue(u.Authority, out to) && !hostMap.TryGetValue("*", out to)) return url;
			return u.Scheme + "://" + to + u.PathAndQuery;
		}
		async Task<byte[]> fetch(string url, WWWForm form)
		{
			try {
				HttpResponseMessage r = form == null ? await http.GetAsync(url).ConfigureAwait(false)
					: await http.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
				return body;
			} catch (Exception ex) {
				_error = ex.GetBaseException().Message;
				return new byte[0];
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? _error : null; } }
		public byte[] bytes { get { return isDone ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public string data { get { return text; } }
		/// <summary>
		/// Gives a new, empty texture named after the URL and ignores the downloaded bytes, whereas
		/// Unity decodes the image data into the texture.
		/// </summary>
		public Texture2D texture { get { return new Texture2D { name = url }; } }
		/// <summary>
		/// Does nothing in this stub, whereas Unity releases the request.
		/// </summary>
		public void Dispose() { }
	}
}
