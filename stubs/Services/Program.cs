// Stand-in for the game's web services: console entry point.
// dotnet run --project stubs/Services [-- --port N] [--folder DIR]   (port 8765 by default, as data/config.ini names)
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = 8765;
		string folder = Path.Combine(SourceFolder(), "data");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--folder") folder = args[++i];
		}

		ServicesHost host = ServicesHost.Start(port, folder);
		Console.WriteLine("Services listening on http://127.0.0.1:" + host.Port + "/ (folder " + Path.GetFullPath(folder) + ")");
		Thread.Sleep(Timeout.Infinite);
	}

	// The folder of this source file, i.e. the Services project folder.
	private static string SourceFolder([CallerFilePath] string path = "")
	{
		return Path.GetDirectoryName(path);
	}
}
