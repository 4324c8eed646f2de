/*
 * Plays hidden-object levels through the Player with clicks and waits. It checks the screen dump,
 * the GOScript state of scene objects and the player profile. Several tests start in the main menu
 * with a profile saved through Settings and selected as index 0, then press Play at 522 695.
 * Others load a level scene directly. Some tests rewrite a level's static leveldata tables after
 * the menu starts, or write their own Gameflow.txt and config.ini in prepareData, so the level
 * reads the changed data when it loads.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		/// <summary>The main menu with a player made through Settings, as its New Player dialog makes one.</summary>
		static Run MainMenuWithPlayer(string level, int difficulty = 2)
		{
			// The profile is saved and selected before the Run is returned, so the caller's first
			// Play click finds it. Difficulty defaults to 2; the easy-mode test passes 1.
			Run run = new Run("A002_MainMenu");
			Settings.GetInstance().SavePlayerProfile(new PlayerProfile { Name = "Ann", Level = level, Difficulty = difficulty });
			Settings.GetInstance().SelectedPlayerIndex = 0;
			return run;
		}

		/// <summary>
		/// GameObject.Find returns null for a missing or inactive object, so this throws for those
		/// instead of returning false.
		/// </summary>
		static bool Shown(string item) { return GameObject.Find(item).GetComponent<GOScript>().visible; }

		[Fact]
		public void PlayStartsThePlayersLevelWithItsInventoryAndRaisesTheBar()
		{
			using (Run run = MainMenuWithPlayer("QBAA_Church_Cemetry_door"))
			{
				// One second for the menu, Play, then six seconds for the level to load before the
				// screen dump.
				string screen = run.Do("seconds 1", "click 522 695", "seconds 6", "screen");
				Assert.Contains("-- screen (QBAA_Church_Cemetry_door)", screen);
				Assert.Contains("[481,708 120x20] Into the church", screen);   // the list, on the bar in its up position
				Assert.Contains("SCORE: 0", screen);
				Assert.Contains("guitexture ib tablet", screen);
				Assert.Equal(1f, Camera.main.GetComponent<Light>().intensity);   // brightness 0.5
			}
		}

		[Fact]
		public void OnEasyThePlainItemsComeIntoTheListBeforeTheHiddenOnes()
		{
			// The leveldata edits below run after the menu scene has started but before Play loads
			// the level, so the level sees them.
			using (Run run = MainMenuWithPlayer("ZAAA_End", 1))
			{
				ZAAA_Enddefs.leveldata.notinlist[6] = 0;   // Layer2, a plain item, joins the list
				ZAAA_Enddefs.leveldata.itemhiddenitem[7] = 0;   // dummyitem is hidden behind door 0
				Assert.Contains("] Layer2", run.Do("seconds 1", "click 522 695", "seconds 6", "screen"));
			}
		}

		[Fact]
		public void QuickMissesBlockTheMouseTheHintPointsAtTheItemAndFindingItEndsTheRound()
		{
			using (Run run = new Run("ZAAA_End"))
			{
				// Four quick misses at 700 300, then a click on the item at 400 108. The score
				// stays 0 and the item is found only by the later click, so the item click made
				// while the mouse is blocked does not count.
				string screen = run.Do("seconds 2", "click 700 300", "click 700 300", "click 700 300", "click 700 300", "click 400 108", "screen");
				Assert.Contains("] dummyitem", screen);
				Assert.Contains("Clicking too fast will deactivate mouse", screen);
				Assert.Contains("SCORE: 0", screen);
				// Two seconds later the hint button at 50 708 is pressed. The crosshairs texture
				// and a Click here label must then be drawn.
				screen = run.Do("seconds 2", "click 50 708", "seconds 2", "screen");
				Assert.Contains("guitexture crosshairs ", screen);
				Assert.Contains("Click here", screen);
				run.Do("click 400 108");
				Assert.Equal(defs.NoFading, GameObject.Find("crosshairs shine").GetComponent<GOScript>().getFade());   // the crosshairs fade out: their shine's own fade stops
				// Two frames after the item click, the score has left 0 and the found effect is on
				// screen.
				screen = run.Do("frames 2", "screen");
				Assert.DoesNotContain("SCORE: 0", screen);
				Assert.Contains("guitexture foundeffect", screen);
				Assert.True(GameObject.Find("dummyitem").GetComponent<GOScript>().found);
				Assert.Contains("-- screen (A002_MainMenu)", run.Do("seconds 8", "screen"));   // the Gameflow went on: Exit
			}
		}

		[Fact]
		public void TheTabletOpensTheDoorIsUsedUpAndAFoundInventoryItemJumpsIntoTheBar()
		{
			using (Run run = MainMenuWithPlayer("QBAA_Church_Cemetry_door"))
			{
				// No shipped level holds an inventory item: the hidden item becomes one, with its icon as a new row.
				QBAA_Church_Cemetry_doordataclass d = QBAA_Church_Cemetry_doordefs.leveldata;
				// Each UnityScript array field except itemstosearchperround grows by one entry, a
				// copy of its entry 0. The lines below then rewrite index 3 as an inventory item.
				foreach (var f in d.GetType().GetFields())
					if (f.FieldType == typeof(UnityScript.Lang.Array) && f.Name != "itemstosearchperround") ((UnityScript.Lang.Array)f.GetValue(d)).Add(((UnityScript.Lang.Array)f.GetValue(d))[0]);
				d.itemnames[3] = "Into the churchicon";
				d.inventoryicon[3] = 1;
				d.itemhiddenitem[3] = -1;
				d.inventory[0] = 1;
				// Play, six seconds of loading, a click on the bar at 140 708, then one second to
				// settle. At that point neither the open door nor the church entry is shown yet.
				run.Do("seconds 1", "click 522 695", "seconds 6", "click 140 708", "seconds 1");
				Assert.False(Shown("HiddenOpen door") || Shown("Into the church"));
				// The tablet is dragged from 140 318 to 450 346, passing 300 330 on the way. On
				// release the open door and the church entry appear and the tablet icon leaves the
				// bar.
				string screen = run.Do("down 140 318", "drag 300 330", "drag 450 346", "up 450 346", "screen");
				Assert.True(Shown("HiddenOpen door") && Shown("Into the church"));
				Assert.DoesNotContain("guitexture ib tablet", screen);
				// Clicking the now-visible church entry finds it, so its icon joins the bar and
				// the score rises to 1000.
				screen = run.Do("click 540 200", "seconds 3", "screen");
				Assert.Contains("guitexture ib Into the church", screen);
				Assert.Contains("SCORE: 1000", screen);
			}
		}

		[Fact]
		public void GotoStoresTheGameOnTheProfileAndExitReturnsToTheMainMenu()
		{
			using (Run run = new Run("WAAA_Church_open_Altar"))
			{
				// The clicks at 400 250 and 494 412 come within two seconds of the start. Sixteen
				// more seconds let the Gameflow move on to ZAAA_End.
				string screen = run.Do("seconds 2", "click 400 250", "click 494 412", "seconds 1", "screen");
				Assert.Contains("SCORE: 1000", screen);   // a hidden item, found quickly: twice 500
				Assert.Contains("guitext Points(Clone) ", screen);
				screen = run.Do("seconds 16", "screen");
				Assert.Contains("-- screen (ZAAA_End)", screen);
				PlayerProfile profile = Settings.GetInstance().ActivePlayerProfile;
				Assert.Equal("ZAAA_End", profile.Level);
				Assert.Equal(1000, profile.Score);
				Assert.True(profile.Time > 2000);
				// VisitedLevels begins with an empty entry, followed by the levels the flow passed
				// through, in order.
				Assert.Equal(new[] { "", "WAAA_Church_open_Altar", "XAAA_Church_Library", "YAAA_Church_Lab" }, profile.VisitedLevels);
				// The item click at 400 108 ends ZAAA_End's round. The flow then goes back to the
				// main menu and sets the profile's level to ZAAA_Game_Done.
				screen = run.Do("click 400 108", "seconds 8", "screen");
				Assert.Contains("-- screen (A002_MainMenu)", screen);
				Assert.Equal("ZAAA_Game_Done", Settings.GetInstance().ActivePlayerProfile.Level);
			}
		}

		const string Flow = "LEVELSTART\tQBAA_Church_Cemetry_door\nAddToInventory\ttablet\n" +
			"Move\tX\tInto the church\t1\t\tOneShot\t200\nPlaySound\tInto the church\tcustom1\nSoundFade\tOut\tInto the church\t200\tAsync\n" +
			"CreateString\ts\nCreateString\tch\nCreateString\tlog\nSetString\ts\tab\nConcatString\t>s\tx\ts\nGetChar\ts\t2\tch\n" +
			"Jump\ton\nSetString\ts\tskipped\nLabel\ton\n" +
			"If\tVisible\tHiddenSwitch door\nConcatString\t>log\tV\tlog\nEndIf\n" +
			"If\tInventory\ttablet\nConcatString\t>log\tI\tlog\nEndIf\n" +
			"If\tTimer\t200\nConcatString\t>log\tT\tlog\nSepiaTone\tOn\nTwirl\tCycle\t1000\tAsync\nMusic\tTheme\nEndIf\n" +
			"If\tButtonPressed\t400\t300\t200\t50\tTalk\nShowDialog\tA\t>s\nShowDialog\tB\tSecond line\nShowDialog\tA\tThird line\n" +
			"SetString\tch\ttalked\nMusicFade\tOut\t200\nEndIf\n" +
			"Label\tloop\nWait\t100\nJump\tloop\nLEVELEND\nGAMEEND\n";

		[Fact]
		public void GameflowRulesRunConditionsJumpsStringsDialogsEffectsAndMusic()
		{
			// services is assigned inside the prepareData callback, which the Run constructor
			// calls before starting the Player. So it is already set when the second using takes
			// it, and the host is disposed with the run.
			ServicesHost services = null;
			using (Run run = new Run("QBAA_Church_Cemetry_door", data =>
			{
				services = ServicesHost.Start(0, Path.Combine(data, "services"));
				File.WriteAllText(Path.Combine(data, "Resources", "Gameflow.txt"), Flow);
				// Points the copied config.ini at this host's port in place of 8765.
				File.WriteAllText(Path.Combine(data, "config.ini"), File.ReadAllText(Path.Combine(data, "config.ini")).Replace(":8765", ":" + services.Port));
			}))
			using (services)
			{
				GOScript church = GameObject.Find("Into the church").GetComponent<GOScript>();
				church.clip_custom1 = new AudioClip { name = "bell", length = 0.1f };   // it ends before its fade-out
				run.Do("seconds 1");
				Assert.InRange(church.position.x, 543f, 741f);   // the one-shot move is still on its way to 200 to the right
				church.playsound("custom1");
				run.Do("frames 2");
				Assert.True(church.soundplaying());   // the ended fade-out does not stop the next sound
				GameflowStrings strings = GameObject.Find("GameLogic").GetComponent<GameflowStrings>();
				// s starts as ab and gets x appended, giving abx. GetChar index 2 of abx gives x.
				// The SetString to skipped was jumped over.
				Assert.Equal("abx", strings.getValue("s"));
				Assert.Equal("x", strings.getValue("ch"));
				// VIT means all three If blocks ran, in the order Visible, Inventory, Timer.
				Assert.Equal("VIT", strings.getValue("log"));
				Assert.True(Camera.main.GetComponent<SepiaToneEffect>().enabled);
				Assert.True(Camera.main.GetComponent<TwirlEffect>().enabled && Camera.main.GetComponent<TwirlEffect>().angle > 0);
				Assert.True(Camera.main.audio.isPlaying && Camera.main.audio.clip.name == "musicTheme");
				// The click falls inside the Talk button. The first dialog line shows the value of
				// s.
				run.Do("click 500 325");
				string screen = run.Do("frames 3", "screen");
				Assert.Contains("] abx", screen);
				Assert.Contains("Skip Dialog", screen);
				// Skip Dialog at 915 718 drops the third line but still runs the rest of the If
				// block: ch becomes talked and the music fades out.
				screen = run.Do("click 915 718", "seconds 3", "screen");
				Assert.DoesNotContain("Third line", screen);
				Assert.Equal("talked", strings.getValue("ch"));
				Assert.False(Camera.main.audio.isPlaying);
			}
		}
	}
}
