// Stand-in for the Facebook Graph API client (FacebookAPI, JSONObject) used by UFacebook.
// No network: Post appends to facebook-feed.txt under Application.persistentDataPath and logs it;
// Get("/<user>") answers from facebook-users.txt beside it (lines user|prop=value|prop=value).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook
{
	public class FacebookAPI
	{
		private readonly string _token;

		public FacebookAPI(string token)
		{
			_token = token;
		}

		public JSONObject Get(string path)
		{
			string user = path.TrimStart('/');
			foreach (string line in File.ReadAllLines(Path.Combine(Application.persistentDataPath, "facebook-users.txt")))
			{
				string[] parts = line.Split('|');
				if (parts[0] != user)
					continue;
				Dictionary<string, JSONObject> props = new Dictionary<string, JSONObject>();
				for (int i = 1; i < parts.Length; i++)
				{
					int eq = parts[i].IndexOf('=');
					props[parts[i].Substring(0, eq)] = new JSONObject(parts[i].Substring(eq + 1), null);
				}
				return new JSONObject(null, props);
			}
			throw new KeyNotFoundException("No such user: " + user);
		}

		public JSONObject Post(string path, Dictionary<string, string> fields)
		{
			string entry = "token=" + _token + " path=" + path;
			foreach (KeyValuePair<string, string> field in fields)
				entry += " " + field.Key + "=" + field.Value;
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "facebook-feed.txt"), entry + Environment.NewLine);
			Debug.Log("Facebook post: " + entry);
			return new JSONObject(null, new Dictionary<string, JSONObject>());
		}
	}

	public class JSONObject
	{
		public JSONObject(string text, Dictionary<string, JSONObject> dictionary)
		{
			String = text;
			Dictionary = dictionary;
		}

		public string String { get; }

		public Dictionary<string, JSONObject> Dictionary { get; }
	}
}
