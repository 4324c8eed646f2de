/*
 * Plays the bat minigame through a Run's text commands. The test advances game time, clicks bats
 * at their screen positions and reads the screen text and object list. It ends by checking the
 * camera once the church scene has loaded.
 */
using System.Globalization;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BatTests
	{
		/// <summary>Game time runs until the text shows.</summary>
		static string WaitFor(Run run, string text)
		{
			string screen = "";
			// Gives up after 600 steps of 0.1 seconds, or 60 seconds of game time; the Assert
			// below then fails.
			for (int i = 0; i < 600 && !screen.Contains(text); i++)
			{
				screen = run.Do("seconds 0.1", "screen");
			}
			Assert.Contains(text, screen);
			return screen;
		}

		static string Click(Vector2 bat)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(bat.x, bat.y, 0));
			// Screen points count y up from the bottom, so the click takes Screen.height minus it:
			// y 100 on a 768-high screen clicks at 668.
			return string.Format(CultureInfo.InvariantCulture, "click {0:F0} {1:F0}", p.x, Screen.height - p.y);
		}

		[Fact]
		public void TenClickedBatsShowTheLastDialogAndLoadTheChurch()
		{
			using (Run run = new Run("OAAA_Bat_Minigame"))
			{
				Assert.DoesNotContain("Wait!", WaitFor(run, "Now what?"));
				Camera camera = Camera.main;
				// The place at index ClickableBats is past the clickable bats, so the counter must
				// stay at 0.
				Assert.Contains("BatCounter_0", run.Do(Click(Scenes.BatPlaces[Scenes.ClickableBats]), "screen"));
				string found = run.Do(Click(Scenes.BatPlaces[0]), "screen");
				Assert.Contains("guitexture FoundEffect", found);
				Assert.Contains("BatCounter_1", found);
				// A second click on the same bat leaves the count at 1, and one second later Bat_0
				// is gone from the object list.
				Assert.Contains("BatCounter_1", run.Do(Click(Scenes.BatPlaces[0]), "seconds 1", "screen"));
				Assert.DoesNotContain("Bat_0:", run.Do("objects"));
				WaitFor(run, "Wait! There's something");
				for (int i = 1; i < Scenes.ClickableBats; i++) run.Do(Click(Scenes.BatPlaces[i]));
				Assert.Contains("BatCounter_10", WaitFor(run, "That church!"));
				WaitFor(run, "screen (PAAA_Church_Outside)");
				Assert.Equal(-1, camera.cullingMask);
				Assert.Equal(384f, camera.orthographicSize);
			}
		}
	}
}
