// The Player's cog puzzle scene (the belfry before WAAA_Church_open_Altar): built with what CogGameController,
// CogController and AxelController look up. The camera shows 4 world units high: 192 pixels a unit, (0,0) at the screen's centre.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		// Axel i sits at x = -1.5 + i/3, y 0.25 (even) or 1.0 (odd): screen (224 + 64i, 336 or 192).
		static readonly int[] AxelSizes = { 2, 1, 3, 2, 1, 2, 3, 1, 2, 1 };
		// Loose cogs 1..9 start in two rows below the mechanism: screen (224 + 144k, 528) for cogs 1-5, (224 + 144k, 672) for 6-9.
		static readonly int[] CogSizes = { 2, 3, 1, 2, 1, 3, 2, 1, 2, 1 };

		static void Scene_VAAA_Church_Belfry()
		{
			Camera camera = MainCamera();
			camera.orthographicSize = 2;
			Add<FadeEffect>(camera.gameObject, f => { f.blackTexture = Blank("Black"); f.whiteTexture = Blank("White"); });

			GameObject game = Make("CogGame");
			Add<AudioSource>(game, a => { a.clip = new AudioClip { name = "Belfry", length = 60 }; a.loop = true; a.Play(); });
			Add<DialogController>(game, d =>
			{
				d.avatars = new Texture2D[7];
				for (int i = 0; i < d.avatars.Length; i++) d.avatars[i] = Blank("Avatar_" + i);
				d.bounds = new Rect(10, 10, 600, 668);
				d.offset = 10;
				d.timeFactor = 0.1f;
				d.guiSkin = Skin("DialogSkin");
			});
			Add<CogGameController>(game, c => c.guiSkin = Skin("CogSkin"));

			for (int i = 0; i < 10; i++)
			{
				GameObject axel = Make("Axel_" + i);
				axel.tag = "Axel";
				axel.transform.position = new Vector3(-1.5f + i / 3f, i % 2 == 0 ? 0.25f : 1f, 10);
				int index = i;
				Add<AxelController>(axel, a => { a.index = index; a.requiredSize = AxelSizes[index]; a.direction = index % 2 == 0 ? 1 : -1; });

				Vector3 start = i == 0 ? axel.transform.position : i <= 5 ? new Vector3(-1.5f + (i - 1) * 0.75f, -0.75f, 9) : new Vector3(-1.5f + (i - 6) * 0.75f, -1.5f, 9);
				GameObject shadow = Make("Shadow_" + i);
				shadow.transform.position = start + new Vector3(0.02f, -0.02f, 0.16f);
				GameObject cog = Make("Cog_" + i);
				cog.tag = "Cog";
				cog.transform.position = start;
				float width = 0.3f + 0.1f * CogSizes[i];
				Add<Collider>(cog, b => b.size = new Vector3(width, width, 0.1f));
				Add<MeshRenderer>(cog, r => r.material.mainTexture = Blank("Cog_" + CogSizes[index]));
				Add<AudioSource>(cog, a => a.clip = new AudioClip { name = "CogClick", length = 0.3f });
				Add<CogController>(cog, c =>
				{
					c.size = CogSizes[index];
					c.rotatingSpeed = 120f / CogSizes[index];
					c.cogShadow = shadow.transform;
					c.direction = 1;
					c.isDrivingCog = c.isRotating = c.isConnected = index == 0;
				});
			}

			GameObject altar = Make("Altar");
			altar.transform.position = new Vector3(0, 0.3f, 20);
			Add<AudioSource>(altar, a => a.clip = new AudioClip { name = "AltarRising", length = 8 });
			GameObject cutScene = Make("CutScene");
			cutScene.transform.position = new Vector3(0, 0, 100);
			Add<CutSceneController>(cutScene);
		}
	}
}
