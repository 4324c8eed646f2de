/*
 * Static helpers that call the Facebook Graph API through Facebook.FacebookAPI using the shared
 * MagicToken. GetUserProperty reads "/user" and returns one property as a string, or null if any
 * step throws, such as a missing property. PostMessage posts to the user's feed and logs any
 * exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UFacebook : MonoBehaviour{
	
	public static string MagicToken;
	
	public static string GetUserProperty(string user, string prop){
		try
		{
			Facebook.FacebookAPI fb_app = new Facebook.FacebookAPI(MagicToken);
			Facebook.JSONObject obj = fb_app.Get("/" + user);
			return obj.Dictionary[prop].String;
		}
		catch
		{
			return null;
		}	
	}
	
	public static void PostMessage(string user, string message, string picture, string link, string name, string caption, string description, string source){
		try
		{
			Dictionary<string, string> prop = new Dictionary<string, string>();
			prop["message"] = message;
			prop["picture"] = picture;
			prop["link"] = link;
			prop["name"] = name;
			prop["caption"] = caption;
			prop["description"] = description;
			prop["source"] = source;
			
			Facebook.FacebookAPI fb_app = new Facebook.FacebookAPI(MagicToken);
			
			fb_app.Post("/" + user + "/feed", prop);
		}
		catch(Exception ex){
			Debug.Log(ex.Message);
		}
	}
}
