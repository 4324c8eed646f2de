using UnityEngine;

using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene singleton that checks credentials against the web service and gets the languages the user
/// may use.
/// </summary>
public class AuthenticationController: MonoBehaviour
{
	private static AuthenticationController _instance;
	private List<string> _accessibleLanguages;
	
	public string authenticationUrl = String.Empty;
	public bool isAuthenticated = false;
	public bool isDone = false;
	public string[] accessibleLanguages;
	
	public static AuthenticationController GetInstance()
	{
		return _instance;
	}
	    
	public void Awake()
	{
	   // A second instance destroys its own GameObject, so the first one stays the singleton.
	   if (_instance != null)
	   {
	      Destroy(gameObject);
	   }
	   else
	   {
	      _instance = this;
	   }
		
		// Create new list
		_accessibleLanguages = new List<string>();
	}
	
	/// <summary>
	/// Coroutine: callers poll isDone and then read isAuthenticated and accessibleLanguages.
	/// </summary>
	public IEnumerator Authenticate(string username, string password)
	{
		isDone = false;
		isAuthenticated = false;
		
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("password", password);
		
		// Get the data from the web service
		WWW www = new WWW(authenticationUrl + "/Authenticate", form);
		
		// Wait for the request to finish
		yield return www;
		
		// On a network error isAuthenticated stays false and accessibleLanguages is left
		// unchanged.
		if (www.error == null)
		{
			// Create a new instance of XmlDocument
			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver stops the parser from fetching external resources named in the
			// response.
			xmlDoc.XmlResolver = null;
			
			// Load the incoming response into de XmlDocument; an answer that is not XML leaves it
			// empty and counts as a refusal
			try { xmlDoc.LoadXml(www.text); } catch (Exception e) { Debug.Log(e.Message); }
			
			// Get the root element
			XmlElement root = xmlDoc.DocumentElement;

			// Existing user + Correct password
			if (root != null && root.InnerText == "true")
			{
				isAuthenticated = true;
				
				// Create new list
				_accessibleLanguages = new List<string>();
				
				form = new WWWForm();
				form.AddField("username", username);
				
				// Get the data from the web service
				www = new WWW(authenticationUrl + "/GetLanguagesForUser", form);
				
				// Wait for the request to finish
				yield return www;
				
				if (www.error == null)
				{
					// Create a new instance of XmlDocument
					xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					
					// Load the incoming response into de XmlDocument; an answer that is not XML
					// gives no languages
					try { xmlDoc.LoadXml(www.text); } catch (Exception e) { Debug.Log(e.Message); }
					
					// Get the root element
					root = xmlDoc.DocumentElement;
					
					if (root != null)
						foreach (XmlNode n in root.ChildNodes)
							_accessibleLanguages.Add(n.InnerText);
				}
				
				// Also set when the language request fails, in which case the array is empty.
				accessibleLanguages = _accessibleLanguages.ToArray();
			}
			else
			{
				isAuthenticated = false;
			}
		}
		
		isDone = true;
	}
}
