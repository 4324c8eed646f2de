using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class Utils {

	/// <summary>
	/// The dictionary key of a text: the lowercase hex of the MD5 of its UTF-8 bytes, so it holds
	/// no '=' or '|'.
	/// </summary>
	public static string Hash(string text) {
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		StringBuilder builder = new StringBuilder();
		foreach(byte b in hash) {
			builder.Append(b.ToString("x2"));
		}
		return builder.ToString();
	}

	/// <summary>
	/// An empty string gives one empty entry, as string.Split does.
	/// </summary>
	public static string[] ConvertToStringArray(string str, char separator) {
		return str.Split(separator);
	}

	/// <summary>
	/// A null array, as new profiles have, is stored as an empty string.
	/// </summary>
	public static string ConvertToString(string[] array, char separator) {
		if(array == null) {
			return string.Empty;
		}
		return string.Join(separator.ToString(), array);
	}

	/// <summary>
	/// Parses "1,2,3" into {1, 2, 3}, as Definitions.ConvertToIntArray does.
	/// </summary>
	public static int[] ConvertToIntArray(string str) {
		return Array.ConvertAll(str.Split(','), new Converter<string, int>(Int32.Parse));
	}

	/// <summary>
	/// Reads the text resource of that name. Each line is one row: the command and up to nine
	/// parameters separated by tabs, e.g. "ShowDialog\tSpeaker\tText". Fields are trimmed; missing
	/// parameters become "" and fields past the tenth are ignored. Blank lines and lines starting
	/// with "#" are skipped. The rows are returned one after another, ten entries (all strings)
	/// per row, in one flat Array.
	/// </summary>
	public static UnityScript.Lang.Array LoadLevels(string name) {
		TextAsset file = Resources.Load(name) as TextAsset;
		List<object> entries = new List<object>();
		StringReader reader = new StringReader(file.text);
		string line = null;
		while((line = reader.ReadLine()) != null) {
			if(line.Trim() == string.Empty || line.TrimStart().StartsWith("#")) {
				continue;
			}
			string[] fields = line.Split('\t');
			for(int k = 0; k < 10; k++) {
				entries.Add(k < fields.Length ? fields[k].Trim() : string.Empty);
			}
		}
		return new UnityScript.Lang.Array(entries.ToArray());
	}
}
