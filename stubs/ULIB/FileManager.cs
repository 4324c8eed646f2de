// Replacement for ULIB's FileManager: byte files, serialized objects, key=value ini files and
// folder/file listings. Folders are created as needed.
using System;
using System.Collections.Generic;
using System.IO;

namespace ULIB
{
	public static class FileManager
	{
		/// <summary>Writes data to path; an existing file is replaced only when overwrite is true.
		/// Returns the bytes written, 0 when the file was kept, -1 when writing failed.</summary>
		public static int SaveBytes(string path, byte[] data, bool overwrite)
		{
			try {
				if (File.Exists(path) && !overwrite)
					return 0;
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
				File.WriteAllBytes(path, data);
				return data.Length;
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				return -1;
			}
		}

		/// <summary>The file's bytes, or null when it does not exist.</summary>
		public static byte[] LoadBytes(string path)
		{
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		/// <summary>Encodes value with the Serializer and writes it to path; > 0 on success.</summary>
		public static int SaveObject(string path, object value)
		{
			return SaveBytes(path, new Serializer().Encode(value), true);
		}

		/// <summary>The object decoded from path, or null when the file is missing or does not decode.</summary>
		public static object LoadObject(string path)
		{
			byte[] bytes = LoadBytes(path);
			return bytes == null ? null : new Serializer().Decode(bytes);
		}

		/// <summary>Writes one key=value line per entry; append adds the lines to an existing file
		/// instead of replacing it.</summary>
		public static void SaveIni(string path, Dictionary<string, object> values, bool append)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			using (StreamWriter writer = new StreamWriter(path, append))
				foreach (KeyValuePair<string, object> pair in values)
					writer.WriteLine(pair.Key + "=" + pair.Value);
		}

		/// <summary>The key=value lines of an ini file (later keys win, lines without '=' skipped);
		/// a missing file throws, so a caller that loads before saving keeps what it had.</summary>
		public static Dictionary<string, string> LoadIni(string path)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			return values;
		}

		/// <summary>The folders directly inside path.</summary>
		public static List<string> GetFolders(string path)
		{
			return Directory.Exists(path) ? new List<string>(Directory.GetDirectories(path)) : new List<string>();
		}

		/// <summary>The files in path (and its subfolders when recursive) whose name contains namePart
		/// and ends with extension; an empty namePart or extension matches any.</summary>
		public static List<string> GetFiles(string path, bool recursive, string namePart, string extension)
		{
			List<string> files = new List<string>();
			if (!Directory.Exists(path))
				return files;
			foreach (string file in Directory.GetFiles(path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
				if (Path.GetFileName(file).Contains(namePart) && file.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
					files.Add(file);
			return files;
		}
	}
}
