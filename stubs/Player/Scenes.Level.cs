// The Player's level scenes: built from a level's data, as the editor once did.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using LangArray = UnityScript.Lang.Array;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The HUD (MenuItems, 2D) in 1024x768 top-down pixels: name, x, y, width, height, layer, frames, starts hidden, ambient.
		/// A parent and its children share a layer and the first of them in the list takes a click, so children come first.
		/// Index 0 is the map screen, which MenuItems' second hit pass counts as searched. Inventory icons go in after it.
		/// </summary>
		static readonly object[][] Hud =
		{
			new object[] { "mapscreen", 0, 0, 1024, 768, 30, 0, true, false },
			new object[] { "map", 110, 580, 60, 60, 20, 0, false, false },
			new object[] { "map selected", 110, 580, 60, 60, 20, 0, false, false },
			new object[] { "Inventorybar", 100, 258, 80, 400, 20, 0, false, false },
			new object[] { "hint", 10, 668, 80, 80, 10, 0, false, false },
			new object[] { "hint selected", 10, 668, 80, 80, 10, 0, false, false },
			new object[] { "inventory", 100, 668, 80, 80, 10, 0, false, false },
			new object[] { "inventory selected", 100, 668, 80, 80, 10, 0, false, false },
			new object[] { "menubutton", 934, 668, 80, 80, 10, 0, false, false },
			new object[] { "menubutton selected", 934, 668, 80, 80, 10, 0, false, false },
			new object[] { "bonusitemsstarOFF", 890, 668, 40, 40, 10, 0, true, false },
			new object[] { "bonusitemsstarON", 890, 668, 40, 40, 10, 0, true, false },
			new object[] { "menu background", 0, 658, 1024, 110, 10, 0, false, false },
			new object[] { "score background", 40, 0, 200, 40, 10, 0, false, false },
			new object[] { "time background", 840, 0, 184, 40, 10, 0, false, false },
			new object[] { "crosshairs", 0, 0, 100, 100, 40, 0, false, true },
			new object[] { "crosshairs shine", 0, 0, 100, 100, 41, 0, false, true },
			new object[] { "foundeffect", 0, 0, 128, 128, 40, 31, true, true },
			new object[] { "foundbonusitemstar", 0, 0, 40, 40, 40, 0, true, true },
			new object[] { "bonusstar", 0, 0, 64, 64, 40, 10, true, true },
			new object[] { "itemstar", 0, 0, 64, 64, 40, 10, true, true },
			new object[] { "lamp", 0, 0, 200, 200, 50, 0, true, true },
			new object[] { "lampoutside", 0, 0, 1024, 768, 50, 0, true, true },
			new object[] { "lampoutsideu", 0, 0, 1024, 768, 50, 0, true, true },
			new object[] { "lampoutsidel", 0, 0, 1024, 768, 50, 0, true, true },
			new object[] { "lampoutsider", 0, 0, 1024, 768, 50, 0, true, true },
		};

		/// <summary>A level is a name with a LEVELSTART block in the Gameflow; its items come from `name`defs.leveldata when that class exists.</summary>
		static bool BuildLevel(string name)
		{
			LangArray flow = Resources.Load("Gameflow") == null ? new LangArray() : Utils.LoadLevels("Gameflow");
			if (!Rows(flow).Any(r => r[0] == "LEVELSTART" && r[1] == name)) return false;
			LevelCamera();

			GameObject logic = Make("GameLogic");
			// The dialogs see a click first and keep it from the items while they show.
			Add<DialogController>(logic, d =>
			{
				d.guiSkin = Skin("DialogSkin");
				d.bounds = new Rect(212, 20, 600, 600);
				d.timeFactor = 0.1f;
				d.avatars = Enumerable.Range(0, 7).Select(i => Blank("Avatar_" + i)).ToArray();
			});
			GLScript gl = Add<GLScript>(logic);
			Add<ActiontabScript>(logic);
			Add<GameflowStrings>(logic);
			Add<InventoryScript>(logic);
			gl.Items = Add<GOsScript>(Make("Items"));
			gl.MenuItems = Add<GOsScript>(Make("MenuItems"));
			gl.itemNamesSkin = Skin("ItemNamesSkin");
			gl.timeSkin = Skin("TimeSkin");
			gl.scoreSkin = Skin("ScoreSkin");
			gl.componentsSkin = Skin("ComponentsSkin");
			gl.dialogSkin = Skin("DialogSkin");
			gl.pointsPrefab = PointsPrefab();

			Type defs = Host.FindType(name + "defs");
			object data = defs == null ? null : defs.GetField("leveldata").GetValue(null);
			Func<string, LangArray> col = f => (LangArray)data.GetType().GetField(f).GetValue(data);
			string leveldir = data == null ? name : (string)data.GetType().GetField("leveldir").GetValue(data);
			gl.Items.initialize(leveldir, gl.itemNamesSkin, gl);
			gl.MenuItems.initialize("A000_Menu", gl.itemNamesSkin, gl);

			int count = data == null ? 0 : col("itemnames").length;
			GameObject[] items = gl.Items.GOs = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				Func<string, int> I = f => Convert.ToInt32(col(f)[i]);
				Func<string, string> S = f => (string)col(f)[i];
				GOScript s = Piece(S("itemnames"), ItemArt(col, i), I("anicount"));
				items[i] = s.gameObject;
				s.GOclass(i, gl, items, true, leveldir, S("itemnames"), I("itemlayer"), I("itemx"), I("itemy"), I("itemb"), I("itemh"),
					I("itemdoor"), I("itemhiddenitem"), I("itemswitch"), I("anicount"), S("anidefs"), I("inventory"), S("timestouse"), I("notinlist"),
					I("bonusinventory"), I("Boundingboxx"), I("Boundingboxy"), I("Boundingboxb"), I("Boundingboxh"), I("Anisourceb"), I("Anisourceh"),
					I("inventoryicon"), S("usewith"), I("bonusitem"), I("fadeonmouseover"), I("moveable"), S("targetpositionof"), S("li"), I("keepopen"),
					S("toggle"), I("ambient"), I("invisible"), S("anispeed"), S("animation"), "");
			}
			gl.Items.levelWidth = data == null ? 1024 : (int)data.GetType().GetField("levelwidth").GetValue(data);
			gl.Items.levelHeight = data == null ? 768 : (int)data.GetType().GetField("levelheight").GetValue(data);
			gl.Items.itspr = data == null ? new int[0] : col("itemstosearchperround").Cast<object>().Select(Convert.ToInt32).ToArray();
			// Without items the search list's replacement queue (zeros from the constructor) would name a missing item 0 every frame.
			if (count == 0) gl.Items.AdItemsToFind[0] = -1;

			// The HUD holds an icon for every inventory item the Gameflow, the level's data or the player's inventory names.
			IEnumerable<string> names = Rows(flow).Where(r => r[0] == "AddToInventory" || r[0] == "RemoveInventory").Select(r => r[1])
				.Concat(Rows(flow).Where(r => r[0] == "If" && r[1] == "Inventory").SelectMany(r => r.Skip(2)))
				.Concat(Enumerable.Range(0, count).Select(i => (string)col("usewith")[i]))
				.Concat(Enumerable.Range(0, count).Where(i => Convert.ToInt32(col("inventory")[i]) + Convert.ToInt32(col("bonusinventory")[i]) > 0).Select(i => (string)col("itemnames")[i]))
				.Concat(Settings.GetInstance().ActivePlayerProfile.InventoryItems.Where(n => n.StartsWith("ib ")).Select(n => n.Substring(3)));
			List<object[]> hud = Hud.ToList();
			hud.InsertRange(1, names.Where(n => n != "").Distinct().Select(n => new object[] { "ib " + n, 108, 300, 64, 64, 20, 0, true, false }));
			GameObject[] menu = gl.MenuItems.GOs = new GameObject[hud.Count];
			for (int i = 0; i < hud.Count; i++)
			{
				object[] r = hud[i];
				string n = (string)r[0];
				int w = (int)r[3], h = (int)r[4], frames = (int)r[6], icon = n.StartsWith("ib ") ? 1 : 0;
				GOScript s = Piece(n, new Texture2D(w, h) { name = n }, frames);
				menu[i] = s.gameObject;
				string anidefs = string.Join(",", Enumerable.Repeat("0,0," + w + "," + h, frames));
				s.GOclass(i, gl, menu, false, "A000_Menu", n, (int)r[5], (int)r[1], (int)r[2], w, h, -1, -1, -1, frames, anidefs, 0, icon == 1 ? "1" : "", 1, 0,
					0, 0, w, h, 0, 0, icon, "", 0, 0, 0, "", "", 0, "", (bool)r[8] ? 1 : 0, (bool)r[7] ? 1 : 0, "", "", "");
			}

			GOScript back = Piece("back", new Texture2D(1024, 768) { name = "back" }, 0);
			back.GOclass(-1, gl, items, true, leveldir, "back", -1, 0, 0, 1024, 768, -1, -1, -1, 0, "", 0, "", 1, 0, 0, 0, 1024, 768, 0, 0, 0, "", 0, 0, 0, "", "", 0, "", 1, 0, "", "", "");
			gl.back = back.gameObject;
			Add<SerializationScript>(Make("Serializer"));
			Add<PMScript>(Make("PauseMenu"), p => p.guiSkin = Skin("PauseMenuSkin"));

			gl.InitializeVars(name);
			gl.SetCentrumBoundingBoxes();
			return true;
		}

		/// <summary>The Gameflow's rows of ten fields.</summary>
		static IEnumerable<string[]> Rows(LangArray flow)
		{
			for (int i = 0; i + 9 < flow.length; i += 10) yield return Enumerable.Range(i, 10).Select(k => (string)flow[k]).ToArray();
		}

		/// <summary>One item: a GOScript with both render paths (3D renderer, 2D GUI texture) and a sound source, showing its art.</summary>
		static GOScript Piece(string name, Texture2D art, int frames)
		{
			GameObject go = Make(name);
			GOScript s = Add<GOScript>(go);
			Add<MeshRenderer>(go, r => r.material = new Material(Shader.Find("Transparent/Diffuse")) { mainTexture = art });
			Add<GUITexture>(go, t => t.texture = art);
			Add<AudioSource>(go);
			s.aniFrames = Enumerable.Repeat(art, frames + 1).ToArray();
			s.movTexture = new MovieTexture { name = name };
			return s;
		}

		/// <summary>
		/// Blank art of the item's size, opaque white. A door or switch is see-through where the hidden items it shows lie,
		/// as the opening of a door is: the items behind it can be clicked once shown.
		/// </summary>
		static Texture2D ItemArt(Func<string, LangArray> col, int i)
		{
			Func<string, int, int> I = (f, k) => Convert.ToInt32(col(f)[k]);
			int x = I("itemx", i), y = I("itemy", i), b = I("itemb", i), h = I("itemh", i);
			Texture2D art = new Texture2D(b, h) { name = (string)col("itemnames")[i] };
			int id = I("itemdoor", i) != -1 ? I("itemdoor", i) : I("itemswitch", i);
			if (id == -1) return art;
			Color[] pixels = Enumerable.Repeat(Color.white, b * h).ToArray();
			for (int k = 0; k < col("itemnames").length; k++)
			{
				if (I("itemhiddenitem", k) != id) continue;
				int left = I("itemx", k) + I("Boundingboxx", k), top = I("itemy", k) + I("Boundingboxy", k);
				// Texture rows count up from the bottom: screen row sy is row y + h - sy.
				for (int sx = Math.Max(left, x); sx <= Math.Min(left + I("Boundingboxb", k), x + b - 1); sx++)
					for (int sy = Math.Max(top, y + 1); sy <= Math.Min(top + I("Boundingboxh", k), y + h); sy++)
						pixels[(y + h - sy) * b + sx - x] = Color.clear;
			}
			Host.SetPixels(art, pixels);
			return art;
		}

		/// <summary>
		/// The level camera with the effects the scripts look up. Fade keeps a camera across scenes and a second one switches itself off,
		/// so a camera kept from an earlier scene is given what it lacks instead of a new one being built.
		/// </summary>
		static void LevelCamera()
		{
			GameObject go = Camera.main != null ? Camera.main.gameObject : null;
			if (go == null)
			{
				go = Make("Main Camera");
				go.tag = "MainCamera";
				go.transform.position = new Vector3(0, 0, -10);
				Add<Camera>(go);
			}
			Ensure<Light>(go);
			Ensure<AudioSource>(go);
			if (go.GetComponents(typeof(AudioSource)).Length < 2) Add<AudioSource>(go, a => a.priority = 129);
			Ensure<MusicScript>(go, m => { foreach (FieldInfo f in typeof(MusicScript).GetFields()) f.SetValue(m, new AudioClip { name = f.Name, length = 60 }); });
			Ensure<Fade>(go, f =>
			{
				GameObject plane = Make("FadePlane");
				Add<MeshRenderer>(plane, r => r.material = new Material(Shader.Find("Transparent/Diffuse")));
				Host.MakePrefab(plane);
				f.fadePlane = plane.transform;
			});
			Ensure<FadeEffect>(go, f => { f.blackTexture = Blank("Black"); f.whiteTexture = Blank("White"); });
			Ensure<Vignetting>(go, v => v.enabled = false);
			Ensure<BlurEffect>(go, b => b.enabled = false);
			Ensure<TwirlEffect>(go, t => t.enabled = false);
			Ensure<SepiaToneEffect>(go, s => s.enabled = false);
		}

		static void Ensure<T>(GameObject go, Action<T> init = null) where T : Component
		{
			if (go.GetComponent<T>() == null) Add(go, init);
		}

		/// <summary>The floating score label: a GUIText with four outline copies p2 to p5 as children, kept out of the scene.</summary>
		static GameObject PointsPrefab()
		{
			GameObject go = Make("Points");
			Add<GUIText>(go);
			GameObject[] outline = Enumerable.Range(2, 4).Select(i => { GameObject p = Make("p" + i, go.transform); Add<GUIText>(p); return p; }).ToArray();
			Add<PointsFontScript>(go, p => { p.p2 = outline[0]; p.p3 = outline[1]; p.p4 = outline[2]; p.p5 = outline[3]; });
			Host.MakePrefab(go);
			return go;
		}
	}
}
