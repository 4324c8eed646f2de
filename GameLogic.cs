using System;
using System.Collections;
using UnityEngine;
using ULIB;

[Serializable]
public class GameLogic : MonoBehaviour {

	public Serializer serializer;

	public virtual void Awake() {
		serializer = new Serializer();
	}

	public virtual void OnGUI() {
		if(GUILayout.Button("Save")){
			Save();
		}
		if(GUILayout.Button("Load")){
			Load();
		}
	}

	//########## Methode: Save ############	
	public virtual void Save(){
		System.IO.StreamWriter sw = null;
		try {
			// Erstell die .avt Datei mit den Spielstände
			string data = serializer.EncodeToString(GetScripts());
			Debug.Log("Data : " + data);
			// FileMode.Create replaces an existing save file, so only the most recent save is
			// kept; the temp/saves folder must already exist or the open throws and the catch only
			// logs it.
			sw = new System.IO.StreamWriter(new System.IO.FileStream(Application.dataPath + "/temp/saves/Them_01.avt", System.IO.FileMode.Create));
			sw.Write(data);
			sw.Flush();
			// If Write throws, this Close is skipped and the file handle stays open until
			// finalization, because sw is never closed in the catch.
			sw.Close();
		}
		catch (Exception e) {
			Debug.Log(e);
		}
	}


	//########## Methode: Load ############	
	public virtual void Load(){
		System.IO.StreamReader sr = null;
		try {
			// Lade die avt Datei
			sr = new System.IO.StreamReader(new System.IO.FileStream(Application.dataPath + "/temp/saves/Them_01.avt", System.IO.FileMode.Open));
			string data = sr.ReadToEnd();
			// Decode is expected to return the same name-to-variables Hashtable that GetScripts
			// produced; any other result becomes null and SetScripts throws inside the try, so the
			// load is dropped and only logged.
			SetScripts(serializer.Decode(data) as Hashtable);
		}
		catch (Exception e) {
			Debug.Log(e);
		}
		finally {
			if (sr != null) sr.Close();
		}
	}


	public virtual Hashtable GetScripts() {
		// erster hash Tabelle, welche alle weiteren Scripte Gameobjekt-Variablen saved.
		Hashtable hashtable = new Hashtable();
		
		// Alle Scripte vom Typ GLScript werden in ein Array gelegt
		GLScript[] scripts = FindObjectsOfType<GLScript>();

		// Für jedes gefundene Script wird
		for(int i = 0; i < scripts.Length; i++){
			// ein hash Tabelle angelegt; of scripts sharing a name only the first is kept, the one
			// SetScriptVariables finds again on load.
			if(!hashtable.ContainsKey(scripts[i].name)) hashtable.Add(scripts[i].name, GetScriptVariables(scripts[i]));
		}

		// und die erste zurückgegeben.
		return hashtable;
	}

	//Diese Methode wird unter anderem wird von jeder hash Tabelle von GetScripts aufgerufen
	public virtual Hashtable GetScriptVariables(GLScript script) {
		// Umgefundens der Scripte vom Typ GLScript
		System.Type type = script.GetType();
		// GetFields with no flags returns only public fields, static ones included, so private
		// state is never saved.
		System.Reflection.FieldInfo[] fields = type.GetFields();
			
		Hashtable scriptVariables = new Hashtable();
		// jede instanzvariable wird aus dem Script gelesen und (wenn sie ok ist) in die Hashtabelle gelegt.
		int j = 0;
		for(int i = 0; i < fields.Length; i++){
	        	// Asset and object reference types are skipped because they cannot be restored as
	        	// plain values, and null values are skipped, so a field that is null at save time
	        	// keeps its current value on load.
	        	if( fields[i].FieldType != typeof(AudioClip) &&
	        	    fields[i].FieldType != typeof(Texture2D) &&
	        	    fields[i].FieldType != typeof(MovieTexture) &&
	        	    fields[i].FieldType != typeof(GameObject) &&
	        	    fields[i].FieldType != typeof(UnityScript.Lang.Array) &&
	        	    fields[i].FieldType != typeof(Texture2D[]) &&
	        	    fields[i].FieldType != typeof(GameObject[]) &&
	        	    fields[i].FieldType != typeof(Texture) &&
	        	    fields[i].FieldType != typeof(Font) &&
	        	    fields[i].FieldType != typeof(GUISkin) &&
	        	    fields[i].FieldType != typeof(GLScript) &&
	        	    fields[i].FieldType != typeof(GOsScript) &&
	        	    fields[i].FieldType != typeof(ActiontabScript) &&
	        	    fields[i].FieldType != typeof(GameflowStrings) &&
		            fields[i].GetValue(script) != null){
	        		scriptVariables.Add(fields[i].Name, fields[i].GetValue(script));
	        		j++;
	        	}
	        }
	        return scriptVariables;
	}


	/*
	Setzt die übergebenen Scripte
	*/
	public virtual void SetScripts(Hashtable tables){	
		// ein BCVariable type is: (string, hashtable)
		// Das Objjekt type is: (script, (string, variable)) 		
		foreach(DictionaryEntry table in tables){
			// Values that are not Hashtables become null here and make the foreach in
			// SetScriptVariables throw.
			SetScriptVariables(table.Key.ToString(), table.Value as Hashtable);
		}
	}
	public virtual void SetScriptVariables(string goName, Hashtable table){
		// GameObject.Find only matches active objects, so saved values for inactive objects are
		// dropped.
		GameObject gObject = GameObject.Find(goName);
		if(gObject != null){
			// finde das gleiche Script wie in GetScriptVariables(script : GLScript)	
			GLScript script = gObject.GetComponent<GLScript>(); 	
			if(script != null){
				// Umwandlung des Scripts
				System.Type type = script.GetType();
				System.Reflection.FieldInfo[] fields = type.GetFields();
				
				// für jedes EBCVariable der Scriptvariablen wird in fields gesucht
				foreach(DictionaryEntry variable in table){
					for(int i = 0; i < fields.Length; i++){
						// das aus dem Savefile gelesene EBCVariablen wird mit dem aus dem Spiel verglichen: bei Übereinstimmung
						if(fields[i].Name == variable.Key.ToString()){
							// wird die Variable aus fields mit dem aus der Datei gelesenen Wert neu gesetzt.
							fields[i].SetValue(script, variable.Value);
						}
					}	
				}
			}
		}	
	}


	public virtual void Main() {
			
	}
}
