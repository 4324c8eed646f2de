// Test helpers: a Player session in fresh temporary data and prefs folders.
using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Run : IDisposable
	{
		public readonly string Data, Prefs;
		public readonly Session Session;

		/// <summary>Copies the game's data folder, then starts the Player at the scene (the pre-loader when null).</summary>
		public Run(string scene = null, Action<string> prepareData = null)
		{
			string root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Data = Path.Combine(root, "data");
			Prefs = Path.Combine(root, "prefs");
			Copy(Session.FindDataFolder(), Data);
			Directory.CreateDirectory(Prefs);
			if (prepareData != null) prepareData(Data);
			Host.LogSink = null;
			Session = Session.Start(Data, Prefs, 1, scene);
		}

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
		}

		/// <summary>Runs commands, one a line; returns what the last `screen` printed (or the last output).</summary>
		public string Do(params string[] commands)
		{
			string output = "";
			foreach (string c in commands) { string o = Session.Run(c); if (o != "") output = o; }
			return output;
		}

		public string Log { get { return string.Join("\n", Host.LogLines); } }

		public void Dispose()
		{
			Session.Stop();
			try { Directory.Delete(Path.GetDirectoryName(Data), true); } catch (IOException) { }
		}
	}
}
