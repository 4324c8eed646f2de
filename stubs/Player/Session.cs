// The Player's session: one engine run, driven by typed commands (the same in the console and in tests).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
	public class Session
	{
		public bool Quit { get { return Host.HasQuit || _stopped; } }
		bool _stopped;

		public static string FindDataFolder()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "data", "config.ini"))) return Path.Combine(d.FullName, "data");
			return Path.Combine(Directory.GetCurrentDirectory(), "data");
		}

		public static string DefaultPrefsFolder()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GamePlayer");
		}

		/// <summary>A fresh engine at the given scene (the pre-loader unless one is named).</summary>
		public static Session Start(string dataFolder, string prefsFolder, int seed, string scene)
		{
			Host.Reset(dataFolder, prefsFolder, seed);
			Host.ResetStatics(typeof(PreLoader).Assembly);
			Host.SceneBuilder = Scenes.Build;
			Scenes.Reset();
			if (scene == null || scene == Scenes.PreLoaderScene) Host.LoadSceneNow(Scenes.PreLoaderScene, false);
			else
			{
				Scenes.Persistent(true);
				// A game scene started directly gets a player as the main menu's New Player makes one.
				if (scene != "A002_MainMenu" && Settings.GetInstance().ActivePlayerId < 0)
				{
					Settings.GetInstance().SavePlayerProfile(new PlayerProfile { Name = "Player", Level = scene, Difficulty = 2 });
					Settings.GetInstance().SelectedPlayerIndex = Settings.GetInstance().LoadPlayerProfiles().Count - 1;
				}
				Host.LoadSceneNow(scene, false);
			}
			return new Session();
		}

		public void Stop()
		{
			PlayerPrefs.Save();
			_stopped = true;
		}

		/// <summary>Runs one command; returns what it prints besides the log.</summary>
		public string Run(string command)
		{
			string[] parts = command.Trim().Split(new[] { ' ' }, 2);
			string verb = parts[0].ToLowerInvariant(), rest = parts.Length > 1 ? parts[1] : "";
			float[] xy = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => { float f; float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); return f; }).ToArray();
			switch (verb)
			{
				case "": return "";
				case "frames": Frames((int)xy[0]); return "";
				case "seconds": Frames((int)Math.Round(xy[0] / Time.deltaTime)); return "";
				case "click": Host.MouseDown(xy[0], xy[1]); Frames(1); Host.MouseUp(xy[0], xy[1]); Frames(1); return "";
				case "down": Host.MouseDown(xy[0], xy[1]); Frames(1); return "";
				case "drag": case "move": Host.MouseMove(xy[0], xy[1]); Frames(1); return "";
				case "up": Host.MouseUp(xy[0], xy[1]); Frames(1); return "";
				case "type": Host.Type(rest); Frames(1); return "";
				case "key":
					KeyCode[] keys = rest.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim(), true)).ToArray();
					Host.Key(keys);
					Frames(1);
					return "";
				case "screen": return ScreenText();
				case "objects": return ObjectsText();
				case "quit": Application.Quit(); return "";   // as the window's close button: the scripts may cancel it
			}
			return "unknown command: " + command + "\n";
		}

		void Frames(int n)
		{
			for (int i = 0; i < n && !Quit; i++) Host.Frame();
		}

		/// <summary>What the last frame showed: GUI textures and texts, then everything OnGUI drew.</summary>
		public static string ScreenText()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("-- screen (" + Application.loadedLevelName + ") --");
			Camera camera = Camera.main;
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>())
			{
				GUITexture t = go.guiTexture;
				Vector3 p = go.transform.position, s = go.transform.lossyScale;
				if (t != null && t.enabled && t.texture != null && t.color.a > 0)
				{
					// A GUI texture's pixels: its place and scale as fractions of the screen, plus the pixel inset (origin bottom left).
					Rect r = t.pixelInset;
					float w = s.x * Screen.width + r.width, h = s.y * Screen.height + r.height;
					float x = p.x * Screen.width - s.x * Screen.width / 2 + r.x, y = p.y * Screen.height - s.y * Screen.height / 2 + r.y;
					sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "guitexture {4} {5} alpha {6:F2} [{0:F0},{1:F0} {2:F0}x{3:F0}]", x, Screen.height - y - h, w, h, go.name, t.texture.name, t.color.a));
				}
				Renderer m = go.renderer;
				if (m != null && m.enabled && camera != null && m.sharedMaterial != null && m.sharedMaterial.color.a > 0)
				{
					// A renderer's quad: one world unit scaled by its object, seen through the main camera.
					Vector3 a = camera.WorldToScreenPoint(p - s / 2), b = camera.WorldToScreenPoint(p + s / 2);
					Texture texture = m.sharedMaterial.mainTexture;
					sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "renderer {4}{5} [{0:F0},{1:F0} {2:F0}x{3:F0}]", a.x, Screen.height - b.y, b.x - a.x, b.y - a.y, go.name, texture == null ? "" : " " + texture.name));
				}
				// The main camera's enabled image effects, with the values they set on their materials.
				if (camera != null && go == camera.gameObject)
					foreach (ImageEffectBase e in go.GetComponents(typeof(ImageEffectBase)).Cast<ImageEffectBase>().Where(e => e.enabled))
						sb.AppendLine("effect " + e.GetType().Name + " " + e.material);
				GUIText g = go.guiText;
				if (g != null && g.enabled && g.text != "") sb.AppendLine("guitext " + go.name + " " + g.text);
			}
			foreach (ScreenItem item in Host.LastScreen) sb.AppendLine(item.ToString());
			return sb.ToString();
		}

		public static string ObjectsText()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>())
				sb.AppendLine(go.name + ": " + string.Join(", ", go.GetComponents(typeof(Component)).Select(c => c.GetType().Name)));
			return sb.ToString();
		}
	}
}
