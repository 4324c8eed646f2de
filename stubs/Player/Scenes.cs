// The Player's scene table: each scene is built in code with only the objects, names, tags and inspector
// values the scripts look up, as the editor once saved them. Nothing decorative.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public const string PreLoaderScene = "A001_PreLoader";

		static Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

		public static void Reset() { _textures.Clear(); }

		/// <summary>Builds the named scene; false for a name the table doesn't hold.</summary>
		public static bool Build(string name)
		{
			MethodInfo scene = typeof(Scenes).GetMethod("Scene_" + name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (scene != null)
			{
				scene.Invoke(null, null);
				return true;
			}
			return BuildLevel(name);
		}

		// ---- building blocks ----

		internal static GameObject Make(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			return go;
		}

		internal static T Add<T>(GameObject go, Action<T> init = null) where T : Component
		{
			T c = go.AddComponent<T>();
			if (init != null) init(c);
			return c;
		}

		/// <summary>Blank placeholder art: a named white texture of the given size.</summary>
		internal static Texture2D Blank(string name, int width = 64, int height = 64)
		{
			Texture2D t;
			if (!_textures.TryGetValue(name, out t)) _textures[name] = t = new Texture2D(width, height) { name = name };
			return t;
		}

		/// <summary>
		/// Unlike Unity, where AnimationClip.length is read-only and events are AnimationEvent
		/// objects added with AddEvent, this stubbed clip takes a set length and a list of time and
		/// message pairs. The pairs come from alternating arguments: (3, 0f, "ChangeBackground",
		/// 3f, "AnimationCompleted") gives events at 0 and 3 seconds, and an odd last argument is
		/// dropped.
		/// </summary>
		internal static AnimationClip Clip(float length, params object[] timesAndMessages)
		{
			AnimationClip clip = new AnimationClip { length = length };
			for (int i = 0; i + 1 < timesAndMessages.Length; i += 2)
				clip.events.Add(new KeyValuePair<float, string>(Convert.ToSingle(timesAndMessages[i]), (string)timesAndMessages[i + 1]));
			return clip;
		}

		/// <summary>A full-screen GUITexture, as the engine's GUI texture objects sit at the screen's centre.</summary>
		internal static GUITexture FullScreen(GameObject go, Texture texture)
		{
			go.transform.position = new Vector3(0.5f, 0.5f, 0);
			return Add<GUITexture>(go, t => t.texture = texture);
		}

		internal static Camera MainCamera()
		{
			GameObject go = Make("Main Camera");
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0, 0, -10);
			Add<AudioSource>(go);
			return Add<Camera>(go);
		}

		internal static GUISkin Skin(string name)
		{
			GUISkin skin = (GUISkin)ScriptableObject.CreateInstance("GUISkin");
			skin.name = name;
			return skin;
		}

		/// <summary>The objects kept across scenes (SceneLoader, TranslationController), made once, as the pre-loader scene does.</summary>
		internal static void Persistent(bool loaded)
		{
			if (SceneLoader.GetInstance() == null && !UnityEngine.Object.FindObjectsOfType(typeof(SceneLoader)).Any())
			{
				GameObject loader = Make("SceneLoader");
				loader.transform.position = new Vector3(0.5f, 0.5f, 10);
				Add<GUITexture>(loader, t => { t.texture = Blank("Black"); t.color = new Color(0.5f, 0.5f, 0.5f, 0); });
				Add<SceneLoader>(loader, s => s.isDone = loaded);
				GameObject loading = Make("Loading", loader.transform);
				Add<GUITexture>(loading, t => { t.texture = Blank("Loading_0"); t.color = new Color(0.5f, 0.5f, 0.5f, 0); });
				Add<AnimationPlayer>(loading);
				Add<Anim>(loading, a => { a.startFrame = 0; a.endFrame = 1; a.frames = new[] { Blank("Loading_0"), Blank("Loading_1") }; a.isInfinite = true; });
				Add<Loading>(loading);
			}
			if (TranslationController.GetInstance() == null && !UnityEngine.Object.FindObjectsOfType(typeof(TranslationController)).Any())
			{
				GameObject translation = Make("TranslationController");
				Add<TranslationController>(translation, t =>
				{
					t.fileTransferUrl = ConfigurationManager.GetInstance().GetAppSetting("fileTransferUrl");
					t.translationUrl = ConfigurationManager.GetInstance().GetAppSetting("translationUrl");
					t.sourceLanguage = "EN";
					t.targetLanguage = Settings.GetInstance().LanguageCode == string.Empty ? "EN" : Settings.GetInstance().LanguageCode;
					// A scene started directly gets the dictionary the pre-loader would have loaded.
					if (loaded) t.StartCoroutine(t.LoadDictionary());
				});
			}
		}

		// ---- scenes ----

		static void Scene_A001_PreLoader()
		{
			MainCamera();
			Persistent(false);
			GameObject pre = Make("PreLoader");
			FullScreen(pre, null);
			Add<Animation>(pre, a => a.AddClip(Clip(3, 0f, "ChangeBackground", 3f, "AnimationCompleted"), "Splash"));
			Add<PreLoader>(pre);
		}

		static void Scene_A002_MainMenu()
		{
			Camera camera = MainCamera();
			GameObject menu = Make("MainMenu");
			FullScreen(menu, Blank("MainMenu_Background"));
			GameObject noise = Make("Noise");
			FullScreen(noise, Blank("Noise_Normal"));
			GameObject fade = Make("Fade");
			FullScreen(fade, Blank("Fade")).color = new Color(0.5f, 0.5f, 0.5f, 0);
			Add<Animation>(fade, a => a.AddClip(Clip(0.5f), "Fade"));
			Add<MMScript>(menu, m =>
			{
				m.guiSkin = Skin("MainMenuSkin");
				m.anims = new Anim[0];
				m.languages = new[] { "EN", "DE", "IT", "RU", "MT" }.Select(code => new Language { code = code, flag = new Flag { active = Blank("Flag_" + code), inactive = Blank("Flag_" + code + "_Inactive") } }).ToArray();
				// Unity's AudioClip.length is read-only, and clips are made with AudioClip.Create.
				// This stub lets a clip be built with a given length instead, here 120 seconds.
				m.theme = new AudioClip { name = "Them-Theme", length = 120 };
				m.noiseTransform = noise;
				m.fadeTransform = fade;
				m.normalNoise = Blank("Noise_Normal");
				m.burningNoise = Blank("Noise_Burning");
				m.normalBackground = Blank("MainMenu_Background");
				m.burningBackground = Blank("MainMenu_Background_Burning");
				m._playerIcon = Blank("PlayerIcon");
			});
			GameObject authentication = Make("AuthenticationController");
			Add<AuthenticationController>(authentication, a => a.authenticationUrl = ConfigurationManager.GetInstance().GetAppSetting("authenticationUrl"));
		}
	}
}
