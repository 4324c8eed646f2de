/*
 * Saves and restores the public field values of every loaded GLScript, GOScript, GOsScript,
 * ActiontabScript, InventoryScript and GameflowStrings component, using a text file named by the
 * active player profile. Save builds one table per type through GetScripts. GetScripts keys each
 * component by its object name plus a counter and fills the entry with GetScriptVariables. Each
 * table is encoded by the serializer and written as one line. Load reads the lines back in the
 * same fixed order and passes each decoded table to SetScripts, which splits the key so that
 * SetScriptVariables can copy the values onto the matching component.
 */
using ULIB;
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Reflection;

[Serializable]
public class	SerializationScript : MonoBehaviour
{
	public	Serializer      serializer;

	public	virtual void	Awake()
	{
		// Save and Load both depend on this serializer; if either runs before Awake, the null
		// reference is caught and only logged.
		serializer = new Serializer();
	}

	public	virtual void	Save()
	{
		// In extra mode saving is skipped entirely, so the profile and any earlier file stay
		// unchanged.
		if (Settings.GetInstance().IsExtra)
			return;
		
		StreamWriter	writer = null;

		try {
			PlayerProfile	profile = Settings.GetInstance().ActivePlayerProfile;
			
			profile.LastLevelSaved = Application.loadedLevelName;
			// The path is fixed at the first save and reused afterwards, so later saves overwrite
			// the same file. Its name is the profile id, an underscore and the current tick count.
			if (profile.LevelData == string.Empty)
				profile.LevelData = string.Format("{0}/{1}_{2}.txt", Application.persistentDataPath, profile.Id,
				                            DateTime.Now.Ticks);
			Debug.Log(profile.LevelData);

			string	glScripts           = serializer.EncodeToString(GetScripts(typeof(GLScript)));
			string	goScripts           = serializer.EncodeToString(GetScripts(typeof(GOScript)));
			string	gosScripts          = serializer.EncodeToString(GetScripts(typeof(GOsScript)));
			string	actiontabScripts    = serializer.EncodeToString(GetScripts(typeof(ActiontabScript)));
			string	inventoryScript		= serializer.EncodeToString(GetScripts(typeof(InventoryScript)));
			string	gameflowScripts		= serializer.EncodeToString(GetScripts(typeof(GameflowStrings)));

			// FileMode.Create truncates an existing file, so the previous save is replaced rather
			// than appended to.
			writer = new StreamWriter(new FileStream(profile.LevelData, FileMode.Create, FileAccess.Write));
			writer.WriteLine(glScripts);
			writer.WriteLine(goScripts);
			writer.WriteLine(gosScripts);
			writer.WriteLine(actiontabScripts);
			writer.WriteLine(inventoryScript);
			writer.WriteLine(gameflowScripts);
			writer.Flush();
			writer.Close();

			// The profile is stored only after the file has been written, so an exception above
			// skips storing it.
			Settings.GetInstance().SavePlayerProfile(profile);
		} catch (Exception e) {
			Debug.LogError (e);
        }
	}
	
	public	virtual Hashtable GetScripts(Type scriptType)
	{
		Hashtable	table;
		table = new Hashtable();
		UnityEngine.Object[]	scripts = FindObjectsOfType(scriptType);

		for (int i = 0; i < scripts.Length; i++)
		{
			// A failure on one script is logged and that script is left out; the remaining scripts
			// are still collected.
			try {
				int			index;
				index = 0;
				string	tableName;
				// Keys take the form "name|n"; scripts on objects with the same name get n = 0, 1, 2
				// in the order returned, and restoring counts them in that same order.
				tableName = string.Format("{0}|{1}", scripts[i].name, index);
				
				while (table.ContainsKey(tableName))
					tableName = string.Format("{0}|{1}", scripts[i].name, ++index);
				table.Add(tableName, GetScriptVariables((Component)scripts[i]));
			} catch (Exception e) {
				Debug.LogError (e);
			}
		}
		Debug.Log("INFO : " + scriptType + "tables = " + table.Count);

		return table;
	}

	public	virtual Hashtable GetScriptVariables(Component script)
	{
		Type	scriptType;
		scriptType = script.GetType();

		FieldInfo[]		fields;
		// GetFields without flags returns only public fields, so private state is never saved.
		fields = scriptType.GetFields();
		
		Hashtable		table;
		table = new Hashtable();
		
		int				count;
		count = 0;
		
		for (int i = 0; i < fields.Length; i++)
		{
			// Asset, object-reference and script-type fields are skipped, as are null values, so
			// only plain data reaches the serializer. A field that was null is absent from the
			// table and is therefore left untouched on load.
			if (fields[i].FieldType != typeof(AudioClip)
			    && fields[i].FieldType != typeof(Texture2D)
			    && fields[i].FieldType != typeof(MovieTexture)
			    && fields[i].FieldType != typeof(GameObject)
			    && fields[i].FieldType != typeof(UnityScript.Lang.Array)
			    && fields[i].FieldType != typeof(Texture2D[])
			    && fields[i].FieldType != typeof(GameObject[])
			    && fields[i].FieldType != typeof(Texture)
			    && fields[i].FieldType != typeof(GUISkin)
			    && fields[i].FieldType != typeof(GOScript)
			    && fields[i].FieldType != typeof(GOsScript)
			    && fields[i].FieldType != typeof(GLScript)
			    && fields[i].FieldType != typeof(InventoryScript)
			    && fields[i].FieldType != typeof(ActiontabScript)
			    && fields[i].FieldType != typeof(GameflowStrings)
			    && fields[i].GetValue(script) != null)
			{
				table.Add(fields[i].Name, fields[i].GetValue(script));
                count++;
			}
		}
		return table;
	}

	public	virtual void Load()
	{
		StreamReader	reader = null;

		try {
			// A missing file throws here, and the catch below only logs it, so nothing is
			// restored.
			reader = new StreamReader(new FileStream(Settings.GetInstance().ActivePlayerProfile.LevelData, FileMode.Open, FileAccess.Read));
			
			string		line = string.Empty;
			int			index = 0;

			line = reader.ReadLine();
			while (line != null)
			{
				// The line position decides the script type. Lines after the sixth match no case
				// and are ignored, and a shorter file leaves the later types unchanged.
				switch (index)
				{
				case 0:
					Hashtable	glScripts;
					// A line that does not decode to a Hashtable yields null, which SetScripts
					// ignores.
					glScripts = serializer.Decode(line) as Hashtable;
					print("VALUE : " + glScripts);
					SetScripts(glScripts, typeof(GLScript));
					break ;
				case 1:
					Hashtable	goScripts;
					goScripts = serializer.Decode(line) as Hashtable;
					print("VALUE : " + goScripts);
					SetScripts(goScripts, typeof(GOScript));
					break ;
				case 2:
					Hashtable	gosScripts;
					gosScripts = serializer.Decode(line) as Hashtable;
					print("VALUE : " + gosScripts);
					SetScripts(gosScripts, typeof(GOsScript));
					break ;
				case 3:
					Hashtable	actiontabScripts;
					actiontabScripts = serializer.Decode(line) as Hashtable;
					print("VALUE : " + actiontabScripts);
					SetScripts(actiontabScripts, typeof(ActiontabScript));
					break ;
				case 4:
					Hashtable	inventoryScript;
					inventoryScript = serializer.Decode(line) as Hashtable;
					print("VALUE : " + inventoryScript);
					SetScripts(inventoryScript, typeof(InventoryScript));
					break ;
				case 5:
					Hashtable	gameflowScripts;
					gameflowScripts = serializer.Decode(line) as Hashtable;
					print("VALUE : " + gameflowScripts);
					SetScripts(gameflowScripts, typeof(GameflowStrings));
					break ;
				}
				index++;
				line = reader.ReadLine();
			}
			Debug.Log("INFO : Values loaded");
		} catch (Exception e) {
			Debug.Log(e);
		} finally {
			if (reader != null)
				reader.Close();
		}
	}

	public	virtual void SetScripts(Hashtable table, Type scriptType)
	{
		if (table == null)
			return;

        string[]    tablePair;
        foreach (DictionaryEntry currentTable in table) 
		{
			try {
                // A key like "Door|2" splits into the name Door and the index 2; a missing or
                // non-numeric index throws and skips only this entry.
                tablePair = ((string)currentTable.Key).Split('|');
                SetScriptVariables(tablePair[0], int.Parse(tablePair[1]), currentTable.Value as Hashtable, scriptType);
			} catch (Exception e) {
				Debug.Log (e);
			}
        }
	}

	public virtual void	SetScriptVariables(string goName, int componentId, Hashtable table, Type scriptType)
	{
		GameObject	go;
		// GameObject.Find returns only the first active object with that name; the n-th script is
		// counted over all same-named objects, in the order Save numbered them.
		go = GameObject.Find(goName);

		if (go != null)
		{
			try {
				Component[]	components;
				// Components of the given type are narrowed to those whose object name matches. An
				// index past the end throws and is logged, so that entry restores nothing.
				components = Array.FindAll(FindObjectsOfType(scriptType) as Component[], delegate(Component c) { return c.name == goName; });

				if (components[componentId] != null)
				{
					Type		compType;
					compType	= components[componentId].GetType();

					FieldInfo[]	compFields;
					compFields	= compType.GetFields();

					// Only keys that match a public field name are applied, and unknown keys are
					// ignored. A value whose type does not fit its field throws, which stops the
					// remaining assignments for this component.
					foreach (DictionaryEntry entry in table)
						for (int i = 0, l = compFields.Length; i < l; i++)
							if (compFields[i].Name == (entry.Key as string))
								compFields[i].SetValue(components[componentId], entry.Value);
				}
			} catch (Exception e) {
				Debug.Log(e);
			}
		}
	}

	public virtual void Main() {}
}
