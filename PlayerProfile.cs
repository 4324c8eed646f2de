/*
 * Holds one player's profile as plain properties: identity, active flag, gender, token, level
 * progress, difficulty, score, time, inventory and saved level data. Most properties only read and
 * write their backing field. Level is the exception, since it ignores one level name. The two Add
 * methods grow the unlocked and visited level arrays without duplicates. Each call builds a new
 * array, so a caller still holding the old one keeps the old contents.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class PlayerProfile
{
	/// <summary>
	/// Id starts at -1 and IsActive at 1. The other fields keep their type defaults, so the three
	/// level arrays start null.
	/// </summary>
	private int _id = -1;
	private string _name = string.Empty;
	private int _isActive = 1;
	private string _level;
	private int _gender;
	private string _magicToken = string.Empty;
	private int _difficulty;
	private int _score;
	private int _time;
	private string[] _inventoryItems;
	private string[] _unlockedLevels;
	private string[] _visitedLevels;
	private string _lastLevelSaved;
	private string _levelData;
	
	public int Id 
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
		}
	}
	
	public int IsActive 
	{
		get
		{
			return _isActive;
		}
		set
		{
			_isActive = value;
		}
	}
	
	public string Name 
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
		}
	}

	public int Gender 
	{
		get
		{
			return _gender;
		}
		set
		{
			_gender = value;
		}
	}
			
	public string MagicToken 
	{
		get
		{
			return _magicToken;
		}
		set
		{
			_magicToken = value;
		}
	}

		public int Time 
	{
		get
		{
			return _time;
		}
		set
		{
			_time = value;
		}
	}
	
	public string Level 
	{
		get
		{
			return _level;
		}
		set
		{
			// Writing "A002_MainMenu" is ignored, so Level keeps its previous value. For example,
			// setting "A010" and then "A002_MainMenu" leaves "A010".
			if (value != "A002_MainMenu")
				_level = value;
		}
	}
	
	public string LastLevelSaved
	{
		get
		{
			return _lastLevelSaved;
		}
		set
		{
			_lastLevelSaved = value;
		}
	}
	
	public string LevelData
	{
		get
		{
			return _levelData;
		}
		set
		{
			_levelData = value;
		}
	}
	
	public int Difficulty
	{
		get
		{
			return _difficulty;
		}
		set
		{
			_difficulty = value;
		}
	}
	
	public string[] InventoryItems
	{
		get
		{
			return _inventoryItems;
		}
		set
		{
			_inventoryItems = value;
		}
	}
	
	public string[] UnlockedLevels
	{
		get
		{
			return _unlockedLevels;
		}
		set
		{
			_unlockedLevels = value;
		}
	}
	
	public string[] VisitedLevels
	{
		get
		{
			return _visitedLevels;
		}
		set
		{
			_visitedLevels = value;
		}
	}
	
	public int Score
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;
		}
	}

	public void AddUnlockedLevel(string levelName)
	{
		System.Collections.ArrayList unlockedLevelsList = null;
		
		// A null array, as on a new profile, counts as empty, so the first call gives a
		// one-element array.
		if (_unlockedLevels != null)
		{
			unlockedLevelsList = new System.Collections.ArrayList(_unlockedLevels);
		}
		else
		{
			unlockedLevelsList = new System.Collections.ArrayList();
		}
		
		Debug.Log(levelName);
		
		// Contains compares strings by value, so a name already present is not added again:
		// ["A","B"] plus "B" stays ["A","B"].
		if (!unlockedLevelsList.Contains(levelName))
			unlockedLevelsList.Add(levelName);
	
		// The typed ToArray overload returns a real string[], which makes the cast valid. That
		// array replaces the field.
		_unlockedLevels = (string[])unlockedLevelsList.ToArray(typeof(string));
	}
	
	/// <summary>
	/// Works the same way as AddUnlockedLevel, but on the visited list.
	/// </summary>
	public void AddVisitedLevel(string levelName)
	{
		System.Collections.ArrayList visitedLevelsList = null;
		
		if (_visitedLevels != null)
		{
			visitedLevelsList = new System.Collections.ArrayList(_visitedLevels);
		}
		else
		{
			visitedLevelsList = new System.Collections.ArrayList();
		}
		
		Debug.Log(levelName);
		
		if (!visitedLevelsList.Contains(levelName))
			visitedLevelsList.Add(levelName);
	
		_visitedLevels = (string[])visitedLevelsList.ToArray(typeof(string));
	}
}
