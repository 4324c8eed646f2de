using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Persistent singleton that loads the target-language dictionary and an English fallback, and
/// adds, updates and saves translations.
/// </summary>
public class TranslationController: MonoBehaviour
{
	private static TranslationController _instance;
	private Dictionary<string, TranslationEntry> _dictionary;
	private Dictionary<string, TranslationEntry> _defaultDictionary;
	
	public bool inTranslation = false;
	public bool isLoaded = false;
	public string fileTransferUrl;
	public string translationUrl;
	public string sourceLanguage;
	public string targetLanguage;
	public string translator;
	
	public static TranslationController GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Each line reads key=original|translated|date|source, URL-escaped; example: "k1=Hi|Hola|Mon
	/// 05 Jan 3:04 PM 2015|X".
	/// </summary>
	public IEnumerator LoadDictionary()
	{
		isLoaded = false;
		
		Debug.Log("Loading dictionary");
		Debug.Log("Target language: " + targetLanguage);
		
		StringReader reader = null;
		
		_dictionary = new Dictionary<string, TranslationEntry>();
        
		// A bundled resource named after the language code is used first; the web service is asked
		// only when it is missing.
		TextAsset text = (TextAsset)Resources.Load(targetLanguage);
		
		if (text == null)
		{
            // Create form
			WWWForm form = new WWWForm();
            form.AddField("language", targetLanguage);
            
            // Get the data from the web service
			WWW www = new WWW(fileTransferUrl + "/Load", form);
			
			// Wait for the request to finish
			yield return www;
            
            // Create a new instance of XmlDocument
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
			
            // Load the incoming response into de XmlDocument; a failed request or an answer that
            // is not XML leaves it empty, so no entries are read
            try { xmlDoc.LoadXml(www.text); } catch (Exception e) { print(e.Message); }
            
            // Get the root element
            XmlElement root = xmlDoc.DocumentElement;
            
            // Create a TextReader with textFile.text
            reader = new StringReader(root != null ? root.InnerText : string.Empty);
		}
		else
		{
			// Create a TextReader with textFile.text
			reader = new StringReader(text.text);
		}
        
		// A malformed line, a bad date or a duplicate key ends parsing of the rest of the file,
		// and entries read before it are kept.
		try
		{
			// Create a string to hold the input
			string line = string.Empty;
			
			// Read a line and assign it to text. Check text is not null
			while ((line = reader.ReadLine()) != null)
			{	
				// Parse the key and the value; the texts are decoded after the split, so an escaped
				// '=' or '|' in them stays text
				string[] keyValue = line.Split('=');
				
				if (keyValue.Length != 2)
				{ 
					throw new ArgumentException("Invalid stream");
				}
				
				// Split the value in several parts
				string[] translationProperties = keyValue[1].Split('|');
				
				if (translationProperties.Length != 4)
				{ 
					throw new ArgumentException("Invalid stream");
				}
                
   				// Create instance
				TranslationEntry entry = (TranslationEntry)ScriptableObject.CreateInstance("TranslationEntry");
				
				entry.originalText = WWW.UnEscapeURL(translationProperties[0]);
				entry.translatedText = WWW.UnEscapeURL(translationProperties[1]);
				entry.dateTime = DateTime.ParseExact(translationProperties[2], "ddd dd MMM h:mm tt yyyy", CultureInfo.InvariantCulture);
				entry.source = translationProperties[3];
				
				_dictionary.Add(keyValue[0], entry);
			}
		}
		catch (Exception e) 
		{
			// Print it out
			print(e.Message);
		} 
		finally 
		{
			// Close StringReader if not null
			if (reader != null) 
				reader.Close();
		}
		
		reader = null;
		
		// The English dictionary is loaded for every language, including when the target is EN, so
		// lookups can fall back to it.
		_defaultDictionary = new Dictionary<string, TranslationEntry>();

		text = (TextAsset)Resources.Load("EN");

		if (text == null)
		{
            // Create form
			WWWForm form = new WWWForm();
            form.AddField("language", "EN");
            
            // Get the data from the web service
			WWW www = new WWW(fileTransferUrl + "/Load", form);
			
			// Wait for the request to finish
			yield return www;
            
            // Create a new instance of XmlDocument
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
			
            // Load the incoming response into de XmlDocument; a failed request or an answer that
            // is not XML leaves it empty, so no entries are read
            try { xmlDoc.LoadXml(www.text); } catch (Exception e) { print(e.Message); }
            
            // Get the root element
            XmlElement root = xmlDoc.DocumentElement;
            
            // Create a TextReader with textFile.text
            reader = new StringReader(root != null ? root.InnerText : string.Empty);
		}
		else
		{
			// Create a TextReader with textFile.text
			reader = new StringReader(text.text);
		}
		
		try
		{
			// Create a string to hold the input
			string line = string.Empty;
			
			// Read a line and assign it to text. Check text is not null
			while ((line = reader.ReadLine()) != null)
			{	
				// Parse the key and the value; the texts are decoded after the split, so an escaped
				// '=' or '|' in them stays text
				string[] keyValue = line.Split('=');
				
				if (keyValue.Length != 2)
				{ 
					Debug.Log("Invalid Line (keyValue.Length != 2): " + line);
					
					throw new ArgumentException("Invalid stream");
				}
				
				// Split the value in several parts
				string[] translationProperties = keyValue[1].Split('|');
				
				if (translationProperties.Length != 4)
				{ 
					Debug.Log("Invalid Line (translationProperties.Length != 4): " + line);
					
					throw new ArgumentException("Invalid stream");
				}
                
   				// Create instance
				TranslationEntry entry = (TranslationEntry)ScriptableObject.CreateInstance("TranslationEntry");
				
				entry.originalText = WWW.UnEscapeURL(translationProperties[0]);
				entry.translatedText = WWW.UnEscapeURL(translationProperties[1]);
				entry.dateTime = DateTime.ParseExact(translationProperties[2], "ddd dd MMM h:mm tt yyyy", CultureInfo.InvariantCulture);
				entry.source = translationProperties[3];
				
				_defaultDictionary.Add(keyValue[0], entry);
			}
		}
		catch (Exception e) 
		{
			// Print it out
			print(e.Message);
		} 
		finally 
		{
			// Close StringReader if not null
			if (reader != null) 
				reader.Close();
		}
		
		// Set even when parsing failed, so isLoaded tells only that loading has finished.
		isLoaded = true;
	}

	/// <summary>
	/// Only the target-language dictionary is uploaded; the English fallback is never saved.
	/// </summary>
	public IEnumerator SaveDictionary()
	{
		// If there is no dictionary don't serialize anything
		if (_dictionary.Count == 0) yield break;
		
		// Create an instance of StringBuilder
		StringBuilder sb = new StringBuilder();
		
		// Iterate through the dictionary
		foreach (KeyValuePair<string, TranslationEntry> keyValuePair in _dictionary)
		{
			// Write a line
			sb.AppendLine(String.Format("{0}={1}|{2}|{3}|{4}", 
				keyValuePair.Key, 
				WWW.EscapeURL(keyValuePair.Value.originalText),
				WWW.EscapeURL(keyValuePair.Value.translatedText),
				keyValuePair.Value.dateTime.ToString("ddd dd MMM h:mm tt yyyy", CultureInfo.InvariantCulture),
				keyValuePair.Value.source));
		}
		
		// Create form
		WWWForm form = new WWWForm();
		form.AddField("language", targetLanguage);
		form.AddField("data", sb.ToString());
		
		// Get the data from the web service
		WWW www = new WWW(fileTransferUrl + "/Save", form);
		
		// Wait for the file to be saved
		yield return www;

	}
	
	/// <summary>
	/// False until LoadDictionary has created the dictionary.
	/// </summary>
	public bool TranslationExists(string key)
	{
		if (_dictionary == null) 
			return false;
		
		return _dictionary.ContainsKey(key);
	}
	
	/// <summary>
	/// Machine-translates the value through the translation service and adds it only if the key is
	/// absent. Nothing happens before a dictionary exists.
	/// </summary>
	public IEnumerator AddTranslation(string key, string value)
	{
		if (_dictionary == null) yield break;
			
		// Add node if it doesn't exists
		if (!_dictionary.ContainsKey(key))
		{			
   				// Create instance
			TranslationEntry entry = (TranslationEntry)ScriptableObject.CreateInstance("TranslationEntry");
			
			entry.originalText = value;
			entry.translatedText = value;
											
			// Create form
			WWWForm form = new WWWForm ();
			form.AddField ("sourceLanguage", sourceLanguage);
			form.AddField ("targetLanguage", targetLanguage);
			form.AddField ("word", value);
			
			// Get the data from the web service
			WWW www = new WWW(translationUrl + "/Translate", form);
			
			// Wait for the request to finish
			yield return www;
			
			// Create a new instance of XmlDocument
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			
			// Load the resulting file into de XmlDocument; a failed request or an answer that is
			// not XML keeps the untranslated value
			try { if (www.error == null) xmlDoc.LoadXml(www.text); } catch (Exception e) { print(e.Message); }
			
			// Get the root element
			XmlElement root = xmlDoc.DocumentElement;
			
			if (root != null) entry.translatedText = root.InnerText;
			entry.source = "Google Translation API";
			
			Debug.Log("ADDDDDDDDDDDEDDDDDDDD");
			
			// Checked again after the yield: another call for the same key may have added it
			if (!_dictionary.ContainsKey(key)) _dictionary.Add(key, entry);	
		}
	}
	
	/// <summary>
	/// Changes only keys that already exist and sets the source to the configured translator.
	/// </summary>
	public void UpdateTranslation(string key, string value)
	{
		if (_dictionary.ContainsKey(key))
		{			
			_dictionary[key].translatedText = value;
			_dictionary[key].source = translator;
		}
	}
	
	public int GetCount()
	{
		return _dictionary.Count;
	}
	
	/// <summary>
	/// The target dictionary wins, then English; null when neither has the key or nothing is loaded
	/// yet.
	/// </summary>
	public TranslationEntry GetTranslationEntry(string key)
	{
		if (_dictionary == null) return null;
	
		if (_dictionary.ContainsKey(key))
		{
			return _dictionary[key];
		}
		else if (_defaultDictionary != null && _defaultDictionary.ContainsKey(key))
		{
			return _defaultDictionary[key];
		}
		else
		{
			return null;
		}	
	}
	
	private void Awake()
	{
		if (_instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
		}
		
		// Also runs for a duplicate that has just been scheduled for destruction.
		DontDestroyOnLoad(gameObject);
	}
}
