using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CogTests
	{
		// Screen points of the Player's cog scene: axel i at (224 + 64i, 336 or 192); the loose cogs in two rows below.
		static string Axel(int i) { return (224 + 64 * i) + " " + (i % 2 == 0 ? 336 : 192); }
		static readonly string[] Cog = { "224 336", "224 528", "368 528", "512 528", "656 528", "800 528", "224 672", "368 672", "512 672", "656 672" };
		static bool Turns(int i) { return GameObject.Find("Cog_" + i).GetComponent<CogController>().isRotating; }
		static void Move(Run run, string from, string to) { run.Do("down " + from, "drag " + to, "up " + to); }

		[Fact]
		public void CogsPlacedBySizeTurnInOrderThenTheAltarOpensOnce()
		{
			using (Run run = new Run("VAAA_Church_Belfry"))
			{
				string screen = run.Do("seconds 4", "screen");
				Assert.Contains("Place each cogwheel", screen);

				Move(run, Cog[0], "600 600");
				Assert.Equal(new Vector3(-1.5f, 0.25f, 10), GameObject.Find("Cog_0").transform.position);
				Move(run, Cog[1], Axel(1));                 // size 3 on an axel of size 1: placed, still
				Assert.Equal(GameObject.Find("Axel_1").transform.position, GameObject.Find("Cog_1").transform.position);
				Assert.False(Turns(1));
				Move(run, Axel(1), "950 100");              // outside both boards: back to the centre
				Assert.Equal(new Vector3(0, 0, 9), GameObject.Find("Cog_1").transform.position);
				Move(run, Cog[2], Axel(1));
				// Cog 2 (speed 120) is turned to mesh with the driving cog (speed 60): z2 = (z0 - axel angle in degrees) * -2
				float z0 = GameObject.Find("Cog_0").transform.eulerAngles.z, z2 = GameObject.Find("Cog_2").transform.eulerAngles.z;
				double expected = (z0 - System.Math.Atan(0.75 / (1 / 3.0)) * 180 / System.Math.PI) * -2;
				Assert.InRange(((z2 - expected) % 360 + 360.5) % 360, 0, 1);
				Move(run, "512 384", Axel(2));
				Move(run, Cog[3], Axel(3));
				Assert.True(Turns(1) && Turns(2) && Turns(3));
				Move(run, Axel(1), "512 77");              // taking cog 2 away stops the cogs after it
				Assert.False(Turns(2) || Turns(1) || Turns(3));
				Move(run, "512 77", Axel(1));
				int[] rest = { 4, 6, 5, 7, 8, 9 };
				for (int i = 0; i < rest.Length; i++) Move(run, Cog[rest[i]], Axel(4 + i));
				Assert.True(Enumerable.Range(0, 10).All(Turns));

				run.Do("frames 1");
				Assert.True(GameObject.Find("Altar").audio.isPlaying);
				bool faded = false;
				for (int s = 0; s < 30; s++) faded |= run.Do("seconds 1", "screen").Contains("texture [0,0 1024x768] Black");
				Assert.True(faded);
				Assert.Equal("WAAA_Church_open_Altar", Application.loadedLevelName);
				Assert.Single(run.Log.Split('\n'), l => l.StartsWith("INFO : Loading scene"));
			}
		}

		[Fact]
		public void AFadeTakesOneOverFadeSpeedSecondsWhateverTheInput()
		{
			using (Run run = new Run("VAAA_Church_Belfry"))
			{
				FadeEffect fade = Camera.main.GetComponent<FadeEffect>();
				fade.FadeOut();   // fadeSpeed 0.3: 3.3 s
				for (int i = 0; i < 20; i++) run.Do("click 950 100", "frames 4");   // about 2 s
				Assert.False(fade.isDone);
				run.Do("seconds 1.5");
				Assert.True(fade.isDone);
			}
		}
	}
}
