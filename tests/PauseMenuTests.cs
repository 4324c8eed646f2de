/*
 * Drives the in-level pause menu, save and load, and the Gameflow SubGoTo and Return pair through
 * the Player. GL looks up the GLScript on the object named GameLogic afresh on each read, so after
 * a restart or a level change it finds the new script. The checks cover pause state, the blur
 * effect, the profile's LastLevelSaved and the feed file written on quitting.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PauseMenuTests
	{
		const string Altar = "WAAA_Church_open_Altar";

		static bool Shown(string item) { return GameObject.Find(item).GetComponent<GOScript>().visible; }

		/// <summary>
		/// A reference kept from an earlier read compares equal to null once Unity destroys its
		/// object, which the restart step relies on.
		/// </summary>
		static GLScript GL { get { return GameObject.Find("GameLogic").GetComponent<GLScript>(); } }

		[Fact]
		public void PauseMenuPausesSetsOptionsResumesRestartsAndAsksBeforeQuitting()
		{
			using (Run run = new Run(Altar))
			{
				string screen = run.Do("seconds 2", "click 400 250", "key P", "frames 1", "screen");   // the switch opens the door
				Assert.Contains("Resume Level", screen);
				Assert.True(GL.paused && Camera.main.GetComponent<BlurEffect>().enabled);
				run.Do("click 500 455", "click 336 240", "click 280 590");   // Options, music to a quarter, Cancel
				Assert.Equal(0.5f, Settings.GetInstance().MusicVolume);
				run.Do("click 500 455", "click 336 240", "click 745 590");   // again with OK
				// A quarter of the slider is checked as 0.25 within 0.24 to 0.26.
				Assert.InRange(Settings.GetInstance().MusicVolume, 0.24f, 0.26f);
				Assert.DoesNotContain("Resume Level", run.Do("click 500 365", "frames 1", "screen"));
				Assert.False(GL.paused || Camera.main.GetComponent<BlurEffect>().enabled);

				// Kept so the test can show the restart destroyed the old script. Unity's
				// overloaded == makes it equal null afterwards.
				GLScript before = GL;
				Assert.True(Shown("HiddenOpen door01"));
				run.Do("key Escape", "frames 1", "click 500 275", "seconds 5");   // Restart Level
				Assert.True(before == null && GL.initialized);
				// The restart brings the opened door back to hidden.
				Assert.False(Shown("HiddenOpen door01"));

				PlayerProfile profile = Settings.GetInstance().ActivePlayerProfile;
				profile.MagicToken = "T0KEN";
				Settings.GetInstance().SavePlayerProfile(profile);
				screen = run.Do("quit", "frames 1", "screen");   // the window's close button is cancelled
				Assert.False(run.Session.Quit);
				// Yes at 400 420 quits, stores this level as LastLevelSaved and posts to the feed
				// with the token.
				Assert.Contains("] Yes", screen);
				run.Do("click 400 420");
				Assert.True(run.Session.Quit);
				Assert.Equal(Altar, Settings.GetInstance().ActivePlayerProfile.LastLevelSaved);
				Assert.Contains("token=T0KEN path=/me/feed", File.ReadAllText(Path.Combine(run.Prefs, "facebook-feed.txt")));
			}
		}

		[Fact]
		public void MainMenuSavesTheLevelAndPlayGoesOnWhereItWasSaved()
		{
			using (Run run = new Run("A002_MainMenu"))
			{
				Settings.GetInstance().SavePlayerProfile(new PlayerProfile { Name = "Ann", Level = Altar, Difficulty = 2 });
				Settings.GetInstance().SelectedPlayerIndex = 0;
				// Play, load, open the door, P for pause, then 500 185 back to the main menu. That
				// save-and-leave step is what sets LastLevelSaved.
				run.Do("seconds 1", "click 522 695", "seconds 6", "click 400 250", "seconds 1", "key P", "frames 1", "click 500 185", "seconds 6");
				Assert.Equal("A002_MainMenu", Application.loadedLevelName);
				Assert.Equal(Altar, Settings.GetInstance().ActivePlayerProfile.LastLevelSaved);
				run.Do("click 522 695", "seconds 6");
				Assert.Contains("INFO : Level loaded and values assigned", run.Log);
				Assert.True(Shown("HiddenOpen door01") && Shown("downstairs"));
				Assert.False(GL.paused);
				Assert.Contains("SCORE: 500", run.Do("click 494 412", "seconds 1", "screen"));
				Assert.Equal("ZAAA_End", run.Do("seconds 16") + Application.loadedLevelName);   // the Gameflow went on
				GameflowStrings twin = new GameObject("GameLogic").AddComponent<GameflowStrings>();   // a second object of that name
				twin.addVariable("t");
				twin.setValue("t", "saved");
				// Save writes the twin's variable, and Load restores it. So the value set after
				// Save is replaced by saved, even on a second object named GameLogic.
				SerializationScript serializer = GameObject.Find("Serializer").GetComponent<SerializationScript>();
				serializer.Save();
				twin.setValue("t", "changed");
				serializer.Load();
				Assert.Equal("saved", twin.getValue("t"));
			}
		}

		[Fact]
		public void ALevelStartedByNameGoesOnFromTheMainMenusPlay()
		{
			using (Run run = new Run(Altar))
			{
				run.Do("seconds 2", "key P", "frames 1", "click 500 185", "seconds 6", "click 522 695", "seconds 6");
				Assert.Equal(Altar, Application.loadedLevelName);
				Assert.Contains("INFO : Level loaded and values assigned", run.Log);
			}
		}

		/// <summary>
		/// The Altar section gives the tablet and calls ZAAA_End through SubGoTo. ZAAA_End adds a
		/// key, runs one HOG round and Returns got it to the Altar. The Altar's If ReturnValue then
		/// adds a candle, and its loop waits forever.
		/// </summary>
		const string Flow = "LEVELSTART\tWAAA_Church_open_Altar\nAddToInventory\ttablet\nSubGoTo\tZAAA_End\n" +
			"If\tReturnValue\tgot it\nAddToInventory\tcandle\nEndIf\nLabel\tloop\nWait\t100\nJump\tloop\nLEVELEND\n" +
			"LEVELSTART\tZAAA_End\nAddToInventory\tkey\nHOG\t1\nReturn\tgot it\tWAAA_Church_open_Altar\nLEVELEND\nGAMEEND\n";

		[Fact]
		public void SubGoToSavesTheLevelAndReturnResumesItWithInventoryAndReturnValue()
		{
			using (Run run = new Run(Altar, data => File.WriteAllText(Path.Combine(data, "Resources", "Gameflow.txt"), Flow)))
			{
				// Eight seconds take the flow into ZAAA_End. By then the Altar has been saved as
				// LastLevelSaved.
				string screen = run.Do("seconds 8", "screen");
				Assert.Contains("-- screen (ZAAA_End)", screen);
				Assert.Contains("guitexture ib tablet", screen);   // the inventory came along
				Assert.Equal(Altar, Settings.GetInstance().ActivePlayerProfile.LastLevelSaved);
				screen = run.Do("click 400 108", "seconds 12", "screen");   // ends the round: Return
				Assert.Contains("-- screen (WAAA_Church_open_Altar)", screen);
				// returnValue is static on GLScript, so it is read without any instance.
				Assert.Equal("got it", GLScript.returnValue);
				Assert.Contains("guitexture ib key", screen);
				Assert.Contains("guitexture ib candle", screen);   // the flow went on after SubGoTo
			}
		}

		[Fact]
		public void GameLogicSavesTheGameLogicFieldsAndLoadsThemBack()
		{
			using (Run run = new Run("SaveButtons"))
			{
				// Save at 20 10 writes Them_01.avt under temp/saves. Load at 20 36 later resets
				// the score from 1000 to the saved 0.
				run.Do("seconds 2", "click 20 10");   // Save
				Assert.True(File.Exists(Path.Combine(run.Data, "temp", "saves", "Them_01.avt")));
				run.Do("click 400 250", "click 494 412", "frames 2");
				Assert.Equal(1000, GL.score);
				run.Do("click 20 36");   // Load
				Assert.Equal(0, GL.score);
				Assert.Equal("WAAA_Church_open_Altar", GL.levelName);
				new GameObject("GameLogic").AddComponent<GLScript>().enabled = false;   // a second script of that name
				// With a second, disabled GLScript present, the file is deleted and Save is
				// pressed again. The file must be written anew.
				File.Delete(Path.Combine(run.Data, "temp", "saves", "Them_01.avt"));
				run.Do("click 20 10");
				Assert.True(File.Exists(Path.Combine(run.Data, "temp", "saves", "Them_01.avt")));
			}
		}
	}
}
