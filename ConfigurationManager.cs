/*
 * Reads key=value lines from config.ini in the Unity data folder into a hashtable, once, when
 * GetInstance is first called; GetAppSetting then looks keys up there.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;


/// <summary>
/// Summary description for ConfigurationManager
/// </summary>
public class ConfigurationManager
{
    #region Static declaration

    public static ConfigurationManager _instance;
    private Hashtable _config = new Hashtable();

    #endregion

    /// <summary>
    /// Private constructor. The class is singleton ad this point
    /// </summary>
    private ConfigurationManager()
    {
        Load();
    }

    /// <summary>
    /// Creates the instance lazily, so the file is read only on the first call and never reloaded.
    /// </summary>
    public static ConfigurationManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ConfigurationManager();
        }

        return _instance;
    }

    public string GetAppSetting (string key)
    {
        if (_config.ContainsKey(key))
        {
            return (string) _config[key];
        }
        else
        {
            // An empty value and a missing key both come back as an empty string.
            return string.Empty;
        }
    }

    private void Load()
    {
        StreamReader sr = null;

        _config = new Hashtable();
        try
        {
            sr = new StreamReader(new FileStream(string.Format("{0}/config.ini", Application.dataPath), FileMode.Open, FileAccess.Read));

            string line = string.Empty;
            while ((line = sr.ReadLine()) != null)
            {
                string[] data = line.Split('=');

                if (data.Length < 2)
                {
                    continue;
                }

                // Rejoins the text after the first '=', so "a=b=c" stores key "a" with value
                // "b=c".
                if (data.Length > 2)
                {
                    for (int i = 2; i < data.Length; i++)
                    {
                        data[1] = data[1] + "=" + data[i];
                    }
                }

                // A duplicate key makes Add throw, which stops loading but keeps earlier entries.
                _config.Add(data[0], data[1]);

            }

        }
        catch (Exception)
        {
            // Any failure, such as a missing file, leaves the table empty or partly filled and
            // reports nothing.
            return;
        }
        finally
        {
            if (sr != null)
            {
                sr.Close();
            }
        }
    }
}
