// Issue 3: translator login, dictionaries and translation mode in dialogs and the level walk, against the web services stand-in.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test gets its own temporary folder and services host, because xUnit builds a new
	/// instance of this class for every test and calls Dispose after it. The folder holds the
	/// users.txt and dictionary-XX.txt files that the host reads and that saves write back into.
	/// </summary>
	public class TranslationTests : IDisposable
	{
		/// <summary>
		/// The GUID in "N" format (32 hex digits, no hyphens) keeps repeated or parallel runs from
		/// sharing a folder.
		/// </summary>
		readonly string _folder = Path.Combine(Path.GetTempPath(), "services-test-" + Guid.NewGuid().ToString("N"));
		readonly ServicesHost _services;

		public TranslationTests()
		{
			// Port 0 is passed instead of a fixed port, so the tests never hard-code it and read
			// the port in use back from _services.Port when config.ini is rewritten.
			_services = ServicesHost.Start(0, _folder);
			// One account, name translator with password secret, allowed DE and IT, which the
			// language list later shows as "] DE" and "] IT".
			File.WriteAllText(Path.Combine(_folder, "users.txt"), "translator|secret|DE,IT\n");
		}

		public void Dispose()
		{
			_services.Stop();
			// The recursive delete also removes dictionary files that the tests' saves wrote into
			// the folder.
			Directory.Delete(_folder, true);
		}

		/// <summary>A Player session whose config.ini points the service URLs at the stand-in.</summary>
		Run Game(string scene = null, Action<string> prepareData = null)
		{
			return new Run(scene, data =>
			{
				string config = Path.Combine(data, "config.ini");
				// The port is swapped first and the test's own preparation runs after it, so a
				// callback that writes a whole new config.ini, as the fallback test does, drops
				// this rewrite.
				File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:8765", "127.0.0.1:" + _services.Port));
				if (prepareData != null) prepareData(data);
			});
		}

		[Fact]
		public void TranslatorLoginFailsWithAWrongPasswordThenListsLanguagesAndLoadsTheChosenOne()
		{
			// One entry per line: key=English|translated text|modified time|last field, the same
			// layout the resource files below use.
			File.WriteAllText(Path.Combine(_folder, "dictionary-IT.txt"), "k1=Hi|Ciao|Mon 05 Jan 3:04 PM 2015|X\n");
			using (Run run = Game("A002_MainMenu"))
			{
				// Typing the word, pressing Ctrl+G and clicking (100,150) brings up the
				// Translation Settings login that the next steps fill in.
				run.Do("frames 2", "type ghoul", "key LeftControl+G", "click 100 150", "frames 2");
				string failed = run.Do("click 400 240", "type translator", "click 400 330", "type wrong", "click 660 590", "frames 2", "screen");
				Assert.Contains("Incorrect username or password", failed);
				Assert.Contains("Translation Settings", failed);
				// Five backspaces erase "wrong", which is five characters, before the right
				// password is typed.
				run.Do("click 400 330", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "type secret");
				string languages = run.Do("click 660 590", "frames 2", "screen");
				Assert.Contains("Select Language", languages);
				Assert.Contains("] DE", languages);
				Assert.Contains("] IT", languages);
				// The click at (450,280) picks IT and (520,590) confirms, which starts loading
				// dictionary-IT.txt from the folder.
				run.Do("click 450 280", "click 520 590", "frames 2");
				TranslationController t = TranslationController.GetInstance();
				Assert.True(t.inTranslation);
				Assert.Equal("IT", t.targetLanguage);
				Assert.Equal("translator", t.translator);
				Assert.Equal("Ciao", t.GetTranslationEntry("k1").translatedText);

				AuthenticationController a = AuthenticationController.GetInstance();   // an answer that is not XML is a refusal
				a.authenticationUrl = "file://" + run.Data;
				File.WriteAllText(Path.Combine(run.Data, "Authenticate"), "Service Unavailable");
				a.StartCoroutine(a.Authenticate("translator", "secret"));
				run.Do("frames 2");
				Assert.True(a.isDone);
				Assert.False(a.isAuthenticated);
			}
		}

		[Fact]
		public void DictionaryComesFromResourcesOrTheServiceFallsBackToEnglishAndIsSavedBack()
		{
			using (Run run = Game("A002_MainMenu", data =>
			{
				File.WriteAllText(Path.Combine(data, "Resources", "EN.txt"), "k1=Hi|Hi|Mon 05 Jan 3:04 PM 2015|X\nk2=Bye|Bye|Mon 05 Jan 3:04 PM 2015|X\n");
				File.WriteAllText(Path.Combine(data, "Resources", "DE.txt"), "k1=Hi|Hallo|Mon 05 Jan 3:04 PM 2015|X\nbroken\nk2=Bye|Tschuess|Mon 05 Jan 3:04 PM 2015|X\n");
			}))
			{
				TranslationController t = TranslationController.GetInstance();
				t.targetLanguage = "DE";
				// No frames run before the asserts, so the resource dictionary is already in place
				// by the first yield of LoadDictionary.
				t.StartCoroutine(t.LoadDictionary());
				Assert.Equal("Hallo", t.GetTranslationEntry("k1").translatedText);
				Assert.Equal("Bye", t.GetTranslationEntry("k2").translatedText); // parsing stopped at the broken line
				Assert.Contains("Invalid stream", run.Log);

				t.targetLanguage = "IT"; // no resource: asked from the service
				t.StartCoroutine(t.LoadDictionary());
				run.Do("frames 2");
				// The folder has no dictionary-IT.txt in this test, so nothing is loaded and the
				// count is zero.
				Assert.Equal(0, t.GetCount());
				t.StartCoroutine(t.AddTranslation("k3", "Good night"));
				// This text holds '=' and '|', the characters the line format splits on, and must
				// come back unchanged after saving and reloading.
				t.StartCoroutine(t.AddTranslation("k4", "1+1=2|3"));
				t.StartCoroutine(t.AddTranslation("k5", "Later"));
				run.Do("frames 2");
				Assert.Equal("Google Translation API", t.GetTranslationEntry("k3").source);
				// Save and load start in the same frame; the reloaded values and the "/Save"
				// request in the log show the load read back what the save sent.
				t.StartCoroutine(t.SaveDictionary());
				t.StartCoroutine(t.LoadDictionary());
				run.Do("frames 2");
				Assert.Equal("Good night", t.GetTranslationEntry("k3").translatedText);
				Assert.Equal("1+1=2|3", t.GetTranslationEntry("k4").translatedText);
				Assert.Equal("Later", t.GetTranslationEntry("k5").translatedText);
				Assert.Contains("/Save", run.Log);
			}
		}

		[Fact]
		public void ADictionaryTheServiceCannotGiveLeavesTheEnglishFallback()
		{
			// config.ini is replaced whole, so fileTransferUrl points at a missing file under the
			// data folder.
			using (Run run = Game(null, data => File.WriteAllText(Path.Combine(data, "config.ini"), "languageCode=IT\nfileTransferUrl=file://" + data + "/none\n")))
			{
				TranslationController t = TranslationController.GetInstance();
				run.Do("frames 3");   // the pre-loader asks for IT: no such file
				// While the fallback is still loading, an unknown key gives null rather than an
				// entry.
				Assert.Null(t.GetTranslationEntry("nothing"));
				run.Do("frames 2");
				Assert.True(t.isLoaded);
				Assert.StartsWith("That church!", t.GetTranslationEntry("e764b7fff785c56443fdb2bd6a4bf66d").translatedText);
			}
		}

		[Fact]
		public void TranslationModeEditsOneDialogBoxAtATimeAndSavesTheEdit()
		{
			// Entries are keyed by the hash of the English text, so this id finds the entry the
			// edit changes.
			string id = Utils.Hash("Where am I?");
			using (Run run = Game("A002_MainMenu"))
			{
				TranslationController t = TranslationController.GetInstance();
				t.inTranslation = true;
				t.translator = "ann";
				t.targetLanguage = "DE";
				t.StartCoroutine(t.LoadDictionary());
				DialogController dialogs = new GameObject("Dialogs").AddComponent<DialogController>();
				dialogs.bounds = new Rect(10, 400, 1004, 360);
				dialogs.timeFactor = 0.1f;
				dialogs.guiSkin = (GUISkin)ScriptableObject.CreateInstance("GUISkin");
				run.Do("frames 2");
				dialogs.StartCoroutine(dialogs.AddDialogBox("A", "Where am I?"));
				dialogs.StartCoroutine(dialogs.AddDialogBox("A", "Hello there"));
				string first = run.Do("frames 5", "screen");
				// Only the first box is drawn; the second waits until Confirm is clicked.
				Assert.Contains("textarea [10,680 88x80] Where am I?", first);
				Assert.Contains("[Last modified by Google Translation API", first);
				Assert.DoesNotContain("Hello there", first);

				run.Do("click 50 720");
				// Eleven backspaces clear "Where am I?", which is eleven characters long.
				for (int i = 0; i < 11; i++) run.Do("key Backspace");
				run.Do("type Wo bin ich?");
				Assert.Equal("Wo bin ich?", t.GetTranslationEntry(id).translatedText);
				// Typing into the box both changes the translation and sets its source to the
				// current translator.
				Assert.Equal("ann", t.GetTranslationEntry(id).source);
				Assert.Contains("] Hello there", run.Do("click 40 100", "frames 5", "screen")); // Confirm
				run.Do("click 210 100", "frames 2"); // Save
			}
			// A fresh session reads the dictionary from the service again, so finding the edit
			// here proves the Save click stored it.
			using (Run run = Game("A002_MainMenu"))
			{
				TranslationController t = TranslationController.GetInstance();
				t.targetLanguage = "DE";
				t.StartCoroutine(t.LoadDictionary());
				run.Do("frames 2");
				Assert.Equal("Wo bin ich?", t.GetTranslationEntry(id).translatedText);
			}
		}

		[Fact]
		public void ALevelWalksItsItemsDialogsButtonsAndTooltipsThenLoadsTheNextScene()
		{
			// Two levels followed by GAMEEND; the first one holds a dialog, a button, a tooltip
			// and an item, one for each skip stage the walk goes through.
			using (Run run = Game("A002_MainMenu", data => File.WriteAllText(Path.Combine(data, "Resources", "Gameflow.txt"),
				"LEVELSTART\tZAAA_End\nShowDialog\tA\tWho is there?\nIf\tButtonPressed\t400\t300\t200\t50\tTalk\nEndIf\n" +
				"ShowTooltip\t_\tA cold wind\nHOG\t1\nExit\nLEVELEND\nLEVELSTART\tWAAA_Church_open_Altar\nHOG\t1\nLEVELEND\nGAMEEND\n")))
			{
				// The saved profile is at level ZAAA_End, so Play starts the game in that scene.
				Settings.GetInstance().SavePlayerProfile(new PlayerProfile { Name = "Ann", Level = "ZAAA_End", Difficulty = 2 });
				Settings.GetInstance().SelectedPlayerIndex = 0;
				run.Do("frames 2", "type ghoul", "key LeftControl+G", "click 100 150", "frames 2");
				run.Do("click 400 240", "type translator", "click 400 330", "type secret", "click 660 590");
				run.Do("frames 2");
				run.Do("click 450 280", "click 520 590", "seconds 1", "click 522 695");   // IT, OK, then Play
				string screen = run.Do("seconds 2", "screen");
				Assert.Contains("-- screen (ZAAA_End)", screen);
				Assert.Contains("Skip Item Translations", screen);
				Assert.Contains("guitexture crosshairs crosshairs", screen);
				run.Do("click 40 100");   // Confirm
				Assert.Contains("Skip Dialog Translations", run.Do("frames 5", "screen"));
				run.Do("click 125 100");   // Skip
				Assert.Contains("Skip Button Translations", run.Do("frames 5", "screen"));
				run.Do("click 40 100");
				Assert.Contains("Skip Tooltip translations & Save", run.Do("frames 5", "screen"));
				run.Do("click 40 100");
				screen = run.Do("seconds 2", "screen");
				Assert.Contains("-- screen (WAAA_Church_open_Altar)", screen);
				TranslationController t = TranslationController.GetInstance();
				// The item key is the level name plus "_$_dummyitem", hashed. Confirming keeps the
				// translator as source, while the skipped dialog keeps the machine translation
				// source.
				Assert.Equal("translator", t.GetTranslationEntry(Utils.Hash("ZAAA_End_$_dummyitem")).source);
				Assert.Equal("Google Translation API", t.GetTranslationEntry(Utils.Hash("Who is there?")).source);
				// In the saved file, spaces in the English text are written as '+'.
				Assert.Contains("=A+cold+wind|", File.ReadAllText(Path.Combine(_folder, "dictionary-IT.txt")));   // saved before the next scene
				run.Do("click 40 100");
				// Confirming in the last level leaves no scene to load, so the game goes back to
				// the main menu.
				Assert.Contains("-- screen (A002_MainMenu)", run.Do("seconds 2", "screen"));   // no scene left
			}
		}
	}
}
