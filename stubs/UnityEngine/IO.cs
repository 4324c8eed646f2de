// Stand-in for the Unity engine's PlayerPrefs (kept in a file under persistentDataPath) and WWW/WWWForm
// (file:// reads the file, http:// posts the form with a real HTTP client).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reset() { _values = null; }

		/// <summary>Read at first use: one `kind key=value` line each, key and value escaped.</summary>
		static Dictionary<string, string> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) _values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
					}
				return _values;
			}
		}

		public static void Save()
		{
			if (_values == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, _values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}

		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }

		static string Raw(string key, char kind)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;
		}

		public static string GetString(string key) { return Raw(key, 's') ?? ""; }
		public static int GetInt(string key) { string v = Raw(key, 'i'); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { string v = Raw(key, 'f'); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	public class WWW
	{
		static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		byte[] _bytes;
		Texture2D _texture;
		volatile bool _done;
		readonly string _url;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			_url = url;
			Debug.Log("WWW " + (form == null ? "GET " : "POST ") + url);
			if (url.StartsWith("file://"))
			{
				string path = url.Substring(7);
				if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
				_done = true;
			}
			else if (url.StartsWith("http://") || url.StartsWith("https://"))
				Task.Run(() => Fetch(form));
			else
			{
				error = "<url> malformed";
				_done = true;
			}
		}

		void Fetch(WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? Client.GetAsync(_url).Result : Client.PostAsync(_url, new FormUrlEncodedContent(form.fields)).Result;
				_bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			_done = true;
		}

		/// <summary>Waits for the answer (the coroutine that yields this object resumes the next frame).</summary>
		internal void Wait() { while (!_done) System.Threading.Thread.Sleep(1); }

		public bool isDone { get { return _done; } }
		public string error { get; private set; }
		public string url { get { return _url; } }
		public byte[] bytes { get { Wait(); return _bytes ?? new byte[0]; } }
		public string text { get { Wait(); return _bytes == null ? "" : Encoding.UTF8.GetString(_bytes); } }

		public Texture2D texture
		{
			get
			{
				Wait();
				if (_texture == null) _texture = Texture2D.FromBytes(Path.GetFileNameWithoutExtension(_url), bytes);
				return _texture;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
