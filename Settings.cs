/*
 * Keeps game settings and player profiles in Unity's PlayerPrefs, reached through one lazily
 * created shared Settings object. Each property getter writes its default when the key is absent,
 * so reading a setting also stores it. Profiles are stored as separate keys prefixed by a slot
 * number, and TotalPlayers counts the slots. SavePlayerProfile raises that count and sets
 * ActivePlayerId when it stores a new profile, and LoadPlayerProfiles walks the slots and keeps
 * the active ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Settings {

	/// <summary>
	/// Holds the object GetInstance creates; it is public, so anything that assigns it changes what
	/// GetInstance returns.
	/// </summary>
	public static Settings _instance;

	private Settings() {
	}

	#region Video, Audio, Brightness
	/// <summary>
	/// Counts profile slots; SavePlayerProfile raises it and LoadPlayerProfile uses it as the bound
	/// on valid ids. The setter is internal, and negative values are stored as 0.
	/// </summary>
	public int TotalPlayers {
		get {
			if(! PlayerPrefs.HasKey("totalPlayers")) {
				PlayerPrefs.SetInt("totalPlayers", 0);
			}
			return PlayerPrefs.GetInt("totalPlayers");
		}
		internal set {
			if(value < 0){
				value = 0;
			}
			PlayerPrefs.SetInt("totalPlayers", value);
		}
	}

	/// <summary>
	/// Stored exactly as given with no range check; -1 is the default written on first read.
	/// </summary>
	public int SelectedPlayerIndex {
		get {
			if(! PlayerPrefs.HasKey("selectedPlayerIndex")) {
				PlayerPrefs.SetInt("selectedPlayerIndex", -1); //-1 means no player selected yet
			}
			return PlayerPrefs.GetInt("selectedPlayerIndex");
		}
		set {
			PlayerPrefs.SetInt("selectedPlayerIndex", value);
		}
	}

	/// <summary>
	/// Defaults to true, unlike IsExtra and DefaultsSet, because the default written here is 0. Any
	/// stored value other than -1 also reads as true.
	/// </summary>
	public bool IsFullScreen {
		get {
			if(! PlayerPrefs.HasKey("isFullScreen")) {
				PlayerPrefs.SetInt("isFullScreen", 0);
			}
			//-1 == false, 0 == true
			return PlayerPrefs.GetInt("isFullScreen") == -1 ? false : true;
		}
		set {
			if(value) {
				PlayerPrefs.SetInt("isFullScreen", 0);
			}else {
				PlayerPrefs.SetInt("isFullScreen", -1);
			}
		}
	}

	public bool IsExtra {
		get {
			if(! PlayerPrefs.HasKey("isExtra")) {
				PlayerPrefs.SetInt("isExtra", -1);
			}
			//-1 == false, 0 == true
			return PlayerPrefs.GetInt("isExtra") == -1 ? false : true;
		}
		set {
			if(value) {
				PlayerPrefs.SetInt("isExtra", 0);
			}else {
				PlayerPrefs.SetInt("isExtra", -1);
			}
		}
	}

	/// <summary>
	/// Stored as one string that the Utils helpers join and split on commas; the default stored is
	/// an empty string.
	/// </summary>
	public string[] TemporaryInventoryItems {
		get {
			if(! PlayerPrefs.HasKey("tempInventoryItems")) {
				PlayerPrefs.SetString("tempInventoryItems", string.Empty);
			}
			return Utils.ConvertToStringArray(PlayerPrefs.GetString("tempInventoryItems"),',');
		}
		set {
			PlayerPrefs.SetString("tempInventoryItems", Utils.ConvertToString(value,','));
		}
	}

	public PlayerProfile ActivePlayerProfile {
		get {
			// With no key, the first read stores -1 and returns null; later reads pass whatever id
			// is stored to LoadPlayerProfile.
			if(! PlayerPrefs.HasKey("activePlayerId")) {
				PlayerPrefs.SetInt("activePlayerId", -1); //-1 means no player selected yet
				return null;
			}
			return LoadPlayerProfile(PlayerPrefs.GetInt("activePlayerId"));
		}
		set {
			// Saving a profile without a valid slot Id also gives it a new slot and makes it the
			// active player.
			SavePlayerProfile(value);
		}
	}

	public int ActivePlayerId {
		get {
			if(! PlayerPrefs.HasKey("activePlayerId")) {
				PlayerPrefs.SetInt("activePlayerId", -1); //-1 means no player selected yet
			}
			return PlayerPrefs.GetInt("activePlayerId");
		}
		set {
			// Values below -1 are stored as -1, so -1 is the one marker for no active player.
			if(value < -1) {
				value = -1;
			}
			PlayerPrefs.SetInt("activePlayerId", value);
		}
	}

	public float MusicVolume {	//0 - 1
		get {
			if(! PlayerPrefs.HasKey("musicVolume")) {
				PlayerPrefs.SetFloat("musicVolume", 0.5f);
			}
			return PlayerPrefs.GetFloat("musicVolume");
		}
		set {
			// Clamped to the range 0.01 to 1, so 1.5 is stored as 1 and 0 is stored as 0.01; this
			// setter never stores zero.
			if(value > 1) {
				value = 1;
			}
			if(value < 0.01f) {
				value = 0.01f;
			}
			PlayerPrefs.SetFloat("musicVolume", value);
		}
	}

	public float SoundVolume {	//0 - 1
		get {
			if(! PlayerPrefs.HasKey("soundVolume")) {
				PlayerPrefs.SetFloat("soundVolume", 0.5f);
			}
			return PlayerPrefs.GetFloat("soundVolume");
		}
		set {
			// Uses the same clamp as MusicVolume, so -0.3 is stored as 0.01.
			if(value > 1) {
				value = 1;
			}
			if(value < 0.01f) {
				value = 0.01f;
			}
			PlayerPrefs.SetFloat("soundVolume", value);
		}
	}

	public float Brightness {	//0 - 1
		get {
			if(! PlayerPrefs.HasKey("brightness")) {
				PlayerPrefs.SetFloat("brightness", 0.5f);
			}
			return PlayerPrefs.GetFloat("brightness");
		}
		set {
			// Uses the same 0.01 to 1 clamp, and the default of 0.5 sits in the middle of that
			// range.
			if(value > 1) {
				value = 1;
			}
			if(value < 0.01f) {
				value = 0.01f;
			}
			PlayerPrefs.SetFloat("brightness", value);
		}
	}
	#endregion



	//Translation Specific
	#region
	public string Translator {
		get {
			if(! PlayerPrefs.HasKey("translator")) {
				PlayerPrefs.SetString("translator", string.Empty);
			}
			return PlayerPrefs.GetString("translator");
		}
		set {
			PlayerPrefs.SetString("translator", value);
		}
	}
	public string TranslatingLanguage {
		get {
			if(! PlayerPrefs.HasKey("translatingLanguage")) {
				PlayerPrefs.SetString("translatingLanguage", string.Empty);
			}
			return PlayerPrefs.GetString("translatingLanguage");
		}
		set {
			PlayerPrefs.SetString("translatingLanguage", value);
		}
	}

	public string LanguageCode {
		get {
			if(! PlayerPrefs.HasKey("languageCode")) {
				// Defaults to "EN"; nothing here keeps it in step with LanguageIndex.
				PlayerPrefs.SetString("languageCode", "EN");
			}
			return PlayerPrefs.GetString("languageCode");
		}
		set {
			PlayerPrefs.SetString("languageCode", value);
		}
	}

	public int LanguageIndex {
		get {
			if(! PlayerPrefs.HasKey("languageIndex")) {
				PlayerPrefs.SetInt("languageIndex", 0);
			}
			return PlayerPrefs.GetInt("languageIndex");
		}
		set {
			PlayerPrefs.SetInt("languageIndex", value);
		}
	}

	#endregion



	public bool DefaultsSet {
		get {
			if(! PlayerPrefs.HasKey("defaultsSet")) {
				// Starts as false (-1), so callers can tell whether defaults have been applied;
				// Clear removes this flag along with every other key.
				PlayerPrefs.SetInt("defaultsSet", -1);
			}
			//-1 == false, 0 == true
			return PlayerPrefs.GetInt("defaultsSet") == -1 ? false : true;
		}
		set {
			if(value) {
				PlayerPrefs.SetInt("defaultsSet", 0);
			}else {
				PlayerPrefs.SetInt("defaultsSet", -1);
			}
		}
	}

	/// <summary>
	/// Creates the object on the first call and returns that same object afterwards; the private
	/// constructor makes this the only way to get one from outside the class.
	/// </summary>
	public static Settings GetInstance() {
		if(_instance == null){
			_instance = new Settings();
		}

		return _instance;
	}

	public void Clear() {
		// Removes every PlayerPrefs key, including ones not written by this class. TotalPlayers
		// then reads 0, so all profiles become unreachable, and each setting returns to its
		// default on its next read.
		PlayerPrefs.DeleteAll();
	}



	//PLAYERS
	#region
	public List<PlayerProfile> LoadPlayerProfiles() {
		List<PlayerProfile> ret = new List<PlayerProfile>();


		// TotalPlayers is read again from PlayerPrefs on every pass. Slots whose _isActive is not
		// 1 are left out, including slots never written, since a missing int reads 0. List
		// positions therefore need not match profile Ids.
		for(int i = 0; i < TotalPlayers; i++){
			PlayerProfile player = LoadPlayerProfile(i);


			if(player.IsActive == 1) {
				ret.Add(player);
			}
		}
		return ret;
	}

	public void SavePlayerProfiles(List<PlayerProfile> players) {
		
		// Profiles are saved in list order, so several new profiles get consecutive slots in that
		// order.
		foreach(PlayerProfile player in players) {
			SavePlayerProfile(player);
		}
		
	}

	public PlayerProfile LoadPlayerProfile(int id) {

		PlayerProfile player = new PlayerProfile();

		// An id at or above TotalPlayers yields a blank profile whose fields are never read from
		// storage.
		if(id >= TotalPlayers) {
			return player;
		}

		// Keys are the slot number followed by a field suffix, so id 2 reads "2_name" and
		// "2_score"; a missing key gives an empty string or 0.
		player.Id = id;
		player.Name = PlayerPrefs.GetString(player.Id + "_name");
		player.IsActive = PlayerPrefs.GetInt(player.Id + "_isActive");
		player.MagicToken = PlayerPrefs.GetString(player.Id + "_magicToken");
		player.Difficulty = PlayerPrefs.GetInt(player.Id + "_difficulty");
		player.Score = PlayerPrefs.GetInt(player.Id + "_score");
		player.Level = PlayerPrefs.GetString(player.Id + "_level");
		player.Time = PlayerPrefs.GetInt(player.Id + "_time");
		player.Gender = PlayerPrefs.GetInt(player.Id + "_gender");
		player.LastLevelSaved = PlayerPrefs.GetString(player.Id + "_lastLevelSaved");
		player.LevelData = PlayerPrefs.GetString(player.Id + "_levelData");
		player.InventoryItems = Utils.ConvertToStringArray(PlayerPrefs.GetString(player.Id + "_inventoryItems"),',');
		player.UnlockedLevels = Utils.ConvertToStringArray(PlayerPrefs.GetString(player.Id + "_unlockedLevels"),',');
		player.VisitedLevels = Utils.ConvertToStringArray(PlayerPrefs.GetString(player.Id + "_visitedLevels"),',');

		return player;
	}

	public void SavePlayerProfile(PlayerProfile player) {
		// A profile whose Id is negative or at or above TotalPlayers gets the next free slot and becomes
		// the active player. For example, with TotalPlayers 3 and Id -1, TotalPlayers becomes 4
		// and the profile is stored as Id 3. Any other Id overwrites that slot's keys.
		if(player.Id >= TotalPlayers || player.Id < 0) {
			// Id is changed on the passed object itself, so the caller sees the assigned slot
			// after the call.
			TotalPlayers++;
			player.Id = TotalPlayers -1;
			ActivePlayerId = player.Id;
		}

		Debug.Log("Saving player profile: " + player.Name);
		// Each suffix written here must match the one LoadPlayerProfile reads, or that field will
		// load as an empty string or 0.
		PlayerPrefs.SetString(player.Id + "_name", player.Name);
		PlayerPrefs.SetInt(player.Id + "_isActive", player.IsActive);
		PlayerPrefs.SetString(player.Id + "_magicToken", player.MagicToken);
		PlayerPrefs.SetInt(player.Id + "_score", player.Score);
		PlayerPrefs.SetString(player.Id + "_level", player.Level);
		PlayerPrefs.SetInt(player.Id + "_difficulty", player.Difficulty);
		PlayerPrefs.SetInt(player.Id + "_time", player.Time);
		PlayerPrefs.SetInt(player.Id + "_gender", player.Gender);
		PlayerPrefs.SetString(player.Id + "_lastLevelSaved", player.LastLevelSaved);
		PlayerPrefs.SetString(player.Id + "_levelData", player.LevelData);
		PlayerPrefs.SetString(player.Id + "_inventoryItems", Utils.ConvertToString(player.InventoryItems ,',') );
		PlayerPrefs.SetString(player.Id + "_unlockedLevels", Utils.ConvertToString(player.UnlockedLevels ,',') );
		PlayerPrefs.SetString(player.Id + "_visitedLevels", Utils.ConvertToString(player.VisitedLevels ,',') );
	}
	#endregion
}
