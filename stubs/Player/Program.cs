// The Player: the host's part of the engine stand-in. Starts a scene and reads commands from standard input.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = null, prefs = null, scene = null;
			int seed = 1;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data") data = args[++i];
				else if (args[i] == "--prefs") prefs = args[++i];
				else if (args[i] == "--seed") seed = int.Parse(args[++i]);
				else scene = args[i];
			}
			Session session = Session.Start(data ?? Session.FindDataFolder(), prefs ?? Session.DefaultPrefsFolder(), seed, scene);
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
			{
				string output = session.Run(line);
				if (output.Length > 0) Console.Write(output);
			}
			session.Stop();
			return 0;
		}
	}
}
