/*
 * Drives the main menu scene with clicks, typed text and key chords. It checks the Settings
 * singleton, the screen dump and the log. AddAnna adds a profile through the Profiles dialog and
 * leaves it active, which later steps rely on. Facebook posts are read back from a feed file in
 * the run's prefs folder. One test stops its session and starts a second one on the same folders,
 * to see what persisted.
 */
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MainMenuTests
	{
		const string Menu = "A002_MainMenu";

		// Profiles, Add, the name field, OK.
		static readonly string[] AddAnna = { "click 390 495", "click 600 590", "click 500 300", "type Anna", "click 660 530" };

		/// <summary>
		/// File.ReadAllText throws if nothing was ever posted, because then the feed file does not
		/// exist.
		/// </summary>
		static string Feed(Run run) { return File.ReadAllText(Path.Combine(run.Prefs, "facebook-feed.txt")); }

		[Fact]
		public void ProfilesAreAddedListedInTheNextRunSelectedAndRemoved()
		{
			using (Run run = new Run(Menu))
			{
				run.Do(AddAnna);
				// The second profile takes an extra click at 560 370 before OK.
				run.Do("click 390 495", "click 600 590", "click 500 300", "type Bob", "click 560 370", "click 660 530");
				// The first session is stopped and a new one started on the same data and prefs
				// folders, so the profiles must already be on disk.
				run.Session.Stop();
				Session next = Session.Start(run.Data, run.Prefs, 1, Menu);
				// Profiles, then the row at 300 294, then 800 590 makes that row's profile the
				// active one.
				foreach (string c in new[] { "click 390 495", "click 300 294", "click 800 590" }) next.Run(c);
				Assert.Equal("Bob", Settings.GetInstance().ActivePlayerProfile.Name);
				next.Run("click 390 495");
				string list = Session.ScreenText();
				// The list must show both names and the selected row's level, difficulty, mode and
				// zero play time, drawn with the selected-row style.
				foreach (string cell in new[] { "Anna", "Bob", "AAAA_Player_Home", "Easy", "Standard Game", "00:00:00", "customTableRowSelected" }) Assert.Contains(cell, list);
				// Removing the selected profile at 400 590 leaves the other one as the active
				// profile.
				next.Run("click 400 590");
				next.Run("frames 1");
				Assert.DoesNotContain("Bob", Session.ScreenText());
				Assert.Equal("Anna", Settings.GetInstance().ActivePlayerProfile.Name);
				// A profile whose Id is the next free slot takes that slot and is listed
				Settings.GetInstance().SavePlayerProfile(new PlayerProfile { Id = Settings.GetInstance().TotalPlayers, Name = "Cid" });
				Assert.Contains(Settings.GetInstance().LoadPlayerProfiles(), p => p.Name == "Cid");
			}
		}

		[Fact]
		public void OptionsCancelRestoresAndOkKeepsAndReloadsTheDictionary()
		{
			using (Run run = new Run(Menu))
			{
				Settings settings = Settings.GetInstance();
				// Opens Options and clicks three controls without confirming. Afterwards the
				// toggle at 152,384 shows unchecked and the German flag is the active one.
				string options = run.Do("click 650 495", "click 162 170", "click 172 409", "click 360 500", "frames 1", "screen");
				Assert.Contains("toggle [152,384 40x50] [ ]", options);
				Assert.Contains("Flag_DE\n", options);
				Assert.Contains("Flag_EN_Inactive", options);
				// Cancel at 280 650 brings back music 0.5, fullscreen on and language index 0.
				run.Do("click 280 650");
				Assert.Equal(0.5f, settings.MusicVolume);
				Assert.True(settings.IsFullScreen);
				Assert.Equal(0, settings.LanguageIndex);
				// The same dialog with a click at 685.5 255, then OK at 740 650. The music volume
				// drops to 0.01, and the camera's audio source takes it at once.
				run.Do("click 650 495", "click 162 170", "click 685.5 255", "click 172 409", "click 740 650", "frames 2");
				Assert.Equal(0.01f, settings.MusicVolume);
				Assert.Equal(0.75f, settings.SoundVolume, 3);
				Assert.False(settings.IsFullScreen);
				Assert.Equal(0.01f, Camera.main.audio.volume);
				// Splitting on the phrase and subtracting one counts its occurrences, so the
				// dictionary has been loaded twice.
				Assert.Equal(2, run.Log.Split("Loading dictionary").Length - 1);
				run.Do("click 650 495", "click 360 500", "click 740 650", "frames 2");   // German before any player exists
				Assert.Equal("DE", settings.LanguageCode);
				Assert.Equal(-1, settings.ActivePlayerId);
			}
		}

		[Fact]
		public void PlayWithoutAProfileCreatesOneAndStartsItsLevel()
		{
			using (Run run = new Run(Menu))
			{
				// With no profile, Play opens the Create Player dialog instead of loading a level.
				Assert.Contains("Create Player", run.Do("click 520 695", "frames 1", "screen"));
				// Name field, typed name, OK, then two seconds for AAAA_Player_Home to load.
				run.Do("click 500 300", "type Anna", "click 660 530", "seconds 2");
				Assert.Equal("AAAA_Player_Home", Application.loadedLevelName);
				Assert.Equal("Anna", Settings.GetInstance().ActivePlayerProfile.Name);
			}
		}

		[Fact]
		public void ExtrasShowThumbnailsAndLoadAnUnlockedLevelInExtraMode()
		{
			using (Run run = new Run(Menu))
			{
				run.Do(AddAnna);
				PlayerProfile profile = Settings.GetInstance().ActivePlayerProfile;
				// The unlock is saved on the profile before Extras is opened, so the thumbnails
				// read it.
				profile.AddUnlockedLevel("RAAA_Church_Entrance_Hall");
				Settings.GetInstance().SavePlayerProfile(profile);
				// In the thumbnail row the first slot stays Locked. The second shows the unlocked
				// level with an outline.
				string extras = run.Do("click 390 495", "click 800 590", "click 390 585", "click 480 250", "frames 1", "screen");
				Assert.Contains("texture [217,174 182x140] Locked", extras);
				Assert.Contains("texture [399,174 182x140] RAAA_Church_Entrance_Hall", extras);
				Assert.Contains("texture [399,174 182x140] Outline", extras);
				// 740 590 loads the chosen level, and IsExtra marks it as played from Extras.
				run.Do("click 740 590", "seconds 2");
				Assert.Equal("RAAA_Church_Entrance_Hall", Application.loadedLevelName);
				Assert.True(Settings.GetInstance().IsExtra);
			}
		}

		[Fact]
		public void AboutShowsCreditsAndQuitPostsProgressThenQuits()
		{
			using (Run run = new Run(Menu))
			{
				Assert.Contains("Credits Text", run.Do("click 650 585", "frames 1", "screen"));
				run.Do("click 740 590");
				run.Do(AddAnna);
				PlayerProfile profile = Settings.GetInstance().ActivePlayerProfile;
				// The token is stored through the ActivePlayerProfile setter, so the post made on
				// quitting carries it.
				profile.MagicToken = "T0KEN";
				Settings.GetInstance().ActivePlayerProfile = profile;
				// Ctrl+Q opens the quit dialog, and 620 420 closes it without quitting. After the
				// click at 997 26, the one at 410 420 quits the session.
				Assert.Contains("Quit Game", run.Do("key LeftControl+Q", "frames 1", "screen"));
				Assert.DoesNotContain("Quit Game", run.Do("click 620 420", "frames 1", "screen"));
				run.Do("click 997 26", "click 410 420");
				Assert.True(run.Session.Quit);
				Assert.Contains("token=T0KEN path=/me/feed message=", Feed(run));
			}
		}

		[Fact]
		public void DeveloperMenuOpensItsWindowsClearsPrefsAndPlaysAChosenLevel()
		{
			using (Run run = new Run(Menu))
			{
				// Typing ghoul and then pressing Ctrl+G brings up the developer menu.
				string dev = run.Do("type ghoul", "key LeftControl+G", "frames 1", "screen");
				foreach (string button in new[] { "Translate", "Play For Dev", "Facebook Details", "Clear PlayerPrefs" }) Assert.Contains(button, dev);
				Assert.Contains("Translation Settings", run.Do("click 120 145", "frames 1", "screen"));
				Assert.Contains("Connect to Facebook?", run.Do("click 350 590", "click 120 235", "frames 1", "screen"));
				run.Do("click 660 470");
				run.Do(AddAnna);
				// Clear PlayerPrefs at 120 325 removes the profile just added.
				run.Do("click 120 325");
				Assert.Empty(Settings.GetInstance().LoadPlayerProfiles());
				// The level list at 120 55 is scrolled and a row is picked. That row must show the
				// selected style with RAAA_Church_Entrance_Hall.
				string levels = run.Do("click 120 55", "click 714 447", "click 400 200", "frames 1", "screen");
				Assert.Contains("box [302,178 404x50] customTableRowSelected\nlabel [301,178 404x50] RAAA_Church_Entrance_Hall", levels);
				run.Do("click 600 590", "seconds 2");
				Assert.Equal("RAAA_Church_Entrance_Hall", Application.loadedLevelName);
			}
		}

		[Fact]
		public void FacebookConnectionStoresTheTokenPostsAndStarts()
		{
			// prepareData switches facebookEnabled to TRUE in config.ini before the Player reads
			// it.
			using (Run run = new Run(Menu, data => File.WriteAllText(Path.Combine(data, "config.ini"), File.ReadAllText(Path.Combine(data, "config.ini")).Replace("facebookEnabled=FALSE", "facebookEnabled=TRUE"))))
			{
				run.Do("click 520 695", "click 500 300", "type Anna", "click 660 530");
				Assert.Contains("Facebook Token", run.Do("click 360 470", "frames 1", "screen"));
				// Opening the authorize page is recorded in the log as an OpenURL line.
				Assert.Contains("OpenURL: https://graph.facebook.com/oauth/authorize", run.Log);
				// The token is typed into the field at 500 360 and confirmed. It is stored on the
				// profile, a Started playing post goes to the feed, and the first level loads.
				run.Do("click 500 360", "type T0KEN", "click 360 470", "seconds 2");
				Assert.Equal("T0KEN", Settings.GetInstance().ActivePlayerProfile.MagicToken);
				Assert.Contains("token=T0KEN path=/me/feed message=Started playing", Feed(run));
				Assert.Equal("AAAA_Player_Home", Application.loadedLevelName);
			}
		}
	}
}
