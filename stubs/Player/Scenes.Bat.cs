// The Player's bat minigame scene. Nothing in the code names it; it sits between NAAA_Underwater and
// PAAA_Church_Outside (where it leads), so it takes the free letter of the level list's pattern.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>Where the bats hang, in world units (the controller's camera sees x -100..100, y -75..75).</summary>
		public static readonly Vector2[] BatPlaces =
		{
			new Vector2(-80, 50), new Vector2(-40, 50), new Vector2(0, 50), new Vector2(40, 50), new Vector2(80, 50),
			new Vector2(-80, 10), new Vector2(-40, 10), new Vector2(0, 10), new Vector2(40, 10), new Vector2(80, 10),
			new Vector2(-60, -30), new Vector2(60, -30),
		};

		/// <summary>The first ten bats can be clicked; the rest can't.</summary>
		public const int ClickableBats = 10;

		static void Scene_OAAA_Bat_Minigame()
		{
			MainCamera();
			GameObject effect = Make("FoundEffect");
			Add<GUITexture>(effect, t => { t.texture = Blank("FoundEffect_0"); t.color = new Color(0.5f, 0.5f, 0.5f, 0); });
			Add<AnimationPlayer>(effect);
			Add<Anim>(effect, a => { a.startFrame = 0; a.endFrame = 9; a.frames = Frames("FoundEffect_", 10); });
			Add<FoundEffect>(effect);

			GameObject counter = Make("BatCounter");
			counter.transform.position = new Vector3(0.9f, 0.9f, 0);
			Add<GUITexture>(counter, t => t.texture = Blank("BatCounter_0"));
			Add<BatCounter>(counter, c => c.frames = Frames("BatCounter_", 11));

			Add<GameStat>(Make("GameStat"));
			GameObject game = Make("BatGameController");
			Add<AudioSource>(game, s => s.clip = new AudioClip { name = "Bats_Theme", length = 60 });
			Add<DialogController>(game, d =>
			{
				d.bounds = new Rect(10, 10, 600, 670);
				d.offset = 10;
				d.timeFactor = 0.08f;
				d.avatars = Frames("Avatar_", 7);
				d.guiSkin = Skin("DialogSkin");
			});
			Add<BatGameController>(game, g => g.guiSkin = Skin("BatGameSkin"));

			for (int i = 0; i < BatPlaces.Length; i++)
			{
				GameObject bat = Make("Bat_" + i);
				bat.transform.position = new Vector3(BatPlaces[i].x, BatPlaces[i].y, 0);
				Add<Animation>(bat, a => a.AddClip(Clip(1), "idle"));
				Add<AudioSource>(bat, s => s.clip = new AudioClip { name = "Bat_Squeak", length = 0.5f });
				Add<Collider>(bat, c => c.size = new Vector3(12, 8, 1));
				Add<MeshRenderer>(Make("Body", bat.transform));
				bool clickable = i < ClickableBats;
				Add<BatController>(bat, b => { b.isClickable = clickable; b.foundEffect = effect; });
			}
		}

		static Texture2D[] Frames(string prefix, int count)
		{
			Texture2D[] frames = new Texture2D[count];
			for (int i = 0; i < count; i++) frames[i] = Blank(prefix + i);
			return frames;
		}
	}
}
