using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ULIB;
#if UNITY_WEBPLAYER
#endif

public enum OwnEnum
{
    First = 5,
    Second = 15,
    Third = 26
}

public class OwnClasses
{
    public int id = 0;
    [System.NonSerialized]
	public OwnEnum enums = 0;
    public int[] ids = new int[0];

    public int EnumsInt
    {
        set { enums = (OwnEnum)value;}
        get { return (int)enums; }
    }
}

public class OwnScript : MonoBehaviour 
{
	void Update () 
	{
		transform.Rotate(0, 1, 0);
	}
}

//Serializer example

public class Example : MonoBehaviour
{
    private Serializer _serializer;
    public Transform sourceTransform;
    private byte[] _bytes;
    private bool _enableCompession = false;
    string _rpcString = string.Empty;
	byte[] _key, _iv;
	public string[] DataForIniFile;
	string _lastFileName = "Cube";
	public OwnClasses myClass = new OwnClasses();

    void Start()
    {
        _serializer = new Serializer();
    }

    void OnGUI()
    {
        _enableCompession = GUILayout.Toggle(_enableCompession, "Compession");
        if (GUILayout.Button("MeshToBytes"))
        {
            if (_enableCompession)
                _bytes = _serializer.Compress(_serializer.Encode(sourceTransform.GetComponent<MeshFilter>().sharedMesh));
            else
                _bytes = _serializer.Encode(sourceTransform.GetComponent<MeshFilter>().sharedMesh);
            Debug.Log("Mesh copied to byteArray: " + _bytes.Length + " bytes");
        }

        if (GUILayout.Button("BytesToMesh"))
        {
            GameObject obj = new GameObject();
            obj.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
            obj.AddComponent<MeshFilter>().sharedMesh = (Mesh)_serializer.Decode(_bytes);
            obj.transform.Translate(0, 0, .5f);
            Debug.Log("Mesh created from bytes ");
        }
        GUILayout.Space(10);
        if (GUILayout.Button("GOToBytes"))
        {
            _bytes = _enableCompession ? _serializer.Compress(_serializer.Encode(sourceTransform.gameObject)) : _serializer.Encode(sourceTransform.gameObject);
            Debug.Log("GameObject copied to byteArray: " + _bytes.Length + " bytes");
        }
        if (GUILayout.Button("BytesToGO"))
        {
            GameObject obj = (GameObject)_serializer.Decode(_bytes);
            obj.GetComponent<MeshRenderer>().enabled = true;
            obj.transform.localPosition = new Vector3(0,0,.5f);
            Debug.Log("GO created from bytes. Material set manually. ");
        }
        GUILayout.Space(10);
        if (GUILayout.Button("EncodeForRPC"))
        {
            StartCoroutine(WaitRpc());
        }
        if (GUILayout.Button("DecodeInRPC"))
        {
            GameObject obj = (GameObject)_serializer.Decode(_rpcString);
            obj.transform.localPosition = new Vector3(0, 0, .5f);
            Debug.Log("GO created from string. ");
        }
		GUILayout.Space(10);
		if (GUILayout.Button("EncodeEnum"))
        {
			if (myClass == null) myClass = new OwnClasses();
            myClass.id = 5;
			myClass.ids = new int[]{145};
			myClass.enums = OwnEnum.Second;
            _bytes = _serializer.Encode(myClass);
            Debug.Log("Class copied to byteArray: " + _bytes.Length + " bytes \n" + _serializer.EncodeToString(myClass));
            myClass = null;
        }
        if (GUILayout.Button("DecodeEnum"))
        {
            myClass = (OwnClasses)_serializer.Decode(_bytes);
            Debug.Log("Class " + myClass + " and enum " + myClass.enums);
        }
        GUILayout.Space(10);
        if (GUILayout.Button("Encrypt"))
        {
            _bytes = _serializer.Encrypt(_serializer.Encode(sourceTransform.gameObject));
            _key = Serializer.CryptoKey;
            _iv = Serializer.CryptoIv;
            Debug.Log("GameObject encrypt to byteArray: " + _bytes.Length + " bytes");
        }
        if (GUILayout.Button("Decrypt"))
        {
            Serializer.CryptoKey = _key;
            Serializer.CryptoIv = _iv;
            GameObject obj = (GameObject)_serializer.Decode(_bytes);
			obj.transform.Translate(new Vector3(-2.5f,0,0));
            Debug.Log("GameObject decrypt from bytes ");
        }

		GUILayout.Space(10);
		if (GUILayout.Button("EncryptToFiles"))
		{
            _lastFileName = Application.dataPath + "/temp/222/" + sourceTransform.name + ".unp";
			_bytes = _serializer.Encode(sourceTransform.gameObject);
            if(_enableCompession)
                _bytes = _serializer.Compress(_bytes);
			byte[] encrypted = _serializer.Encrypt(_bytes);
			_key = Serializer.CryptoKey;
			_iv = Serializer.CryptoIv;
			FileManager.SaveBytes(_lastFileName, encrypted, true);
			FileManager.SaveBytes(_lastFileName.Replace(".unp",".unk"), _key, true);
			FileManager.SaveBytes(_lastFileName.Replace(".unp",".uni"), _iv, true);
			Debug.Log("GameObject encrypt to file: " + _bytes.Length + " bytes");
		}
		
		if(GUILayout.Button("DecryptFromFiles"))
		{
            _lastFileName = Application.dataPath + "/temp/222/" + sourceTransform.name + ".unp";
			_bytes = FileManager.LoadBytes(_lastFileName);
			if (_bytes != null)
			{
                if (Serializer.IsBytesEncrypted(ref _bytes))
				{
					_key = FileManager.LoadBytes(_lastFileName.Replace(".unp",".unk"));
					if(_key != null)
						Serializer.CryptoKey = _key;
					_iv = FileManager.LoadBytes(_lastFileName.Replace(".unp",".uni"));
					if(_iv != null)
						Serializer.CryptoIv = _iv;
				}
				GameObject obj = (GameObject)_serializer.Decode(_bytes);
				obj.transform.Translate(new Vector3(-2.5f,0,0));
				Debug.Log("GameObject decrypt from file ");
			}
		}

		GUILayout.Space(10);
        if (GUILayout.Button("SaveToFile"))
        {
            if (FileManager.SaveObject(Application.dataPath + @"/" + sourceTransform.name + ".unp", sourceTransform.gameObject) > 0)
                Debug.Log("GameObject save to file: " + Application.dataPath + @"/" + sourceTransform.name + ".unp");
            else
                Debug.LogWarning("Fail save GameObject  to file: " + Application.dataPath + @"/" + sourceTransform.name + ".unp");
        }
        if (GUILayout.Button("LoadFromFile"))
        {
            GameObject obj = (GameObject)FileManager.LoadObject(Application.dataPath + @"/" + sourceTransform.name + ".unp");
			obj.transform.Translate(new Vector3(-2.5f,0,0));
			Debug.Log("GameObject load from file");
        }

		GUILayout.BeginArea(new Rect(Screen.width-130,0,128,Screen.height));
		GUILayout.Space(10);
		if (GUILayout.Button(LanguageManager.GetLabel("Save ini")))
		{
            Dictionary<string, object> dd = new Dictionary<string, object>();
            for (int i = 0; i < DataForIniFile.Length; i++)
            {
                dd.Add("key" + i, DataForIniFile[i]);
            }
			FileManager.SaveIni(Application.dataPath+@"/iniexample.ini", dd,false);
			Debug.Log("Ini file saved to "+Application.dataPath+@"/iniexample.ini");
		}
		if (GUILayout.Button(LanguageManager.GetLabel("Load ini")))
		{
			Dictionary<string, string> dd = FileManager.LoadIni(Application.dataPath+@"/iniexample.ini");
            DataForIniFile = new string[dd.Count];
            for (int i = 0; i < dd.Count; i++)
			{
                DataForIniFile[i] = dd["key" + i];
			}
			Debug.Log("Ini file loaded");
		}
		GUILayout.Space(10);
		if (GUILayout.Button(LanguageManager.GetLabel("Find folders")))
		{
			List<string> strings = FileManager.GetFolders(Application.dataPath);
			foreach (string s in strings)
			{
				Debug.Log(s);
			}
		}
		if (GUILayout.Button(LanguageManager.GetLabel("Find files")))
		{
			List<string> strings = FileManager.GetFiles(Application.dataPath,true,"",".psd");
			foreach (string s in strings)
			{
				Debug.Log(s);
			}
		}
		GUILayout.Space(10);
		if (GUILayout.Button(LanguageManager.GetLabel("Load language")))
		{
			LanguageLoader.Init(Application.dataPath+"/AssetStoreOut/language/");
			LanguageLoader.LoadList("list.txt");
		}
		GUILayout.EndArea();
		GUILayout.BeginArea(new Rect(Screen.width*.5f-64,Screen.height-128,128,128));
		GUILayout.BeginHorizontal();
		foreach (string s in LanguageManager.LanguageList)
		{
			bool t =  s.Equals(LanguageManager.Language);
			t = GUILayout.Toggle(t, LanguageLoader.languageList[s]);
			if(t != s.Equals(LanguageManager.Language))
				LanguageManager.Language = s;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
    }

    IEnumerator WaitRpc()
    {
        yield return new WaitForSeconds(1);
        _rpcString = _serializer.EncodeToString(sourceTransform.gameObject);
        Debug.Log("GameObject copied to string: (" + _rpcString.Length + ") Use _rpcString variable.\n ");
        
    }
}
