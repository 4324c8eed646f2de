/*
 * Runs one scripted hidden-object level: it loads the active player profile and a table of
 * scripted commands, then drives the level frame by frame. Update turns elapsed time into fixed
 * ticks. For each tick it starts DoGameflow and advances camera scrolling, screen effects, music
 * fades and item and menu animation; OnGUI handles clicks, drags and on-screen counters.
 * DoGameflow reads a flat array of ten-cell rows and runs the command named in each row's first
 * cell. Its shared cursor is gameFlowIdx for the row, gameFlowIdx2 for the step inside a
 * multi-step command and gameFlowCnt for the ticks left to wait. Update and OnGUI do nothing until
 * Start has set initialized.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GLScript : MonoBehaviour {
	// the script an all parameters
	public GLScript innerGL;
	/// <summary>
	/// Start, DoGameflow and SavePlayer go through this reference, so it must point at this
	/// component (InitializeVars sets it) before Start runs.
	/// </summary>
	public GLScript thisGL;
	public GameObject innerGC;
	public bool isInnerGL;
	public GOsScript Items;
	public GOsScript MenuItems;
	public GameObject cameraprefab;
	public GameObject pointsPrefab;
	public GUISkin itemNamesSkin;
	public GUISkin timeSkin;
	public GUISkin scoreSkin;
	public GUISkin componentsSkin;
	public GUISkin dialogSkin;
	public string levelName;
	/// <summary>
	/// Counts finished hidden-object rounds; step 5 of the HOG command raises it by one.
	/// </summary>
	public int roundNumber = 1;
	public bool cheatActive = false;
	public static Boolean startlevel = true;
	/// <summary>
	/// Static, so the value outlives the scene it was set in. The Return command stores it per
	/// player in PlayerPrefs, and a resumed SubGoTo reads it back.
	/// </summary>
	public static String returnValue = "";
	/// <summary>
	/// Kept in 1..3 and capped by maxSkillLevel when a HOG command starts a round.
	/// </summary>
	public int skillLevel = 1;
	/// <summary>
	/// This field and the next three are overwritten in Start from the profile difficulty, so
	/// values set in the inspector do not survive.
	/// </summary>
	public float hintReloadTime;
	public int maxSkillLevel;
	public int maxItemsToSearch;
	public float waitForItemHintTime;
	public string playerName = "Cian or Carina";
	public int playerGender;
	public int playerId = 0;
	/// <summary>
	/// The three hint states hold either an item name or "done". OnGUI sets the two crossfade
	/// states to "done" once that item is clicked successfully, and they are persisted per player
	/// by savePlayerPrefs.
	/// </summary>
	public string crossfadeHintState;
	public string crossfadeDoorHintState;
	public string bonusitemsHintState;
	public int[] itemsToSearchPerRound;
	public bool gameIsFinished;
	public bool innerSceneFinished;
	public bool doingInnerScene;
	public bool gameIsDisabled;
	public bool initialized;
	public int score;
	/// <summary>
	/// Whole seconds counted by Update since the current HOG round reset it to 0.
	/// </summary>
	public int time;
	/// <summary>
	/// Grows by 20 for every tick Update processes and is shown by DisplayTime and saved into the
	/// profile.
	/// </summary>
	public int timePlayed;
	/// <summary>
	/// Time.time of the last score or countdown reset; ResetValues sets it to 0.
	/// </summary>
	public float lastFoundTime;
	// The Blur/Twirl/Colorization vars
	public bool menuwasup;
	/// <summary>
	/// For each effect, Speed is the change applied per tick (its sign gives the direction, 0 means
	/// idle), Iterations is the current progress, and Cycle makes the effect bounce between its
	/// limits instead of stopping.
	/// </summary>
	public float blurSpeed = 0;
	public bool blurCycle = false;
	public float blurIterations = 0;
	public float twirlSpeed = 0;
	public bool twirlCycle = false;
	public float twirlIterations = 0;
	public float zoomSpeed = 0;
	public bool zoomCycle = false;
	public float zoomIterations = 0;
	public float vignetteSpeed = 0;
	public bool vignetteCycle = false;
	public float vignetteIterations = 0;
	public bool paused = false;
	/// <summary>
	/// Previous frame's paused value, kept so PausedChanged fires only on a change.
	/// </summary>
	public bool pausedOld = false;
	/// <summary>
	/// While true, Update and OnGUI skip all level work. It is cleared when the scene was started
	/// directly, after a serialized save, and by ResetGameStatus.
	/// </summary>
	public bool isLoading = true;
	public bool soundEvents = true;
	/// <summary>
	/// Horizontal scroll offset in level pixels; it equals the camera x position times 256, and
	/// level x minus camx gives screen x.
	/// </summary>
	public int camx = 0;
	/// <summary>
	/// Mouse position with y measured from the top of the screen (screenheight minus the Input
	/// value).
	/// </summary>
	private Vector2 actmousePosition;
	private Vector2 oldmousePosition;
	public GameObject back;
	/// <summary>
	/// Flat command table: row r occupies cells r*10 to r*10+9, cell 0 is the command and cells 1
	/// to 9 its parameters.
	/// </summary>
	public UnityScript.Lang.Array gameFlowItems = new UnityScript.Lang.Array();
	/// <summary>
	/// Current row of the command table.
	/// </summary>
	public int gameFlowIdx = 0;
	/// <summary>
	/// Step inside a multi-step command such as HOG, SubGoTo, ShowDialog or the translation pass of
	/// LEVELSTART. Every advance to a new row resets it to 0.
	/// </summary>
	public int gameFlowIdx2 = 0;
	/// <summary>
	/// Ticks still to wait before the current row runs; DoGameflow takes one off per pass and runs
	/// the row once it drops below 0.
	/// </summary>
	public int gameFlowCnt = 0;
	/// <summary>
	/// True while the body of a met If condition runs, so no second condition can interrupt it
	/// before EndIf.
	/// </summary>
	public bool executingCondition = false;
	/// <summary>
	/// Re-entry guard. DoGameflow is started every tick, and while this is set a new start returns
	/// at once.
	/// </summary>
	public bool executingDoGameflow = false;
	/// <summary>
	/// Cursor saved when a condition interrupts the flow; EndIf restores these three values.
	/// </summary>
	public int gameFlowIdxBackup = 0;
	public int gameFlowIdx2Backup = 0;
	public int gameFlowCntBackup = 0;
	/// <summary>
	/// When false, DoGameflow keeps running rows back to back within one call; when true, the call
	/// ends.
	/// </summary>
	public bool endGameflowLoop = false;
	public ActiontabScript Actiontab;
	public GameflowStrings stringTab;
	/// <summary>
	/// Translation-mode cursors: an item index for items and row indices for the rest, with -1
	/// meaning nothing left.
	/// </summary>
	public int actItemToTranslate = 0;
	public int actDialogToTranslate = 0;
	public int actTooltipToTranslate = 0;
	public int actButtonToTranslate = 0;
	public int actExtraToTranslate = 0;
	public int actSceneToTranslate = 0;
	/// <summary>
	/// An empty text hides the button. A press only latches the flag, which the translation steps
	/// in DoGameflow poll and clear.
	/// </summary>
	public String translationButtonText = "";
	public bool translationButtonPressed = false;
	public String previousButtonText = "";
	public bool previousButtonPressed = false;
	public bool loadingScene = false;
	public bool showingMap = false;
	/// <summary>
	/// Rolling buffer of the last six typed characters.
	/// </summary>
	private string cheatword = "";
	public String itemNamesTooltip = "";
	public String timeTooltip = "";
	public String scoreTooltip = "";
	/// <summary>
	/// Millisecond timestamp up to which ticks have been consumed; -1 until the first processed
	/// frame. FLastTickS does the same for whole seconds.
	/// </summary>
	private float FLastTick = -1;
	private float FLastTickS = -1;
	//Only for backwards compatibility during testing:
	private bool savePressed = false;
	private float savePressedTime;
	private bool loadPressed = false;
	private float loadPressedTime;
	// Music:
	public float musicFadespeed = 0;
	/// <summary>
	/// Mode for DoMusicFading; FadeOut hands over to FadeSwitchOff when the volume reaches 0.
	/// </summary>
	public int musicFademode = defs.NoFading;
	/// <summary>
	/// Relative music level in 0..1. The audio source volume is always musicSettingsVolume times
	/// this value.
	/// </summary>
	public float musicVolume = 1;
	public float musicSettingsVolume = 1;
	public bool ItemHitCheckOnPixelOnly;
	// For smooth pausing when saving or loading:
	bool inUpdate = false;
	bool inGUI = false;
	// HOG:
	public int itemsToSearch = -1;
	/// <summary>
	/// Passed to InitItemsToFindArray; the HOGSize command changes it and each finished round sets
	/// it back to 10.
	/// </summary>
	public int HOGSize = 10;
	/// <summary>
	/// Handshake: the HOG command sets it, and the next OnGUI builds the items-to-find array and
	/// clears it.
	/// </summary>
	public bool doInitItems = false;
	public bool MenubarKeepUp = false;
	// scorecounter:
	public bool showTimeAndScore = false;
	public float gameflowTimer = 0;
	// Music
	public String lastMusicCommand = "";
	// added scores:
	public float actScoreWaitTime = 0;
	public float deltaScoreWaitTime = 0.2f;



	/// <summary>
	/// True only when neither the map is shown nor a scene is being loaded.
	/// </summary>
	public bool printing () {
		return (showingMap == false) && (loadingScene == false);
	}

	/// <summary>
	/// Marks now as the time of the last find; AddScore and the start of each HOG round call it.
	/// </summary>
	public void ResetCountdown () {
		lastFoundTime = Time.time;
	}

	/// <summary>
	/// Looks the id up by its Utils.Hash value. If the dictionary is not loaded or has no entry,
	/// the id itself is returned, so untranslated text shows its key.
	/// </summary>
	public string GetTranslation(string id) {
		var result = id;	// if no translation is found use the id itself.
		var controller = TranslationController.GetInstance();
		if (controller.isLoaded) {
			TranslationEntry entry = controller.GetTranslationEntry(Utils.Hash(id));
			if(entry)
				result = entry.translatedText;
		} else {
			Debug.Log("Error on GetTranslation "+id+": TranslationController.GetInstance().isLoaded returned false");
		}
		return result;
	}


	/// <summary>
	/// Marks items named by other HOGForceToList rows of this level as excluded from the search
	/// list, except items already forced to appear. Items reserved for another round's forced list
	/// then cannot be drawn in the current round.
	/// </summary>
	public void setAllForeignForcedItemsToIgnore () {
		int ind = getLevelstartidx(levelName);
		// Each pass moves past the last row found and scans forward to the next HOGForceToList or
		// to LEVELEND.
		while (ind != -1) { // a item can be called accross levels 
			ind ++;
			while (((gameFlowItems[ind*10] as string) != "LEVELEND") && ((gameFlowItems[ind*10] as string) != "HOGForceToList")){
				ind ++;
			}
			if ((gameFlowItems[ind*10] as string) == "HOGForceToList") {
				Debug.Log("Found HOGForceList command: " + gameFlowItems[ind*10+1]);
				// Cells 1 to 9 of the row are item names; empty cells are skipped.
				for (int i=1; i<10; i++) {
					if ((gameFlowItems[ind*10+i] as string) != "") {
						if (Items.GOs[Items.GetItemindex(gfs(ind,i))].GetComponent<GOScript>().forcedToAppearInList == false) {
							Items.GOs[Items.GetItemindex(gfs(ind,i))].GetComponent<GOScript>().forcedToIgnoreInList = true;
							Debug.Log("Set to Ignorelist: " + Items.GOs[Items.GetItemindex(gfs(ind,i))].name);
						} else {
							Debug.Log("Found current forced Item: " + Items.GOs[Items.GetItemindex(gfs(ind,i))].name);
						}
					}
				}
			} else {
				// Reaching LEVELEND ends the search.
				ind = -1;
			}
		}
	}
	

	/// <summary>
	/// Returns the row of the LEVELSTART whose second cell equals levelName. If there is none, it
	/// logs and returns the row count: with 40 cells, rows 0 to 3 exist and 4 is returned.
	/// </summary>
	public int getLevelstartidx (string levelName) {
		int ind = 0;
		while ((ind*10 < gameFlowItems.length) && (((gameFlowItems[ind*10] as string) != "LEVELSTART") || ((gameFlowItems[ind*10+1] as string) != levelName))) {
			ind ++;
		}
		if (ind*10 >= gameFlowItems.length) Debug.Log("Level "+ levelName + " not found in Gameflow");
		return ind;
	}


	/// <summary>
	/// Places the cursor on the level's LEVELSTART with no wait. The first DoGameflow call takes
	/// gameFlowCnt from 0 to -1 and runs that row at once.
	/// </summary>
	public void setGameflowItemIdx (string levelName) {
		gameFlowIdx = getLevelstartidx(levelName);
		gameFlowCnt = 0;
		gameFlowIdx2 = 0;
	}


	/// <summary>
	/// Fills thisGL, Actiontab and stringTab from components on the same object and hands this
	/// script to the action table. Start, DoGameflow and the gfv/gfs helpers rely on these
	/// references.
	/// </summary>
	public void InitializeVars(string levName) {
		thisGL = (GLScript) GetComponent(typeof(GLScript));
		Actiontab = (ActiontabScript) GetComponent(typeof(ActiontabScript));
		Actiontab.initialize(thisGL);
		levelName = levName;
		stringTab = (GameflowStrings) GetComponent(typeof(GameflowStrings));
	}
	
	
	/// <summary>
	/// First every item's centrum box is reset to its own bounding box. Then, for each item naming
	/// another in centrumof, the named item's centrum box becomes this item's box shifted into the
	/// named item's coordinates.
	/// </summary>
	public void SetCentrumBoundingBoxes() {
		// set all to normal boundingbox
		int i;
		GOScript goscript = null;
		foreach (GameObject go in Items.GOs) {
			goscript = (GOScript) go.GetComponent(typeof(GOScript));
			goscript.centrumboundingboxx = goscript.boundingboxx;
			goscript.centrumboundingboxy = goscript.boundingboxy;
			goscript.centrumboundingboxb = goscript.boundingboxb;
			goscript.centrumboundingboxh = goscript.boundingboxh;
		}
		GOScript target;
		for (i=0 ; i < Items.GOs.Length ; i++) {
			goscript = (GOScript) Items.GOs[i].GetComponent(typeof(GOScript));
			if (goscript.centrumof != "") {
				target = (GOScript) Items.GOs[Items.GetItemindex(goscript.centrumof)].GetComponent(typeof(GOScript));
				if (target) {
					// Shift = difference of positions, minus half this item's width, plus half the
					// target's width, plus this box's offset. For source x 300, b 40, box x 5 and
					// target x 250, b 100: 300-250-20+50+5 = 85.
					target.centrumboundingboxx = (int) (goscript.position.x - target.position.x - goscript.b/2 + target.b/2 + goscript.boundingboxx);
					target.centrumboundingboxy = (int) (goscript.position.y - target.position.y - goscript.h/2 + target.h/2 + goscript.boundingboxy);
					target.centrumboundingboxb = goscript.boundingboxb;
					target.centrumboundingboxh = goscript.boundingboxh;
				}
			}
		}
	}

	public void saveReturnValue() {
		// The key is prefixed with the player id, so player 3 uses "3returnValue" and profiles do
		// not overwrite each other.
		PlayerPrefs.SetString(playerId + "returnValue", returnValue);
		Debug.Log("Set PlayerPref returnValue:" + returnValue);
	}
	
	public void loadReturnValue() {
		returnValue = PlayerPrefs.GetString(playerId + "returnValue");
		Debug.Log("Got PlayerPref returnValue:" + returnValue);
	}

	/// <summary>
	/// Stores the three hint states under player-prefixed keys, so each profile's tutorials are
	/// shown once.
	/// </summary>
	public void savePlayerPrefs() {
		PlayerPrefs.SetString(playerId + "crossfadeHintState", crossfadeHintState);
		Debug.Log("Set PlayerPref crossfadeHintState:" + crossfadeHintState);
		PlayerPrefs.SetString(playerId + "crossfadeDoorHintState", crossfadeDoorHintState);
		Debug.Log("Set PlayerPref crossfadeDoorHintState:" + crossfadeDoorHintState);
		PlayerPrefs.SetString(playerId + "bonusitemsHintState", bonusitemsHintState);
		Debug.Log("Set PlayerPref bonusitemsHintState:" + bonusitemsHintState);
	}
	
	public void loadPlayerPrefs() {
		// PlayerPrefs.GetString returns an empty string for a key never written, so a new player
		// starts with empty hint states.
		crossfadeHintState = PlayerPrefs.GetString(playerId + "crossfadeHintState");
		Debug.Log("Got PlayerPref crossfadeHintState:" + crossfadeHintState);
		crossfadeDoorHintState = PlayerPrefs.GetString(playerId + "crossfadeDoorHintState");
		Debug.Log("Got PlayerPref crossfadeDoorHintState:" + crossfadeDoorHintState);
		bonusitemsHintState = PlayerPrefs.GetString(playerId + "bonusitemsHintState");
		Debug.Log("Got PlayerPref bonusitemsHintState:" + bonusitemsHintState);
	}
	

	public void UpdateBrightness() {
		float brightness = Settings.GetInstance().Brightness;
		// A brightness of exactly 0 is treated as 0.5, and the light gets twice the value: 0.5
		// gives intensity 1.
		if (brightness == 0) brightness = 0.5f;
		Light light = Camera.main.gameObject.GetComponent("Light") as Light;
		light.intensity = brightness*2;
	}


	/// <summary>
	/// Maps exactly 0 to 0.5 and returns other values unchanged, so a setting of 0 plays at half
	/// volume rather than muted.
	/// </summary>
	public float CheckForZero(float v) {
		if (v != 0) return v;
		return 0.5f;
	}


	/// <summary>
	/// Re-applies the current settings. Update calls it every frame while paused, so changes made
	/// in a pause menu take effect at once. Each playing item, menu or background sound gets its
	/// own volume set again so the new settings are picked up.
	/// </summary>
	public void UpdateSettings() {
		GOScript goscript = null;
		UpdateBrightness();
		float musicvolume = CheckForZero(Settings.GetInstance().MusicVolume);
		float soundvolume = CheckForZero(Settings.GetInstance().SoundVolume);

		AudioSource a = Camera.main.gameObject.GetComponent("AudioSource") as AudioSource;
		// Music level = settings volume times the script's relative musicVolume.
		a.volume = musicvolume*musicVolume;

		int ind;
		for (ind=0 ; ind < Items.GOs.Length ; ind++) {
			goscript = (GOScript) Items.GOs[ind].GetComponent(typeof(GOScript));
			if (goscript.soundplaying()) goscript.setsoundvolume(goscript.volume);
		}
		for (ind=0 ; ind < MenuItems.GOs.Length ; ind++) {
			goscript = (GOScript) MenuItems.GOs[ind].GetComponent(typeof(GOScript));
			if (goscript.soundplaying()) goscript.setsoundvolume(goscript.volume);
		}
		goscript = (GOScript) back.GetComponent(typeof(GOScript));
		if (goscript.soundplaying()) goscript.setsoundvolume(goscript.volume);
	}

	/// <summary>
	/// Runs as a coroutine because it may wait for the translation dictionary; until it ends with
	/// initialized set, Update and OnGUI skip the level.
	/// </summary>
	IEnumerator Start() {
 		Debug.Log("Starting level "+levelName);
		if (!TranslationController.GetInstance().isLoaded) {
			Debug.Log("Loading Dictionary");
			TranslationController.GetInstance().sourceLanguage = "EN";
			TranslationController.GetInstance().targetLanguage = "EN";
			// Dictionary loading is awaited before any GetTranslation call below needs it.
			yield return TranslationController.GetInstance().StartCoroutine(TranslationController.GetInstance().LoadDictionary());
		}
		itemNamesTooltip = GetTranslation("Item names tooltip");
		timeTooltip = "";
		scoreTooltip = "";
		
		// load active player stuff:
		PlayerProfile activeProfile = null;
		activeProfile = Settings.GetInstance().ActivePlayerProfile;
		playerId = activeProfile.Id;
		score = activeProfile.Score;
		timePlayed = activeProfile.Time;
		playerGender = activeProfile.Gender;
		if (playerGender == PLAYER_GENDER.MALE) {
			playerName = "Cian";
		} else {
			playerName = "Carina";
		}		
		// Defaults for normal difficulty; difficulty 1 tightens them, so a later HOG command
		// asking for 20 items gets 15.
		hintReloadTime = 20;
		maxSkillLevel = 3;
		maxItemsToSearch = 100;
		waitForItemHintTime = 40;
		if (activeProfile.Difficulty == 1) {
			hintReloadTime = 10;
			maxSkillLevel = 1;
			maxItemsToSearch = 15;
			waitForItemHintTime = 20;
		}
		// The HOG command sets skillLevel again for each round; this value covers the time before
		// the first round.
		skillLevel = 2;
		if ((skillLevel < 1) || (skillLevel > 3)) skillLevel = 1;
		Debug.Log("Player ID: " + playerId);
		Debug.Log("Player Name: " + playerName);
		Debug.Log("Skill Level: " + skillLevel);
		loadPlayerPrefs();
		UpdateBrightness();

		// Loads the command table and puts the cursor on this level's LEVELSTART row.
		thisGL.gameFlowItems = Utils.LoadLevels("Gameflow"); // Gameflow lines of 10 entries each
		setGameflowItemIdx(levelName);
		thisGL.MenuItems.InitMenuitems();
		
		// Pre-start of Backgroundanimation:
		back.GetComponent<GOScript>().playsound("show");
		back.GetComponent<GOScript>().playsound("visible");
		
		// Reset Camera
		int new_camx = 0;
		
		// Camera goes back to the left edge (camx 0) at orthographic size 1.5, which HandleZooming
		// later changes.
		Vector3 camera_pos = Camera.main.transform.position;
		camera_pos.x = new_camx;
		Camera.main.transform.position = camera_pos;
		Camera.main.orthographicSize = 1.5f;

		// Vignetting starts off; its Out ramp and the Vignetting command later set its values
		// again.
		Vignetting vignetting = Camera.main.gameObject.GetComponent("Vignetting") as Vignetting;
		vignetting.enabled = false;
		
		vignetting.vignetteIntensity = 4.33f;
		vignetting.chromaticAberrationIntensity = 0f;
		vignetting.blurVignette = 0.69f;
		
		// Fadeoff:
		Fade cfade = Camera.main.gameObject.GetComponent("Fade") as Fade;
		cfade.fadeSpeed = 1;
		cfade.FadeIn();
		// initialized is set only when Items exists. When the scene was not started through the
		// scene loader, isLoading is cleared here so play can begin.
		if (thisGL.Items) {
			Items.Animate();
			initialized = true;			
			if (SceneLoader.GetInstance().notActive) {
				Debug.Log("isLoading disabled because scene has been started directly");
				isLoading = false;
			}
			Debug.Log("Init Successful");
			itemsToSearchPerRound = thisGL.Items.itspr;
		} else {
			Debug.Log("Error: Level "+ levelName+ " could not be initialized");
		}
	}


	/// <summary>
	/// Queues an info dialog and waits until AddDialogBox finishes.
	/// </summary>
	public IEnumerator ShowInfoDialog(string s) {
		DialogController dc = (DialogController) GetComponent(typeof(DialogController));
		dc.showSkipButton = false;
		if (dc) {
			yield return dc.StartCoroutine(dc.AddDialogBox("I", s));
		}
	}

	/// <summary>
	/// Spawns a floating points label at z 2000. Each label waits actScoreWaitTime before showing,
	/// and that time then grows by deltaScoreWaitTime, so AddScore's labels appear at 0, 0.15, 0.30
	/// seconds and so on.
	/// </summary>
	public PointsFontScript startScoreLabel(int x, int y, string title) {
		Vector3 pos;
		pos.z=2000;
		pos.x=x;
		pos.y=y;
		GameObject pf = (GameObject) Instantiate(pointsPrefab, pos, Quaternion.identity);
		((PointsFontScript) pf.GetComponent(typeof(PointsFontScript))).label = title;
		((PointsFontScript) pf.GetComponent(typeof(PointsFontScript))).waitTime = actScoreWaitTime;
		actScoreWaitTime += deltaScoreWaitTime;
		return (PointsFontScript) pf.GetComponent(typeof(PointsFontScript));
	}


	/// <summary>
	/// Unlocks this level in the profile's extras list and saves the profile.
	/// </summary>
	public void AddLevelToExtralist() {
		PlayerProfile profile = Settings.GetInstance().ActivePlayerProfile;
		profile.AddUnlockedLevel(levelName);
		Settings.GetInstance().SavePlayerProfile(profile);
	}
	
	/// <summary>
	/// Records this level as visited in the profile and saves it; Goto and Return call it before
	/// leaving.
	/// </summary>
	public void AddLevelToVisitedlist() {
		PlayerProfile profile = Settings.GetInstance().ActivePlayerProfile;
		profile.AddVisitedLevel(levelName);
		Debug.Log("Added Level to VisitedLevels List: " + levelName);
		Settings.GetInstance().SavePlayerProfile(profile);
		string[] visitedLevels = Settings.GetInstance().ActivePlayerProfile.VisitedLevels;
		Debug.Log("VisitedLevels returned " + visitedLevels);
	}
	

	/// <summary>
	/// Adds the points for scoreId and shows floating labels. It is a coroutine because the first
	/// bonus item found waits on a hint dialog before the score is added.
	/// </summary>
	public IEnumerator AddScore (Vector2 mousePosition, int scoreId) {
		// adds score and gives score-notifications (Image & sound)
		Debug.Log("AddScore had been called with scoreID "+scoreId);
		int yOffset = 40;
		int xOffset = 60;
		Vector3 pos;
		pos.z=2000;
		String scoreText = "";
		String scoreText2 = "";
		String scoreText3 = "";
		int scoreAdded = 0;
		PointsFontScript[] ps = new PointsFontScript[10];
		int i=0;
		for (i = 0 ; i < ps.Length ; i++) ps[i] = null;
		int psi=0;
		Vector2 unclampedPosition;
		Vector2 praisePosition;
		int l;
		DialogController dc = null;
		int random;
		GOScript hiddenitemIndicator = null;
		GOScript hiddenitemmover = null;
		
		// set mouse-position within screen
		mousePosition.x = mousePosition.x - camx;
		unclampedPosition = mousePosition;
		
		// Keeps labels inside the screen: with a screen width of 1024, x 1000 becomes 964 and x 30
		// becomes 60.
		if (mousePosition.y > globals.screenheight - yOffset) mousePosition.y = globals.screenheight - yOffset;
		if (mousePosition.x > globals.screenwidth - xOffset) mousePosition.x = globals.screenwidth - xOffset;
		if (mousePosition.x < xOffset) mousePosition.x = xOffset;
		
		// first calculate points-score:
		if (scoreId == defs.idSkillLevel1Item) {
			scoreAdded = defs.scoreSkillLevel1Item;
		} else if (scoreId == defs.idSkillLevel2Item) {
			scoreAdded = defs.scoreSkillLevel2Item;
		} else if (scoreId == defs.idSkillLevel3Item) {
			scoreAdded = defs.scoreSkillLevel3Item;
		} else if (scoreId == defs.idHiddenItem) {
			scoreAdded = defs.scoreHiddenItem;
		} else if (scoreId == defs.idInventoryItem) {
			scoreAdded = defs.scoreInventoryItem;
		} else if (scoreId == defs.idInventoryItemUsed) {
			scoreAdded = defs.scoreInventoryItemUsed;
		} else if (scoreId == defs.idBonusItem) {
			scoreText = GetTranslation("BONUS ITEM");
			// l is the number found so far: 10 bonus items with 7 left gives l = 3 and the text
			// "3/10".
			l = Items.countBonusitems() - Items.countBonusitemsToFind();
			scoreText2 =  MenuItems.bonusItemName + " " + l.ToString() + "/" + Items.countBonusitems().ToString();
			
			// Score-star-mover:
			hiddenitemIndicator = (GOScript) MenuItems.GOs[MenuItems.GetItemindex("bonusitemsstarOFF")].GetComponent(typeof(GOScript));
			hiddenitemmover = MenuItems.GetScript("foundbonusitemstar");
			hiddenitemmover.setPositionX(unclampedPosition.x);
			hiddenitemmover.setPositionY(globals.screenheight - unclampedPosition.y);
			hiddenitemmover.targetposition.x = MenuItems.bonusitemsStarTargetPos.x;
			hiddenitemmover.targetposition.y = MenuItems.bonusitemsStarTargetPos.y;
			hiddenitemmover.v.x = 0; hiddenitemmover.v.y=0;
			hiddenitemmover.a.x = 0; hiddenitemmover.a.y=0;
			hiddenitemmover.setVisible(true);
			hiddenitemmover.toMove=true;
			// When the last bonus item is found, the level is unlocked in extras and the indicator
			// swaps to its lit version; otherwise the indicator only spins and its tooltip is
			// updated.
			if (Items.countBonusitemsToFind() == 0) {
				scoreText3 = GetTranslation("Extra Unlocked");
				AddLevelToExtralist();
				hiddenitemIndicator.playsound("custom2");
				hiddenitemIndicator.setVisible(false);
				MenuItems.GetScript("bonusitemsstarON").setVisible(true);
				MenuItems.GetScript("bonusitemsstarON").Fadespeed=0.05f;
				MenuItems.GetScript("bonusitemsstarON").setFade(defs.FadeRotation);
			} else {
				hiddenitemIndicator.playsound("custom1");
				MenuItems.updateBonusitemsstarTooltip();
				hiddenitemIndicator.Fadespeed=0.05f;
				hiddenitemIndicator.setFade(defs.FadeRotation);
			}
			// The hint shows only for the first bonus item and only while this player's hint state
			// is not "done".
			if ((l == 1) && (bonusitemsHintState != "done")) {	// show hint on first item found:
				dc = (DialogController) GetComponent(typeof (DialogController));
				dc.showSkipButton = false;
				yield return dc.StartCoroutine(dc.AddDialogBox("I","You found a bonus item! You can optional try to find all 10 in a level to unlock features in the extras menu."));
				bonusitemsHintState = "done";
			}
			scoreAdded = defs.scoreBonusItem;
		} else if (scoreId == defs.idBonusItemAll) {
			scoreAdded = defs.scoreBonusItemAll;
		}
		// Resets the label stagger so this call's labels appear 0.15 seconds apart starting at
		// once.
		deltaScoreWaitTime = 0.15f;
		actScoreWaitTime = 0;
		psi = 0;
		// Labels stack upward by 20 pixels: the first at y+20, the second at y, the third at y-20.
		if (scoreText != "") {	// e.g. Bonus Item:
			ps[psi] = startScoreLabel((int) mousePosition.x,(int) (mousePosition.y+20), scoreText);
			psi++;
		}
		if (scoreText2 != "") {	// e.g. # missing:
			ps[psi] = startScoreLabel((int) mousePosition.x,(int) (mousePosition.y+20-psi*20), scoreText2);
			psi++;
		}
		if (scoreText3 != "") {	// Unlocked Text:
			ps[psi] = startScoreLabel((int) mousePosition.x,(int) (mousePosition.y+20-psi*20), scoreText3);
			psi++;
		}
		// A praise label and double points are given only while the menu timer is still running.
		if ((scoreAdded != 0) && (MenuItems.timertime > 0)){
			random = Convert.ToInt32(tools.rand(0, 4));
			scoreText = "---";
			switch (random) {
				case 0: scoreText = "Excellent!"; break;
				case 1: scoreText = "Very Fast!"; break;
				case 2: scoreText = "Very Good!"; break;
				default: scoreText = "Superb!"; break;
			}
			// Keeps the praise at least 6 pixels per character from each edge: "Superb!" has 7
			// characters, so l = 42.
			l = scoreText.Length * 6;
			praisePosition = mousePosition;
			if (praisePosition.x > globals.screenwidth - l) praisePosition.x = globals.screenwidth - l;
			if (praisePosition.x < l) praisePosition.x = l;
			ps[psi] = startScoreLabel((int) praisePosition.x,(int) (praisePosition.y+20-psi*20), GetTranslation(scoreText));
			psi++;
			scoreAdded = scoreAdded * 2;
		}
		// The score grows only here, after any hint dialog has been waited for, and the find
		// countdown restarts.
		score = score + scoreAdded;
		ResetCountdown();
	}
	


	/// <summary>
	/// Advances the blur by one tick. Iterations run from 0 to 100 and reach the effect as a
	/// quarter of that, 0 to 25.
	/// </summary>
	public void HandleBluring() {
		// Blurring handler:
		if (blurSpeed != 0) { // we want to do blurring
			Camera c = Camera.main;
			BlurEffect ce = (c.gameObject.GetComponent("BlurEffect") as BlurEffect);
			
			// start blur-effect if needed, speed should not be 0 at this point (check above)
			if (blurIterations == 0) ce.enabled = true;

			// The Blur command sets speed to 2000/ms: 1000 ms gives 2 per tick, reaching 100 after
			// 50 ticks.
			blurIterations = blurIterations + blurSpeed;
			if (blurIterations > 100) {	// end action
				blurIterations = 100;
				// At the top a cycle reverses direction; a one-way ramp stops with the effect left
				// on.
				if (blurCycle) blurSpeed = -blurSpeed; else blurSpeed = 0;
			}
			
			if (blurIterations <= 0) { // end action
				blurIterations = 0;
				// At the bottom a cycle reverses; otherwise the ramp stops and the effect is
				// switched off.
				if (blurCycle) blurSpeed = -blurSpeed; else {
					blurSpeed = 0;
					ce.enabled = false; // shut off blur-effect
				}
			}
			
			ce.iterations = (int) (blurIterations/4);
		}
	}
	
	/// <summary>
	/// Advances the vignette by one tick. Progress runs from 0 to 1 and scales three effect values
	/// together.
	/// </summary>
	public void HandleVignetting() {
		// Vignetting
		if (vignetteSpeed != 0) { // we want to do vinetting
			Camera c = Camera.main;
			Vignetting ce = (c.gameObject.GetComponent("Vignetting") as Vignetting);
			
			// start vignetting-effect if needed, speed should not be 0 at this point (check above)
			if (vignetteIterations == 0) ce.enabled = true;

			// The Vignetting command sets speed to 20/ms, so 1000 ms gives 0.02 per tick and 50
			// ticks to full.
			vignetteIterations = vignetteIterations + vignetteSpeed;
			if (vignetteIterations > 1) {	// end action
				vignetteIterations = 1;
				if (vignetteCycle) vignetteSpeed = -vignetteSpeed; else vignetteSpeed = 0;
			}
			
			if (vignetteIterations <= 0) { // end action
				vignetteIterations = 0;
				if (vignetteCycle) vignetteSpeed = -vignetteSpeed; else {
					vignetteSpeed = 0;
					ce.enabled = false; // shut off vignetting-effect
				}
			}
			
			// At full progress: intensity 14, chromatic aberration 130, blur 2.6.
			ce.vignetteIntensity = vignetteIterations*14;
			ce.chromaticAberrationIntensity = vignetteIterations*130;
			ce.blurVignette = vignetteIterations*2.6f;
		}
	}
	
	/// <summary>
	/// Advances the twirl by one tick over 0 to 100. A one-way ramp switches the effect off at
	/// either end, unlike blur, which stays on at the top.
	/// </summary>
	public void HandleTwirling() {
		// Twirling
		if (twirlSpeed != 0) { // we want to do twirling
			Camera c = Camera.main;
			TwirlEffect ce = (c.gameObject.GetComponent("TwirlEffect") as TwirlEffect);
			
			// start twirl-effect if needed, speed should not be 0 at this point (check above)
			if (twirlIterations == 0) ce.enabled = true;

			twirlIterations = twirlIterations + twirlSpeed;
			if (twirlIterations > 100) {	// end action
				twirlIterations = 100;
				if (twirlCycle) twirlSpeed = -twirlSpeed; else {
					twirlSpeed = 0;
					ce.enabled = false;
				}
			}
			if (twirlIterations <= 0) { // end action
				twirlIterations = 0;
				if (twirlCycle) twirlSpeed = -twirlSpeed; else {
					twirlSpeed = 0;
					ce.enabled = false; // shut off twirling-effect
				}
			}
			
			// Progress maps to an angle of 0 to 360 degrees.
			ce.angle = twirlIterations*3.6f;
		}
	}

	/// <summary>
	/// Changes the orthographic size by zoomSpeed each tick; a positive speed shrinks the view,
	/// which zooms in. The size is held between 0.01 and 15.
	/// </summary>
	public void HandleZooming() {
		// Zooming in & out:
		if (zoomSpeed != 0) { // we want to do zooming
			Camera c = Camera.main;
			
			// The Zoom command sets speed to 30/ms: 1000 ms gives 0.03 per tick, 1.5 over 50
			// ticks, which takes the starting size 1.5 down to the 0.01 floor.
			c.orthographicSize = c.orthographicSize - zoomSpeed;
			if (c.orthographicSize > 15) {	// end action
				c.orthographicSize = 15;
				if (zoomCycle) zoomSpeed = -zoomSpeed; else zoomSpeed = 0;					
			}
			if (c.orthographicSize <= 0.01f) { // end action
				c.orthographicSize = 0.01f;
				if (zoomCycle) zoomSpeed = -zoomSpeed; else zoomSpeed = 0;
			}
		}
	}

	/// <summary>
	/// Scrolls the camera when the mouse or the visible crosshairs sit in the left or right tenth
	/// of the screen, faster the deeper into that zone.
	/// </summary>
	public void HandleHorizontalScrolling (int mouseX) {
		// Horizontal scrolling
		// if cursor is on crosshairs, use its position instead of actual mouse position
		float d = globals.screenwidth / 10;
		int scrollspeed = 30;
		float scrollamount;
		GOScript crosshairs = (GOScript) MenuItems.GOs[MenuItems.GetItemindex("crosshairs")].GetComponent(typeof(GOScript));
		// The crosshairs are in level coordinates, so camx is subtracted to compare them with
		// screen positions.
		if (crosshairs.visible) mouseX = (int) (crosshairs.position.x-camx);
		
		if (mouseX < 0) mouseX = 0;
		if (mouseX > globals.screenwidth) mouseX = globals.screenwidth;
		Camera c = Camera.main;
		if (c) {
			// camx is read back from the camera each time, so moves made elsewhere are honoured.
			camx = (int) (c.transform.position.x * 256);  // Actual camx position
			
			if ((mouseX < d) && (camx > 0)) {
				// Speed grows toward the edge, up to 30 pixels per tick: with d 100 and the mouse
				// at 25, the camera moves 22.5 pixels (truncated when applied).
				scrollamount = (d-mouseX) / d * scrollspeed;
				camx = (int) (camx - scrollamount);
				if (camx < 0) camx = 0;
				
				float new_camx = camx / 256f;
				Vector3 camera_pos = c.transform.position;
				camera_pos.x = new_camx;
				c.transform.position = camera_pos;
			}
			
			// Right scrolling stops at levelWidth minus screen width, so the view never passes the
			// level's right edge.
			if ((mouseX > globals.screenwidth - d) && (camx < Items.levelWidth - globals.screenwidth)) {
				scrollamount = (d + mouseX - globals.screenwidth) / d * scrollspeed;
				camx = (int) (camx + scrollamount);
				if (camx > Items.levelWidth - globals.screenwidth) camx = Items.levelWidth - globals.screenwidth;
				
				float new_camx = camx / 256f;
				Vector3 camera_pos = c.transform.position;
				camera_pos.x = new_camx;
				c.transform.position = camera_pos;
			}
		}
	}
	

	/// <summary>
	/// Clamping to 0..1 lets DoMusicFading detect the end of a fade by exact equality.
	/// </summary>
	public void setmusicvolume(float value) {
		if (value < 0) value = 0;
		if (value > 1) value = 1;
		musicVolume = value;
		Camera.main.audio.volume = musicSettingsVolume*musicVolume;
	}

	/// <summary>
	/// Advances a music fade by one tick. A finished fade-out switches to FadeSwitchOff, and the
	/// third branch then stops the music in the same call and puts the volume back to 1 for the
	/// next track.
	/// </summary>
	public void DoMusicFading() {
		if ((musicFademode == defs.FadeIn) && (musicVolume < 1)) {
			setmusicvolume(musicVolume + musicFadespeed);
			if (musicVolume == 1) musicFademode = defs.NoFading;
		}
		if ((musicFademode == defs.FadeOut) && (musicVolume > 0)) {
			setmusicvolume(musicVolume - musicFadespeed);
			if (musicVolume == 0) musicFademode = defs.FadeSwitchOff;
		}
		if (musicFademode == defs.FadeSwitchOff) {
			Camera.main.audio.Stop();
			musicFademode = defs.NoFading;
			setmusicvolume(1);
		}		
	}
	

	/// <summary>
	/// Logs all ten cells of the current row and the wait before it runs.
	/// </summary>
	public void LogGameflow(int wait) {
		Debug.Log("Entered Gameflow Line "+gameFlowIdx+" / Step "+gameFlowIdx2+": "+gameFlowItems[gameFlowIdx*10+0]+" "+gameFlowItems[gameFlowIdx*10+1]+" "+gameFlowItems[gameFlowIdx*10+2]+" "+
		          gameFlowItems[gameFlowIdx*10+3]+" "+gameFlowItems[gameFlowIdx*10+4]+" "+gameFlowItems[gameFlowIdx*10+5]+" "+gameFlowItems[gameFlowIdx*10+6]+" "+
		          gameFlowItems[gameFlowIdx*10+7]+" "+gameFlowItems[gameFlowIdx*10+8]+" "+gameFlowItems[gameFlowIdx*10+9]+" (Order will be executed in "+wait+" cycles)");
	}
	
	/// <summary>
	/// Moves to the next non-empty row after a wait in milliseconds, converted at 20 ms per tick:
	/// 1000 gives 50 ticks, and anything from 1 to 19 gives 0 ticks but still ends the current
	/// DoGameflow call.
	/// </summary>
	public void NextGameflowItem(int wait) {
		gameFlowCnt = wait / 20;
		// Leaving an If row skips its body through EndIf; the body runs only later, when the
		// action table reports the condition met.
		if ((gameFlowItems[gameFlowIdx*10] as string) == "If") {
			while ((gameFlowIdx*10 < gameFlowItems.length) && ((gameFlowItems[gameFlowIdx*10] as string) != "EndIf")) gameFlowIdx ++;
			if ((gameFlowItems[gameFlowIdx*10] as string) != "EndIf") Debug.Log("Error parsing gameflow: If without EndIf statement");
		}
		gameFlowIdx ++;
		while ((gameFlowIdx*10 < gameFlowItems.length) && ((gameFlowItems[gameFlowIdx*10] as string) == "")) gameFlowIdx ++;
		
		gameFlowIdx2 = 0;
		
		// A wait of 0 lets DoGameflow run the next row within the same call; any other wait ends
		// the call and the wait counts down over later ticks.
		endGameflowLoop = wait != 0;
		
		LogGameflow(wait);
	}
	

	/// <summary>
	/// Returns the first row at or after the cursor that is not a ShowDialog, used to skip a chain
	/// of dialogs.
	/// </summary>
	public int GetGameflowNoDialogIdx() {
		int ind = gameFlowIdx;
		while ((ind*10 < gameFlowItems.length) && ((gameFlowItems[ind*10] as string) == "ShowDialog")) ind ++;
		if ((gameFlowItems[ind*10] as string) == "ShowDialog") Debug.Log("Error parsing gameflow: Found no command behind ShowDialog statements");
		return ind;
	}
	
	/// <summary>
	/// Scans every row for a Label with this name. If several match, the last one wins, and -1 is
	/// returned when none do.
	/// </summary>
	public int GetGameflowJumpTargetIdx(string label) {
		int targetIdx = -1;
		if (gameFlowItems.length > 0) {
			for (int i=0; i < (gameFlowItems.length/10); i++) {
				if (((gameFlowItems[i*10] as string) == "Label") && ((gameFlowItems[i*10+1] as string) == label)) targetIdx = i;
			}
		}
		if (targetIdx == -1) Debug.Log("Error in parsing gameflow: Label " + label + " not found");
		return targetIdx;
	}
	
	/// <summary>
	/// Jumps to a row with no wait and keeps the loop running, so the target executes in the same
	/// call.
	/// </summary>
	public void SetGameflowItem(int Idx) {
		gameFlowIdx = Idx;
		gameFlowCnt = 0;
		gameFlowIdx2 = 0;
		endGameflowLoop = false;
		
		LogGameflow(0);
	}
	
	/// <summary>
	/// Moves to the next step of the same row after the given wait, using the same 20 ms tick
	/// conversion.
	/// </summary>
	public void NextGameflowItemstep(int wait) {
		gameFlowCnt = wait / 20;
		gameFlowIdx2 = gameFlowIdx2 + 1;	
		
		endGameflowLoop = wait != 0;

		LogGameflow(wait);
	}
	
	/// <summary>
	/// Ends the current call with a count of 0. The next call takes it to -1 and runs the same row
	/// and step again, which is how steps poll for a state change.
	/// </summary>
	public void SetWaiting() {
		gameFlowCnt = 0;
		endGameflowLoop = true;
	}
	
	/// <summary>
	/// Reads a cell as a variable name. A cell "&gt;x" becomes "x", or x's value when x is a string
	/// variable, and other cells are returned as written. A lone "&gt;" is too short to be treated
	/// as a reference.
	/// </summary>
	public string gfv (int idx, int parameterPosition) {
		string result = gameFlowItems[idx*10 + parameterPosition] as string;
		if (result.Length > 1) {
			if (result.Substring(0,1) == ">") {
				result = result.Substring(1,result.Length-1);
				if (stringTab.variableInList(result)) result = stringTab.getValue(result);
			}
		}
		return result;
	}

	public string gfv (int parameterPosition) {
		return gfv(gameFlowIdx, parameterPosition);
	}	
	
	/// <summary>
	/// Reads a cell as a value: like gfv, but the result is looked up once more. If x holds "y" and
	/// y holds "z", a cell "&gt;x" gives "z", and a plain cell "y" gives "z" while gfv gives "y".
	/// </summary>
	public string gfs (int idx, int parameterPosition) {
		string result = gameFlowItems[idx*10 + parameterPosition] as string;
		if (result.Length > 1) {
			if (result.Substring(0,1) == ">") {
				result = result.Substring(1,result.Length-1);
				if (stringTab.variableInList(result)) result = stringTab.getValue(result);
			}
		}
		if (stringTab.variableInList(result)) result = stringTab.getValue(result);
		return result;
	}	

	public string gfs (int parameterPosition) {
		return gfs(gameFlowIdx, parameterPosition);
	}
	

	/// <summary>
	/// Moves the item cursor one step forward or back to the next visible item that is a list item
	/// or a bonus item.
	/// </summary>
	public void GetNextItemToTranslate(bool forward) {
		if (forward) actItemToTranslate++; else actItemToTranslate--;
		
		while ((actItemToTranslate < Items.GOs.Length) && (actItemToTranslate >= 0) &&
		       ((!Items.GOs[actItemToTranslate].GetComponent<GOScript>().isListItem(false) &&
		         !Items.GOs[actItemToTranslate].GetComponent<GOScript>().bonusitem) ||
		        !Items.GOs[actItemToTranslate].GetComponent<GOScript>().visible)) {
			if (forward) actItemToTranslate++; else actItemToTranslate--;
		}
		
		// Running past either end leaves -1, which the translation steps treat as finished.
		if (actItemToTranslate >= Items.GOs.Length) actItemToTranslate = -1;
		if (actItemToTranslate < -1) actItemToTranslate = -1;
	}

	/// <summary>
	/// Finds the next ShowDialog row before LEVELEND, or -1 when none is left.
	/// </summary>
	public void GetNextDialogToTranslate() {
		actDialogToTranslate++;

		while (((gameFlowItems[actDialogToTranslate*10] as string) != "LEVELEND") &&
		       ((gameFlowItems[actDialogToTranslate*10] as string) != "ShowDialog")) {
			actDialogToTranslate++;
		}
		
		if ((gameFlowItems[actDialogToTranslate*10] as string) != "ShowDialog") actDialogToTranslate = -1;
	}

	/// <summary>
	/// Button rows are recognised by "ButtonPressed" in cell 1; the text to translate sits in cell
	/// 6.
	/// </summary>
	public void GetNextButtonToTranslate() {
		actButtonToTranslate++;
		
		while (((gameFlowItems[actButtonToTranslate*10] as string) != "LEVELEND") &&
		       ((gameFlowItems[actButtonToTranslate*10+1] as string) != "ButtonPressed")) {
			actButtonToTranslate++;
		}
		
		if ((gameFlowItems[actButtonToTranslate*10+1] as string) != "ButtonPressed") actButtonToTranslate = -1;
	}

	/// <summary>
	/// Finds the next ShowTooltip row before LEVELEND, or -1.
	/// </summary>
	public void GetNextTooltipToTranslate() {
		actTooltipToTranslate++;

		while (((gameFlowItems[actTooltipToTranslate*10] as string) != "LEVELEND") &&
		       ((gameFlowItems[actTooltipToTranslate*10] as string) != "ShowTooltip")) {
			actTooltipToTranslate++;
		}
		
		if ((gameFlowItems[actTooltipToTranslate*10] as string) != "ShowTooltip") actTooltipToTranslate = -1;
	}

	/// <summary>
	/// Extra translations are searched over the whole table from row 0, stopping at GAMEEND or at
	/// the end of the array.
	/// </summary>
	public void GetNextExtraToTranslate() {
		actExtraToTranslate++;
		
		while ((actExtraToTranslate*10 < gameFlowItems.length) && ((gameFlowItems[actExtraToTranslate*10] as string) != "GAMEEND") &&
		       ((gameFlowItems[actExtraToTranslate*10] as string) != "Translate")) {
			actExtraToTranslate++;
		}
		
		if ((gameFlowItems[actExtraToTranslate*10] as string) != "Translate") actExtraToTranslate = -1;
	}

	/// <summary>
	/// Finds the next LEVELSTART before GAMEEND, so the translation pass can walk scene by scene.
	/// </summary>
	public void GetNextSceneToTranslate() {
		actSceneToTranslate++;
		
		while (((gameFlowItems[actSceneToTranslate*10] as string) != "GAMEEND") &&
		       ((gameFlowItems[actSceneToTranslate*10] as string) != "LEVELSTART")) {
			actSceneToTranslate++;
		}
		
		if ((gameFlowItems[actSceneToTranslate*10] as string) != "LEVELSTART") actSceneToTranslate = -1;
	}
	

	/// <summary>
	/// Draws the skip and previous buttons used in translation mode at fixed screen rectangles; a
	/// press only latches a flag for DoGameflow to poll.
	/// </summary>
	public void doTranslationButtons(GUISkin skin) {
		if (translationButtonText != "") {
			GUI.skin = skin;
			if (Components.Button(new Rect(700,700,280,50), translationButtonText)) {
				translationButtonPressed = true;
			}
		}
		if (previousButtonText != "") {
			GUI.skin = skin;
			if (Components.Button(new Rect(400,700,280,50), previousButtonText)) {
				previousButtonPressed = true;
			}
		}
	}
	

	/// <summary>
	/// Ends the game: saves the profile with a fixed end-marker level name and loads the main menu.
	/// Raising executingDoGameflow makes any DoGameflow call that starts while it is set return
	/// without running.
	/// </summary>
	public void ExitGameflow () {
		PlayerProfile activeprofile = null;

		executingDoGameflow = true;
		
		activeprofile = Settings.GetInstance().ActivePlayerProfile;
		activeprofile.Level = "ZAAA_Game_Done";
		Settings.GetInstance().SavePlayerProfile(activeprofile);

		SceneLoader.GetInstance().StartCoroutine(SceneLoader.GetInstance().LoadScene("A002_MainMenu"));
	}

	/// <summary>
	/// Leaves an extras level for the main menu without touching the profile.
	/// </summary>
	public void ExitGameflowExtra () {
		executingDoGameflow = true;
		SceneLoader.GetInstance().StartCoroutine(SceneLoader.GetInstance().LoadScene("A002_MainMenu"));
	}

	/// <summary>
	/// Writes score, play time, inventory and hint states. An empty newScene keeps the profile's
	/// current level.
	/// </summary>
	public void SavePlayer (string newScene) {
		PlayerProfile activeprofile = null;

		activeprofile = Settings.GetInstance().ActivePlayerProfile;
		if (newScene != "") activeprofile.Level = newScene;
		activeprofile.Score = score;
		activeprofile.Time = timePlayed;
		activeprofile.InventoryItems = thisGL.MenuItems.inventorylist.GetItemlist();
		Settings.GetInstance().SavePlayerProfile(activeprofile);
		savePlayerPrefs();
	}

	/// <summary>
	/// In normal play the profile is saved with the target scene before loading; in extras mode
	/// nothing is saved and the main menu is loaded.
	/// </summary>
	public void GotoScene (string sceneName) {
		executingDoGameflow = true;
		if (!Settings.GetInstance().IsExtra) {
			SavePlayer(sceneName);
			SceneLoader.GetInstance().StartCoroutine(SceneLoader.GetInstance().LoadScene (sceneName));
		} else {
			ExitGameflowExtra();
		}
	}

	/// <summary>
	/// An empty name returns the camera's default audio source. Any other name searches the
	/// camera's sources and returns the last one whose priority equals the value checked, or null.
	/// </summary>
	public AudioSource GetAudiosource (string s) {
		AudioSource a = null;
		if (s == "") {
			a = Camera.main.gameObject.audio;	// return default camera-main-audiosource
		} else { // search with mentioned name:
			Component[] comp = Camera.main.gameObject.GetComponents(typeof(AudioSource));
			Debug.Log("Found Audiosources:"+comp.Length);
			foreach (Component c in comp) {
				AudioSource acomp = c as AudioSource;
				if (acomp.priority == 129) {
					a = acomp;
					Debug.Log("Found Audiosource with priority:"+acomp.priority);
				}
			}
		}
		return a;
	}

	public void SetMusic (string audioname, string audiosourcename) {
		// Only commands for the default source are remembered, so ResetValues can replay the
		// current music after a load.
		if (audiosourcename == "") lastMusicCommand = audioname;
		AudioSource a = GetAudiosource(audiosourcename);
		if (a) {
			if (audioname == "Off") {
				a.Stop();
			} else {
				AudioClip ac = null;
				MusicScript ms = Camera.main.gameObject.GetComponent("MusicScript") as MusicScript;
				// An unknown name leaves ac null, so nothing is started and the message is logged.
				switch (audioname) {
				case "1": ac = ms.music1; break;
				case "2": ac = ms.music2; break;
				case "3": ac = ms.music3; break;
				case "3b": ac = ms.music3b; break;
				case "4": ac = ms.music4; break;
				case "InChurch": ac = ms.musicInChurch; break;
				case "InChurch2": ac = ms.musicInChurch2; break;
				case "End": ac = ms.musicEnd; break;
				case "EndStrings": ac = ms.musicEndStrings; break;
				case "Grendel": ac = ms.musicGrendel; break;
				case "Next1": ac = ms.musicNext1; break;
				case "Next2": ac = ms.musicNext2; break;
				case "Next3": ac = ms.musicNext3; break;
				case "Next4": ac = ms.musicNext4; break;
				case "Next5": ac = ms.musicNext5; break;
				case "Next6": ac = ms.musicNext6; break;
				case "Next7": ac = ms.musicNext7; break;
				case "Theme": ac = ms.musicTheme; break;
				}
				// A clip that is already playing is left alone, so repeating a Music command does
				// not restart looping music.
				if ((ac) && ((ac != a.clip) || (!a.isPlaying))) { // start only if not playing already (optimal for cyclical music):
					a.Stop();
					a.clip = ac;
					musicSettingsVolume = CheckForZero(Settings.GetInstance().MusicVolume);
					musicVolume = 1;
					a.volume = musicSettingsVolume*musicVolume;
					a.Play();
				} else {
					Debug.Log("Audio not started (probably because its playing already): "+ac);
				}
			}
		} else Debug.Log("Audiosource not found!");
	}

	/// <summary>
	/// Runs the command table from the cursor. Update starts it once per tick, and it runs rows
	/// until one waits, polls or stops the flow.
	/// </summary>
	public IEnumerator DoGameflow () {
		DialogController dc = null;

		// A call that yields on a dialog keeps the guard set, so the starts from later ticks
		// return at once until it resumes and finishes.
		if (!executingDoGameflow) {	// do not run the gameflow twice at the same time
			executingDoGameflow = true;
			endGameflowLoop = false;
			float wait = 0;

			while (endGameflowLoop != true) {
			
				// do timing:
				if (!executingCondition) { // do not move or change anything right now, just prepare action-map
					// Conditions are checked on every pass unless one is already running. A met If
					// saves the cursor and jumps to the row after it, and EndIf later restores the
					// cursor.
					int conditionIdx = Actiontab.conditionmet();
					if (conditionIdx > -1) {	// do dynamic change (action-map)
						executingCondition = true;
						gameFlowIdxBackup = gameFlowIdx;
						gameFlowIdx2Backup = gameFlowIdx2;
						gameFlowCntBackup = gameFlowCnt;
						Debug.Log("SetGameflowItem(conditionmet+1);");
						SetGameflowItem(conditionIdx+1);
					}
				}

				// The count is below 0 here only after an unknown command, Exit, Goto, Return or a
				// negative Wait, since these end the call with a negative count. The flow then
				// stays put until a condition repositions it.
				if (gameFlowCnt < 0) {
					endGameflowLoop = true;				// infinite waiting
				} else {
					gameFlowCnt = gameFlowCnt - 1; //gameFlowCounter runs in steps of 20ms
					if (gameFlowCnt < 0) {
				
						// The current command is cell 0 of the current row; nextAction, the
						// command of the following row, lets ShowDialog chain dialogs.
						String currentAction = gfs(0);
						// The dialog skip button is only kept on while dialogs run.
						if (currentAction != "ShowDialog") ((DialogController) GetComponent(typeof(DialogController))).showSkipButton = false;
						String nextAction = gfs(gameFlowIdx+1, 0);

						switch (currentAction) {
						// In normal play LEVELSTART only loads the inventory and moves on. In
						// translation mode it becomes a state machine on gameFlowIdx2 that shows
						// every translatable text of the level in turn.
						case "LEVELSTART":
							switch (gameFlowIdx2) {
							case 0:
								Debug.Log ("Starting level: "+gameFlowItems[gameFlowIdx*10+1]);
								PlayerProfile activeprofile = Settings.GetInstance().ActivePlayerProfile;
								gameflowTimer = Time.time;
								thisGL.MenuItems.inventorylist.SetItemlist(activeprofile.InventoryItems);
								Debug.Log("Loaded Inventory from activeProfile");

								if (TranslationController.GetInstance().inTranslation) {
									Debug.Log("TRANSLATION MODE");
									Debug.Log("Checking "+Items.GOs.Length+" Items, if they should be invisible or visible for translation mode");
									// Translation mode shows list items, hidden items and the
									// first bonus item of each set, and hides everything else.
									for (int i=0 ; i < Items.GOs.Length ; i++) {
										Items.GOs[i].GetComponent<GOScript>().setVisible(true);
										if (!Items.GOs[i].GetComponent<GOScript>().isListItem(false)) {
											Debug.Log("Switching Off "+Items.GOs[i].name);
											Items.GOs[i].GetComponent<GOScript>().setVisible(false);
											Items.GOs[i].GetComponent<GOScript>().fadeonmouseover = false;
										}
										if (Items.GOs[i].GetComponent<GOScript>().visible == false && Items.GOs[i].GetComponent<GOScript>().hiddenitem > -1) {
											Debug.Log("Switching On hidden Item "+Items.GOs[i].name);
											Items.GOs[i].GetComponent<GOScript>().setVisible(true);
										}
										// A bonus item whose name does not end in a digit is made
										// visible.
										if (Items.GOs[i].GetComponent<GOScript>().bonusitem == true && tools.isNumber(Items.GOs[i].name.Substring((Items.GOs[i].name).Length-1,1)) == false) {
											Debug.Log("Switching On first Bonus Item "+Items.GOs[i].name);
											Items.GOs[i].GetComponent<GOScript>().setVisible(true);
										}
									}
									// Cursors start just before their first candidate: items at -1
									// so the first forward step gives 0, table searches at the
									// LEVELSTART row, and extras at row 0.
									actItemToTranslate = -1;
									actDialogToTranslate = gameFlowIdx;
									actButtonToTranslate = gameFlowIdx;
									actTooltipToTranslate = gameFlowIdx;
									actSceneToTranslate = gameFlowIdx;
									actExtraToTranslate = 0;
									gameFlowIdx2 = 100;
									SetWaiting();
								} else {
									NextGameflowItem(0);
								}
								break;
								
							// Only the home level adds the extra-translations phase before the
							// items phase.
							case 100:
								if (levelName == "AAAA_Player_Home") {
									gameFlowIdx2 = 110;
								} else {
									gameFlowIdx2 = 1000;
								}
								SetWaiting();
								break;
							// Each phase has the same shape: a setup step, a step that shows the
							// next entry and moves on, and a polling step that returns to the show
							// step once the dialog is empty, or skips the phase when the button is
							// pressed.
							case 110:
								SetWaiting();
								translationButtonPressed = false;
								translationButtonText = "Skip Extra Translations";
								NextGameflowItemstep(0);
								break;
							// Shows the next extra text, then moves to step 112 to wait for it to
							// be dismissed.
							case 111:
								GetNextExtraToTranslate();
								if (actExtraToTranslate > -1) {
									dc = (DialogController) GetComponent(typeof(DialogController));
									if (dc) {
										yield return dc.StartCoroutine(dc.AddDialogBox("",gfs(actExtraToTranslate,1)));
									}
									NextGameflowItemstep(0);
								} else {
									gameFlowIdx2 = 1000;
									SetWaiting();
								}
								break;
							case 112:
								SetWaiting();
								dc = (DialogController) GetComponent(typeof(DialogController));
								if ((dc) && (dc.isEmpty)) gameFlowIdx2 = 111;
								if (translationButtonPressed) {
									gameFlowIdx2 = 1000;
									((DialogController) GetComponent(typeof(DialogController))).Skip();
								}
								break;
								
							// Sets up the item phase with its skip and previous buttons.
							case 1000:
								SetWaiting();
								translationButtonPressed = false;
								translationButtonText = "Skip Item Translations";
								previousButtonPressed = false;
								previousButtonText = "Previous Item";
								gameFlowIdx2 = 1;
								break;
							// Shows the item's translation key (level name, "_$_", item name),
							// puts the crosshairs on the item and makes overlapping items
							// transparent.
							case 1:
								GetNextItemToTranslate(true);
								if (actItemToTranslate > -1) {
									dc = (DialogController) GetComponent(typeof(DialogController));
									if (dc) {
										Debug.Log("Translating "+Items.GOs[actItemToTranslate].name);
										yield return dc.StartCoroutine(dc.AddDialogBox("", levelName + "_$_" + Items.GOs[actItemToTranslate].name));
										MenuItems.fadestate = 100;
										GOScript crosshairs = (GOScript) MenuItems.GOs[MenuItems.GetItemindex("crosshairs")].GetComponent(typeof(GOScript));
										Vector2 pos = ((GOScript) Items.GOs[actItemToTranslate].GetComponent(typeof(GOScript))).getSolidPos2();
										crosshairs.setPositionY(pos.y);
										crosshairs.setPositionX(pos.x);
										MenuItems.SwitchOn("crosshairs");
										crosshairs.setTp(0.1f);
										Items.MakeOverlappingItemsTransparent(actItemToTranslate);
									}
		 							NextGameflowItemstep(0);
								} else {
									gameFlowIdx2 = 10;
									SetWaiting();
								}
								break;
							case 2:
								SetWaiting();
								dc = (DialogController) GetComponent(typeof(DialogController));
								if ((dc) && (dc.isEmpty)) gameFlowIdx2 = 1;
								if (translationButtonPressed) {
									gameFlowIdx2 = 10;
									((DialogController) GetComponent(typeof(DialogController))).Skip();
								}
								// Going back two steps and then forward once in step 1 gives a net
								// move of one: from item 7, with items 5 and 6 eligible, the
								// cursor goes to 5 and step 1 shows 6.
								if (previousButtonPressed) {
									previousButtonPressed = false;
									GetNextItemToTranslate(false);
									GetNextItemToTranslate(false);
									gameFlowIdx2 = 1;
									((DialogController) GetComponent(typeof(DialogController))).Skip();
								}
								break;
							case 10:
								translationButtonPressed = false;
								translationButtonText = "Skip Dialog Translations";
								previousButtonPressed = false;
								previousButtonText = "";
								MenuItems.SwitchOff("crosshairs");
		 						NextGameflowItemstep(0);
								break;
							// Dialog rows carry the speaker in cell 1 and the text in cell 2.
							case 11:
								GetNextDialogToTranslate();
								if (actDialogToTranslate > -1) {
									dc = (DialogController) GetComponent(typeof(DialogController));
									if (dc) {
										yield return dc.StartCoroutine(dc.AddDialogBox(gfs(actDialogToTranslate,1), gfs(actDialogToTranslate,2)));
									}
		 							NextGameflowItemstep(0);
								} else {
									gameFlowIdx2 = 20;
									SetWaiting();
								}
								break;
							case 12:
								SetWaiting();
								dc = (DialogController) GetComponent(typeof(DialogController));
								if ((dc) && (dc.isEmpty)) gameFlowIdx2 = 11;
								if (translationButtonPressed) {
									gameFlowIdx2 = 20;
									((DialogController) GetComponent(typeof(DialogController))).Skip();
								}
								break;
							case 20:
								SetWaiting();
								translationButtonPressed = false;
								translationButtonText = "Skip Button Translations";
								Debug.Log("Dialogs done");
		 						NextGameflowItemstep(0);
								break;
							// Button text comes from cell 6 of the ButtonPressed row.
							case 21:
								GetNextButtonToTranslate();
								if (actButtonToTranslate > -1) {
									dc = (DialogController) GetComponent(typeof(DialogController));
									if (dc) {
										yield return dc.StartCoroutine(dc.AddDialogBox("", gfs(actButtonToTranslate,6)));
									}
		 							NextGameflowItemstep(0);
								} else {
									gameFlowIdx2 = 30;
									SetWaiting();
								}
								break;
							case 22:
								SetWaiting();
								dc = (DialogController) GetComponent(typeof(DialogController));
								if ((dc) && (dc.isEmpty)) gameFlowIdx2 = 21;
								if (translationButtonPressed) {
									gameFlowIdx2 = 30;
									((DialogController) GetComponent(typeof(DialogController))).Skip();
								}
								break;
							case 30:
								translationButtonPressed = false;
								translationButtonText = "Skip Tooltip translations & Save";
								MenuItems.SwitchOff("crosshairs");
		 						NextGameflowItemstep(0);
								break;
							// Tooltip text is cell 2 of the ShowTooltip row.
							case 31:
								GetNextTooltipToTranslate();
								if (actTooltipToTranslate > -1) {
									dc = (DialogController) GetComponent(typeof(DialogController));
									if (dc) {
										yield return dc.StartCoroutine(dc.AddDialogBox("", gfs(actTooltipToTranslate,2)));
									}
		 							NextGameflowItemstep(0);
								} else {
									gameFlowIdx2 = 90;
									SetWaiting();
								}
								break;
							case 32:
								SetWaiting();
								dc = (DialogController) GetComponent(typeof(DialogController));
								if ((dc) && (dc.isEmpty)) gameFlowIdx2 = 31;
								if (translationButtonPressed) {
									gameFlowIdx2 = 90;
									((DialogController) GetComponent(typeof(DialogController))).Skip();
								}
								break;
							// Saves the dictionary, then loads the next level's scene to continue
							// translating, or leaves the game when no LEVELSTART is left; step 91
							// just waits for the load.
							case 90:
								SetWaiting();
								translationButtonPressed = false;
								translationButtonText = "";
								Debug.Log("Buttons done");
								yield return TranslationController.GetInstance().StartCoroutine(TranslationController.GetInstance().SaveDictionary());
								GetNextSceneToTranslate();
								if (actSceneToTranslate > -1) {
									GotoScene(gfs(actSceneToTranslate,1));
									NextGameflowItemstep(0);
								} else {
									ExitGameflow();
									NextGameflowItemstep(0);
								}
								break;
							case 91:
								SetWaiting();
								Debug.Log("Scene done, loading next Scene");
								break;
							}
							break;
							
						// Restarts the flow timer without waiting.
						case "ResetTimer": 
							gameflowTimer = Time.time;
							NextGameflowItem(0);
							break;
							
						// Any parameter other than "Off" switches pixel-only hit checks on.
						case "ItemHitCheckOnPixelOnly": 
							ItemHitCheckOnPixelOnly = (gfs(1) != "Off");
							NextGameflowItem(0);
							break;

						case "Crosshairs":
							MenuItems.CrosshairsEnabled = (gfs(1) != "Off");
							NextGameflowItem(0);
							break;

						case "BonusHints":
							MenuItems.BonusHintsEnabled = (gfs(1) != "Off");
							NextGameflowItem(0);
							break;	
						
						// Sets the size passed to the next round's item array; the end of each HOG
						// round sets it back to 10.
						case "HOGSize":
							HOGSize = int.Parse(gfs(1));
							NextGameflowItem(0);
							break;
							
						case "AddToExtralist":
							AddLevelToExtralist();
							NextGameflowItem(0);
							break;
							
						// Cells 1 to 4 are x, y, width and height; -1 leaves a value unchanged.
						case "SetDialogBounds":
							if (float.Parse(gfs(1)) != -1) ((DialogController) GetComponent(typeof(DialogController))).bounds.x = float.Parse(gfs(1));
							if (float.Parse(gfs(2)) != -1) ((DialogController) GetComponent(typeof(DialogController))).bounds.y = float.Parse(gfs(2));
							if (float.Parse(gfs(3)) != -1) ((DialogController) GetComponent(typeof(DialogController))).bounds.width = float.Parse(gfs(3));
							if (float.Parse(gfs(4)) != -1) ((DialogController) GetComponent(typeof(DialogController))).bounds.height = float.Parse(gfs(4));
							NextGameflowItem(0);
							break;
							
						case "SetDialogSkipbutton":
							((DialogController) GetComponent(typeof(DialogController))).skipButtonName = GetTranslation(gfs(1));
							NextGameflowItem(0);
							break;
							
						case "SetCursor":
							MenuItems.SetCursor(gfs(1));
							NextGameflowItem(0);
							break;

						case "ClearCursor":
							MenuItems.ClearCursor();
							NextGameflowItem(0);
							break;

						// Simulates a click on the named item with a zero position and no dragged
						// item; an unknown name is skipped.
						case "Click":
							int idx = Items.GetItemindex(gfs(1));
							if (idx > -1) {
								Debug.Log("Click onto item "+gfs(1));
								Items.Click(idx, new Vector2(0,0), "");
							}
		 					NextGameflowItem(0);
							break;
							
						case "NoFoundeffectGFX":
							MenuItems.noFoundeffectGFX = true;
							NextGameflowItem(0);
							break;
							
						case "NoMouseDeactivator":
							MenuItems.noMouseDeactivator = true;
							NextGameflowItem(0);
							break;
							
						case "SetShader":
							GOScript goscript = Items.GetScript(gfs(1));
							if (goscript) goscript.setShader(gfs(2));
							NextGameflowItem(0);
							break;
							
						case "SepiaTone":
							Camera c = Camera.main;
							SepiaToneEffect ce = (c.gameObject.GetComponent("SepiaToneEffect") as SepiaToneEffect);
							ce.enabled = (gfs(1) != "Off");
							NextGameflowItem(0);
							break;
							
						// Cell 2 is the duration in ms and gives the fade speed 500/ms (0.5 for
						// 1000 ms). Unless cell 3 is "Async", the flow waits the same duration.
						case "Fading":
							c = Camera.main;
							Fade cfade = (c.gameObject.GetComponent("Fade") as Fade); //this should contain a Fade-script
							cfade.enabled = true;
							wait = float.Parse(gfs(2)); // milliseconds of wait, show fading
							cfade.fadeSpeed = 500 / wait;
							if (gfs(1) == "In") cfade.FadeIn(); else cfade.FadeOut();
							if (gfs(3) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
						// Without a duration the row only switches vignetting on or off; with one
						// it starts a ramp that HandleVignetting advances every tick.
						case "Vignetting":
							c = Camera.main;
							Vignetting vignetting = (c.gameObject.GetComponent("Vignetting") as Vignetting); //this should contain a Vignetting-script
							vignetting.enabled = (gfs(1) != "Off");
							if (gfs(2) != "") {
								wait = float.Parse(gfs(2)); // milliseconds of wait, show fading
								
								if ((gfs(1) == "In") || (gfs(1) == "Cycle")) {
									vignetting.vignetteIntensity = 0;
									vignetting.chromaticAberrationIntensity = 0;
									vignetting.blurVignette = 0;
									// Starting from zero, 1000 ms gives 0.02 per tick and full
									// strength after 50 ticks.
									vignetteSpeed = 20 / wait;
									vignetteCycle = gfs(1) == "Cycle";
								} else {
									vignetteCycle = false;
									// A negative speed ramps down to 0, where HandleVignetting
									// switches the effect off.
									vignetteSpeed = -20 / wait;
								}
							}
							if ((gfs(2) == "") || (gfs(3) == "Async")) NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
						// In and Cycle zoom in at 30/ms per tick; anything else zooms out at the
						// same rate.
						case "Zoom":
							c = Camera.main;

							wait = float.Parse(gfs(2)); // milliseconds of wait, show fading
							if ((gfs(1) == "In") || (gfs(1) == "Cycle")) {
								zoomSpeed = 30 / wait;
								zoomCycle = gfs(1) == "Cycle";
							} else {
								zoomCycle = false;
								zoomSpeed = -30 / wait;
							}
							if (gfs(3) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
							// In and Cycle set a 1000 by 1000 radius and ramp the angle at 2000/ms
							// per tick; anything else ramps back down.
							case "Twirl":
							c = Camera.main;
							wait = float.Parse(gfs(2)); // milliseconds of wait, show fading
							
							TwirlEffect twirl = (c.gameObject.GetComponent("TwirlEffect") as TwirlEffect);
							
							if ((gfs(1) == "In") || (gfs(1) == "Cycle")) {
								twirl.radius.x = 1000;
								twirl.radius.y = 1000;
								
								twirlSpeed = 2000 / wait;
								twirlCycle = gfs(1) == "Cycle";
							} else {
								twirlCycle = false;
								twirlSpeed = -2000 / wait;
							}
							if (gfs(3) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
							// In and Cycle restart the blur from zero with spread 0.3; anything
							// else ramps back down.
							case "Blur":
							c = Camera.main;
							BlurEffect cb = (c.gameObject.GetComponent("BlurEffect") as BlurEffect);
							wait = float.Parse(gfs(2)); // milliseconds of wait, show fading
							
							if ((gfs(1) == "In") || (gfs(1) == "Cycle")) {
								cb.iterations = 0;
								cb.blurSpread = 0.3f;
								
								blurSpeed = 2000 / wait;
								blurCycle = gfs(1) == "Cycle";
							} else {
								blurCycle = false;
								blurSpeed = -2000 / wait;
							}
							if (gfs(3) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
						case "RemoveInventory":
							MenuItems.inventorylist.remove(gfs(1));
	 						NextGameflowItem(0);
							break;
							
						case "AddToInventory":
							// Inventory entries use the item name plus "icon": "key" becomes
							// "keyicon".
							MenuItems.AddToInventory(gfs(1)+"icon");
	 						NextGameflowItem(0);
							break;
							
						// Builds a random code as long as cell 3 from the characters in cell 2 and
						// stores it in the variable named by cell 1.
						case "GetCode":
							string code = "";
							string codeset = gfs(2);
							int r = 0;
							for (int i=0; i<int.Parse(gfs(3)); i++) {
								// The random value is rounded and held at the last index, so every
								// position can be picked.
								r = (int) Mathf.Round(Convert.ToSingle(tools.rand(0, codeset.Length)));
								if (r > codeset.Length-1) r = codeset.Length-1;
								code = code + codeset.Substring(r,1);
								// With "NoDoublettes" each picked character leaves the set, so no
								// character repeats and the code length must not exceed the set
								// size.
								if (gfs(4) == "NoDoublettes") {
									codeset = codeset.Remove(r,1);
									Debug.Log("New codeset: "+codeset);
								}
							}
	 						stringTab.setValue(gfv(1), code);
	 						Debug.Log("Calculated Code: "+gfs(1));
	 						NextGameflowItem(0);
							break;
							
						case "GetChar":
	 						// Stores one character of cell 1 at index cell 2 in the variable named
	 						// by cell 3: "ABCD" with 2 gives "C".
	 						stringTab.setValue(gfv(3), gfs(1).Substring(int.Parse(gfs(2)),1));
	 						Debug.Log("Get Char, string now contains: "+gfs(3));
	 						NextGameflowItem(0);
							break;
							
						case "CreateString":
	 						// Cell 1 is read with gfv, so it names the variable to create rather
	 						// than its value.
	 						stringTab.addVariable(gfv(1));
	 						NextGameflowItem(0);
							break;
							
						case "SetString":
	 						stringTab.setValue(gfv(1), gfs(2));
	 						NextGameflowItem(0);
							break;
							
						case "ConcatString":
	 						// Stores cell 1 followed by cell 2 in the variable named by cell 3.
	 						stringTab.setValue(gfv(3), gfs(1) + gfs(2));
	 						Debug.Log("Add String, sting now contains: "+gfs(3));
	 						NextGameflowItem(0);
							break;
							
						// Drops all registered conditions and the return value, then registers a
						// click with the action table.
						case "ClearActiontab":
							Actiontab.clear();
							NextGameflowItem(0);
							returnValue = "";
							Actiontab.registerAClick();
							break;
							
						// Does not advance: SetGameflowItem moves the cursor and the loop goes on
						// at the label. A missing label yields -1.
						case "Jump":
							SetGameflowItem(GetGameflowJumpTargetIdx(gfs(1)));
							break;
							
						case "Label":
							NextGameflowItem(0);
							break;
							
						case "SavePlayer":
							SavePlayer("");
	 						NextGameflowItem(0);
							break;
							
						case "Exit":
							ExitGameflow();
							endGameflowLoop = true;
							break;
							
						// Registers this row as a condition with the action table, and
						// NextGameflowItem then skips its body.
						case "If":
							Actiontab.add(gameFlowIdx);
							NextGameflowItem(0);
							break;
							
						// Ends a condition body: the cursor saved when the condition fired comes
						// back, including its remaining wait, and conditions may fire again.
						case "EndIf":
							executingCondition = false;
							gameFlowIdx = gameFlowIdxBackup;
							gameFlowIdx2 = gameFlowIdx2Backup;
							gameFlowCnt = gameFlowCntBackup;
							break;

						// Marks the level visited, saves and loads the scene in cell 1; the
						// negative count left behind keeps the flow halted.
						case "Goto":
							AddLevelToVisitedlist();
							GotoScene(gfs(1));
							endGameflowLoop = true;
							break;
							
						// Leaves for the scene in cell 2 with the value of cell 1 as the return
						// value. The inventory goes into TemporaryInventoryItems and the return
						// value into PlayerPrefs.
						case "Return":
							AddLevelToVisitedlist();
							
							Settings.GetInstance().TemporaryInventoryItems = thisGL.MenuItems.inventorylist.GetItemlist();
							Debug.Log("Saved Inventory to TemporaryInventoryItems");
							
							returnValue = gfs(1);
							saveReturnValue();
							
							executingDoGameflow = true;
							SavePlayer(gfs(2));

							Debug.Log("Returning to "+gfs(2));
							SceneLoader.GetInstance().StartCoroutine(SceneLoader.GetInstance().LoadScene(gfs(2)));
							endGameflowLoop = true;
							break;
							
							
						
						// Visits another scene and comes back. Step 0 remembers whether the menu
						// bar was up and, during a round, lowers it and waits 1000 ms.
						case "SubGoTo":
							switch (gameFlowIdx2) {
							case 0:
								menuwasup = MenuItems.itsup;
								if (Items.ItemsToFindArrayInitialized == true) {
									if (MenuItems.itsup) MenuItems.down();
									NextGameflowItemstep(1000);
								} else {
									NextGameflowItemstep(0);
								}
								break;
							
							// Hands the save to Update, which runs the serializer once neither
							// Update nor OnGUI is busy, or after 5 seconds.
							case 1:	// Save Prefs and Inventory, switch off menus and save game:
								savePlayerPrefs();
								Settings.GetInstance().TemporaryInventoryItems = thisGL.MenuItems.inventorylist.GetItemlist();
								Debug.Log("Saved Inventory to TemporaryInventoryItems");
								isLoading = true;
								savePressed = true;
								savePressedTime = Time.time;
								NextGameflowItemstep(1);
								break;
							
							
							// Polls until Update has cleared savePressed, then saves the profile
							// with the target scene and loads it.
							case 2: // Load level & Save player profile
								SetWaiting();
								if (!savePressed) {
									executingDoGameflow = true;
									SavePlayer(gfs(1));
									SceneLoader.GetInstance().StartCoroutine(SceneLoader.GetInstance().LoadScene (gfs(1)));
									endGameflowLoop = true;
									NextGameflowItemstep(1);
								}
								break;
							
							// Keeps waiting while the scene loads.
							case 3: // wait for level to load, etc.
								SetWaiting();
								break;
							
							// ResetValues moves a restored cursor sitting on a SubGoTo to this
							// step. It waits for the scene loader, then restores hint states,
							// inventory and the menu bar.
							case 4: // get back from Subgoto from a diffrent level (eg CarinasHouse -> Church badge) and resume HOG-search
								SetWaiting();
								SceneLoader s = (SceneLoader) GameObject.Find("SceneLoader").GetComponent("SceneLoader");
								if (s.isDone) {
									loadPlayerPrefs();

									thisGL.MenuItems.inventorylist.SetItemlist(Settings.GetInstance().TemporaryInventoryItems);
									Debug.Log("Load Inventory from TemporaryInventoryItems");
									
									if ((Items.ItemsToFindArrayInitialized == true) && (menuwasup == true)) MenuItems.up();
									NextGameflowItem(1);
								}
								break;
							}
							break;
							
						// Cell 1 is the wait in ms: 500 gives 25 ticks.
						case "Wait":
							NextGameflowItem(int.Parse(gfs(1)));
							break;
							
						// Cell 2 holds the text key, shown at the current mouse position.
						case "ShowTooltip":
							MenuItems.ShowTooltip(GetTranslation(gfs(2)), actmousePosition, 0, 5);
	 						NextGameflowItem(0);
							break;
							
						// Step 0 queues the dialog from cells 1 and 2; step 1 polls until the
						// dialog can be left.
						case "ShowDialog":
							dc = (DialogController) GetComponent(typeof(DialogController));
							// Once on, the skip button stays on. It is also turned on when the
							// menu bar is down and another dialog follows.
							dc.showSkipButton = (dc.showSkipButton == true) || (MenuItems.itsup == false) && (nextAction == "ShowDialog");
							switch (gameFlowIdx2) {
							case 0:
								if (dc) {
									yield return dc.StartCoroutine(dc.AddDialogBox(gfs(1),gfs(2)));
								}
	 							NextGameflowItemstep(1);
								break;
							case 1:
								SetWaiting();
								if (dc) {
									// Skip-all jumps to the first row after the run of dialogs.
									if (dc.skipAllPressed == true) {
										Debug.Log("Skipping");
										SetGameflowItem(GetGameflowNoDialogIdx());
										dc.skipAllPressed = false;
									}
									else if (nextAction == "ShowDialog") {
											if (dc.isReady) {
												Debug.Log("Next: "+gfs(0));
												NextGameflowItem(1);
										}
									} else {
										if (dc.isEmpty) {
											Debug.Log("Next: "+gfs(0));
											NextGameflowItem(1);
										}
									}
								}
								break;
							}
							break;									
						
						// Moves the item named in cell 2 by cell 3 pixels along X when cell 1 is
						// "X", otherwise along Y.
						case "Shift":
							goscript = Items.GetScript(gfs(2));
							if (goscript) {
								if (gfs(1) == "X") {
									goscript.setPositionX(goscript.position.x + float.Parse(gfs(3)));
								} else { // Y
									goscript.setPositionY(goscript.position.y + float.Parse(gfs(3)));
								}
							}
							NextGameflowItem(0);
							break;
						
						// Stores the mouse position in screen coordinates with y from the top, in
						// the variable named by cell 2.
						case "GetMousePos":
							if (gfs(1) == "X") stringTab.setValue(gfv(2), actmousePosition.x.ToString());
							if (gfs(1) == "Y") stringTab.setValue(gfv(2), actmousePosition.y.ToString());
							NextGameflowItem(0);
							break;
						
						// Like Shift, but cell 3 is an absolute position.
						case "SetPos":
							goscript = Items.GetScript(gfs(2));
							if (goscript) {
								if (gfs(1) == "X") {
									goscript.setPositionX(float.Parse(gfs(3)));
								} else { // Y
									goscript.setPositionY(float.Parse(gfs(3)));
								}
							}
							NextGameflowItem(0);
							break;
						
						// Restarts the named item's animation from frame 1 and makes it visible.
						case "PlayAnim":
							string itemname = gfs(1);
							goscript = Items.GetScript(itemname);
							if (goscript) {
								goscript.anicounter = 1;
								goscript.animode = 0;
								goscript.setVisible(true);
								if (gfs(2) == "OneShot") // will play aniframes one-by-one
								 	goscript.animode = 1;
								if (gfs(2) == "Random") { // will play randomly, with min.time gfs(3) between anis
									goscript.animode = 2;
									goscript.anirandomvalue = float.Parse(gfs(3));
								}
							} else Debug.Log("Error: Item not found: "+itemname);
							NextGameflowItem(0);
							break;
						
						// Cell 3 is the velocity along the axis in cell 1. Cell 6, when present,
						// sets a target relative to the current position, and cell 5 chooses
						// Looped or OneShot.
						case "Move":
							itemname = gfs(2);
							goscript = Items.GetScript(itemname);
							if (goscript) {
								goscript.toMove = true;
								goscript.Reibung = 1;
								goscript.afaktor = 1000000;
								if (gfs(5) == "Looped") goscript.wrapAround = true; else goscript.wrapAround = false;
								if (gfs(5) == "OneShot") goscript.oneShot = true; else goscript.oneShot = false;
								if (gfs(1) == "X") {
									goscript.v.x = float.Parse(gfs(3));
									if (gfs(6) != "") goscript.targetposition.x = goscript.position.x + float.Parse(gfs(6));
								} else { // Y
									goscript.v.y = float.Parse(gfs(3));
									if (gfs(6) != "") goscript.targetposition.y = goscript.position.y + float.Parse(gfs(6));
								}
							}
							NextGameflowItem(0);
							break;

						// Fades an item over cell 3 ms at speed 10/ms. A duration of 0 or less
						// keeps the previous speed and does not wait.
						case "Fade":
							itemname = gfs(2);
							goscript = Items.GetScript(itemname);
							if (goscript) {
								wait = float.Parse(gfs(3)); // milliseconds of wait, show fading
								if (wait > 0) goscript.Fadespeed = 10 / wait;
								if (gfs(1) == "In") goscript.setFade(defs.FadeIn); else goscript.setFade(defs.FadeOut);
							}
							if (gfs(4) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
						// Same as Fade, for menu items.
						case "MenuFade":
							itemname = gfs(2);
							goscript = MenuItems.GetScript(itemname);
							if (goscript) {
								wait = float.Parse(gfs(3)); // milliseconds of wait, show fading
								if (wait > 0) goscript.Fadespeed = 10 / wait;
								if (gfs(1) == "In") goscript.setFade(defs.FadeIn); else goscript.setFade(defs.FadeOut);
							}
							if (gfs(4) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
						// The name "back" selects the background object; this holds for the sound
						// commands below too.
						case "PlayMovie":
							itemname = gfs(1);
							if (itemname != "back") goscript = Items.GetScript(itemname); else goscript = (GOScript)back.GetComponent(typeof(GOScript));
							if (goscript) {
								int looped;
								if (gfs(2) == "looped") looped = 1; else looped=0;
								goscript.playmovie(looped);
							}
							NextGameflowItem(0);
							break;
							
						// Cell 3 picks the mode: empty plays once, "looped" loops, and "Random"
						// repeats with the interval from cell 4.
						case "PlaySound":
							itemname = gfs(1);
							if (itemname != "back") goscript = Items.GetScript(itemname); else goscript = (GOScript)back.GetComponent(typeof(GOScript));
							if (goscript) {
								if (gfs(3) == "") goscript.playsound(gfs(2));
								if (gfs(3) == "looped") goscript.playsound(gfs(2), 1);
								if (gfs(3) == "Random") goscript.playsound(gfs(2), 2, float.Parse(gfs(4)));
							}
							NextGameflowItem(0);
							break;
							
						case "PlayMenuSound":
							itemname = gfs(1);
							goscript = MenuItems.GetScript(itemname);
							if (goscript) {
								if (gfs(3) == "") goscript.playsound(gfs(2));
								if (gfs(3) == "looped") goscript.playsound(gfs(2), 1);
								if (gfs(3) == "Random") goscript.playsound(gfs(2), 2, float.Parse(gfs(4)));
							}
							NextGameflowItem(0);
							break;
							
						case "StopSound":
							itemname = gfs(1);
							if (itemname != "back") goscript = Items.GetScript(itemname); else goscript = (GOScript)back.GetComponent(typeof(GOScript));
							if (goscript) goscript.stopsound();
							NextGameflowItem(0);
							break;
							
						case "SoundVolume":
							itemname = gfs(1);
							if (itemname != "back") goscript = Items.GetScript(itemname); else goscript = (GOScript)back.GetComponent(typeof(GOScript));
							if (goscript) goscript.setsoundvolume(float.Parse(gfs(2)));
							NextGameflowItem(0);
							break;
							
						// Sound fades run at 20/ms per tick, so 1000 ms takes 50 ticks.
						case "SoundFade":
							itemname = gfs(2);
							if (itemname != "back") goscript = Items.GetScript(itemname); else goscript = (GOScript)back.GetComponent(typeof(GOScript));
							if (goscript) {
								wait = float.Parse(gfs(3)); // milliseconds of wait, show fading
								if (wait > 0) goscript.SoundFadespeed = 20 / wait;
								if (gfs(1) == "In") goscript.setSoundFade(defs.FadeIn); else goscript.setSoundFade(defs.FadeOut);
							}
							if (gfs(4) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
						// The fade starts from the source's actual level: settings volume 0.8 and
						// source volume 0.4 give a starting musicVolume of 0.5.
						case "MusicFade":
							wait = float.Parse(gfs(2)); // milliseconds of wait, show fading
							musicSettingsVolume = CheckForZero(Settings.GetInstance().MusicVolume);
							if (musicSettingsVolume > 0)
								musicVolume = Camera.main.audio.volume / musicSettingsVolume;
							else musicVolume = 1;
							if (wait > 0) musicFadespeed = 20 / wait;
							if (gfs(1) == "In") musicFademode = defs.FadeIn; else musicFademode = defs.FadeOut;
							if (gfs(3) == "Async") NextGameflowItem(0); else NextGameflowItem((int) wait);
							break;
							
						case "SoundEvents":
							// Only the exact value "On" enables sound events.
							soundEvents = gfs(1) == "On";
							NextGameflowItem(0);
							break;
							
						// Cell 1 is the relative volume and cell 2 selects the source as
						// GetAudiosource does.
						case "MusicVolume":
							AudioSource a = GetAudiosource(gfv(2));
							if (a) {
								musicSettingsVolume = CheckForZero(Settings.GetInstance().MusicVolume);
								musicVolume = float.Parse(gfs(1)) ;
								a.volume = musicSettingsVolume*musicVolume;
							}
							NextGameflowItem(0);
							break;
							
						case "Music":
							SetMusic(gfv(1), gfv(2));
							NextGameflowItem(0);
							break;
							
						// Ends the running round at once and lowers the menu bar.
						case "HOGCompleted":
							Items.RoundIsFinished = true;
							MenuItems.down();
							NextGameflowItem(1);
							break;
							
						// Forces the items named in cells 1 to 9 into the next round's search
						// list. setAllForeignForcedItemsToIgnore keeps them because they are
						// forced to appear.
						case "HOGForceToList":
							for (int i=1; i<10; i++) {
								if (gfs(i) != "") {
									((GOScript)Items.GOs[Items.GetItemindex(gfs(i))].GetComponent(typeof(GOScript))).forcedToAppearInList = true;
									((GOScript)Items.GOs[Items.GetItemindex(gfs(i))].GetComponent(typeof(GOScript))).forcedToIgnoreInList = false;
								}
							}
							NextGameflowItem(0);
							break;
							
						case "Menubar":
							if (gfs(1) == "KeepUp") MenubarKeepUp = gfs(2)=="On";
							NextGameflowItem(0);
							break;
							
						// Runs a hidden-object round in six steps: set up, wait for the item
						// array, wait for the round to end, wait for the found effect, report to
						// the action table, then reset for the next round.
						case "HOG":
							switch (gameFlowIdx2) {
							case 0:
								setAllForeignForcedItemsToIgnore();
								// Cell 1 is the item count, 10 by default and capped by
								// difficulty. Cell 2 is the skill level, 2 when empty or outside
								// 1..3 and capped by maxSkillLevel: skill 3 at difficulty 1
								// becomes 1.
								if (gfs(1) == "")	itemsToSearch = 10; else itemsToSearch = int.Parse(gfs(1));	// item count
								if (itemsToSearch > maxItemsToSearch) itemsToSearch = maxItemsToSearch;
								if (gfs(2) == "") skillLevel = 2; else skillLevel = int.Parse(gfs(2));	// skill level
								if ((skillLevel < 1) || (skillLevel > 3)) skillLevel = 2;
								if (skillLevel > maxSkillLevel) skillLevel = maxSkillLevel;
								Items.RoundIsFinished=false;
								// OnGUI builds the item array on its next pass; step 1 polls for
								// that.
								doInitItems=true;
								Actiontab.registerAClick();						
								MenuItems.up();
								time=0;
								ResetCountdown();
								NextGameflowItemstep(0);
								break;
							case 1:
								if (Items.ItemsToFindArrayInitialized) NextGameflowItemstep(0); else SetWaiting();
								break;
							case 2:
								if (Items.RoundIsFinished) NextGameflowItemstep(0); else SetWaiting();
								break;
							case 3:
								if (!MenuItems.foundeffectPlaying()) NextGameflowItemstep(0); else SetWaiting();
								break;
							case 4:
								Actiontab.HOGDone();
								// Unless the menu bar is kept up, it is lowered and the flow waits
								// 2000 ms.
								if (!MenubarKeepUp) {
									MenuItems.down();
									NextGameflowItemstep(2000);
								} else {
									NextGameflowItemstep(0);
								}
								break;
							// Resets round state so the next HOG command starts clean.
							case 5:
								roundNumber = roundNumber + 1;
								Items.RoundIsFinished=false;
								MenuItems.BonusHintsEnabled=true;
								HOGSize = 10;	// reset in case it has been changed by preparation-scene
								Items.ItemsToFindArrayInitialized = false;
								NextGameflowItem(1);
								break;
							}
							break;

						default: 
							endGameflowLoop = true;
							break;
						}
					} else { // wait (e.g. shortly or until condition is met):
						endGameflowLoop = true;
					}
				}
			}
			executingDoGameflow = false;
		}
	}
	
	
	/// <summary>
	/// Stops the music and sets loadingScene, which makes printing return false.
	/// </summary>
	public void onBackToMainMenu () {
		Camera.main.audio.Stop();
		loadingScene = true;
	}
	
	
	/// <summary>
	/// Lowers the menu at once on pause and raises it at once on resume.
	/// </summary>
	public void PausedChanged(bool paused) {
		if (paused) MenuItems.downAtOnce(); else MenuItems.upAtOnce();
	}

	/// <summary>
	/// Prepares the object after a load. When Items is not a 3D set, the two GOs scripts swap roles
	/// while each role keeps its GameObject list, and the bar moves with the menu role.
	/// </summary>
	public void ResetValues() {
		// perform item-switch and init needed stuff
		if (Items.rm3d == false) {
			GOsScript tempGOs = Items;
			Items = MenuItems;
			MenuItems = tempGOs;
			MenuItems.bar = Items.bar;
			Items.bar = null;
			GameObject[] go = MenuItems.GOs;
			MenuItems.GOs =  Items.GOs;
			Items.GOs = go;
			MenuItems.inventorylist = (InventoryScript) GetComponent(typeof (InventoryScript));
		}
		Items.flushVars();
		MenuItems.flushVars();
		// Check for Gameflow:
		ResetGameStatus();
		
		// A restored cursor on a SubGoTo resumes at step 4 with the saved return value.
		if ((gameFlowItems[gameFlowIdx*10] as string) == "SubGoTo") {
			gameFlowIdx2 = 4;
			loadReturnValue();
		}
		// Restarts the remembered default-source music, since restored values do not restart
		// playback.
		if (lastMusicCommand != "") SetMusic(lastMusicCommand, "");
		lastFoundTime = 0;
		
		Debug.Log("INFO : Level loaded and values assigned");
	}
	
	public void ResetGameStatus() {
		paused = false;
		isLoading = false;
	}
	
	/// <summary>
	/// Processes one frame. It turns elapsed time into fixed ticks and, for each tick, runs the
	/// flow and every per-tick handler.
	/// </summary>
	public void Update() {
		
		// cancel music, events etc. cannot be done at onApplicationPause, so have to be checkedhere instead:
		
		Camera c = Camera.main;

		if (paused) UpdateSettings();
		if (paused != pausedOld) PausedChanged(paused);
		pausedOld = paused;

		// wait for a pause before saving or loading:
		if (savePressed) {
			Debug.Log("Waiting for pause");
			// The pending save or load waits until neither Update nor OnGUI is busy, with a
			// 5-second limit.
			if ((Time.time > savePressedTime + 5) || (!inGUI && !inUpdate)) {
				Debug.Log("System is pausing, now saving. " + inGUI + " / " + inUpdate);
				((SerializationScript) GameObject.Find("Serializer").GetComponent(typeof(SerializationScript))).Save();
				isLoading = false;
				savePressed = false;
			}
		}
		if (loadPressed) {
			Debug.Log("Waiting for pause");
			if ((Time.time > loadPressedTime + 5) || (!inGUI && !inUpdate)) {
				Debug.Log("System is pausing, now loading. " + inGUI + " / " + inUpdate);
				SceneLoader.GetInstance().StartCoroutine(SceneLoader.GetInstance().LoadScene(Settings.GetInstance().ActivePlayerProfile.Level, true));
				isLoading = false;
				loadPressed = false;
			}
		}

		FadeEffect cfade = (FadeEffect) c.gameObject.GetComponent("FadeEffect"); //this should contain a Fade-script
		
		// Level work needs a finished screen fade, a completed Start, no pause and no loading.
		if (c != null && cfade.isDone && initialized && !paused && !isLoading) {
			inUpdate = true;
			int ticks;
			int timerseconds;
			
			// On the first processed frame the clocks start from now, so earlier time is not
			// counted.
			if (FLastTick == -1) {
				FLastTick = Time.time * 1000;
				FLastTickS = FLastTick;
			}
			
			oldmousePosition = actmousePosition;
			actmousePosition = Input.mousePosition;
			actmousePosition.y = globals.screenheight - actmousePosition.y;
			Vector2 mouseMovement;
			mouseMovement.x = actmousePosition.x - oldmousePosition.x;
			mouseMovement.y = actmousePosition.y - oldmousePosition.y;

			// Fade-on-mouse-over is only checked when the mouse moved, using level coordinates
			// (screen x plus camx).
			if (mouseMovement.x != 0 || mouseMovement.y != 0) {
				// check cursor-position (for spot "falling":
				Vector2 mp;
				mp.x = actmousePosition.x + camx;
				mp.y = actmousePosition.y;

				Items.HandleFadeOnMouseOverItems(mp);
			}

			if (!doingInnerScene) {
				// Cheats:
				bool enableCheats = false;
				if (enableCheats && Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.W)) Items.RoundIsFinished = true;
				if (cheatActive) {
					
					if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.I)) {
						MenuItems.inventorylist.toggleMenu();
					}
                    // shaking:
					if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.U)) 
						Items.toggleShaker();
					if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.L)) 
						Items.toggleBonusShaker();
			
					// Hidden Objects-Cheat:
					
					if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.W)) Items.RoundIsFinished = true;
				} else {
					// Only the last six typed characters are kept; a match with the fixed word
					// turns on the Ctrl key shortcuts above.
					cheatword = cheatword + Input.inputString;
					if (cheatword.Length > 6) cheatword = cheatword.Substring(cheatword.Length-6);
					if ((cheatword.Length == 6) && (cheatword.Substring(0,6) == "zorbix")) cheatActive = true;
				}
			}

			ticks = 0;
			float tempticks = Time.time * 1000; // ticks in ms

			// handle gameTime here:
			timerseconds = (int) ((tempticks - FLastTickS) / 1000);
			FLastTickS = FLastTickS + timerseconds*1000;

			time = time + timerseconds;
			
			// have to do this for balancing differences in framepersecond
			ticks = (int) ((tempticks - FLastTick) / globals.conFRAME_TIME);
			// Above the cap the backlog is dropped and the clock jumps to now, so a long stall
			// does not replay every missed tick.
			if (ticks > globals.conTICK_FRAME_MAX) {
				ticks = globals.conTICK_FRAME_MAX;
				FLastTick = tempticks;
			} else {
				FLastTick = FLastTick + ticks * globals.conFRAME_TIME;
			}
			
			if (ticks > 0) {	// normal.
				for (int i=0; i<ticks; i++) {
					// First do the gameflow:
					StartCoroutine(DoGameflow ());
						
					if (!doingInnerScene) {

						// Each tick adds 20 to the play time counter.
						timePlayed = timePlayed + 20;

						// handle mouse-posion:
						HandleHorizontalScrolling((int) actmousePosition.x);

						HandleBluring();
						HandleTwirling();
						HandleVignetting();
						HandleZooming();
						DoMusicFading();
						MenuItems.UpdateCursor(actmousePosition);
						MenuItems.UpdateMousedeactivator(actmousePosition);
						MenuItems.UpdateLamp(actmousePosition);

						// here the animation (items moved) is done:
						Items.Animate();
						Items.Move();

						// handle item-search:
						Items.ShakeItemsInSearchlist();
						// handle bonus items:
						Items.ShakeBonusItems();
				
						// here the animation (MenuItems moved) is done:
						MenuItems.Move();
						MenuItems.Animate();
						MenuItems.DoFading("Score", scoreSkin);
						MenuItems.DoFading("Time", timeSkin);
						MenuItems.DoDeactivateMouseTooltip() ;
						MenuItems.DoBonusstar();

						MenuItems.inventorylist.HandleMouseOverBar(actmousePosition);
					}
				}
			}
			inUpdate = false;
		}
	}

	/// <summary>
	/// Handles drawing and mouse events. Menu items are hit-tested before level items, and a drag
	/// ends as either a use-with click or a drop.
	/// </summary>
	public void OnGUI() {
		int nr = 0;
		bool CrosshairsOn = false;
		bool itemclicksuccess = false;
		string itemHit = null;
		
		Camera c = Camera.main;
		FadeEffect cfade = (FadeEffect) c.gameObject.GetComponent("FadeEffect"); //this should contain a Fade-script
		
		if (c != null && cfade.isDone && initialized && !gameIsFinished && !doingInnerScene && !paused && !isLoading) {
			inGUI = true;
			Actiontab.doButtons(dialogSkin);
			doTranslationButtons(dialogSkin);
			MenuItems.inventorylist.showMenu(componentsSkin);
			
			// Builds the items-to-find array requested by the HOG command, once per request.
			if (doInitItems) {
				doInitItems = false;
				Items.InitItemsToFindArray(itemsToSearch, HOGSize, skillLevel);
			}
			Items.DoSearchlistReplacement();
			
			// Until the item array exists there is no mouse handling, and inGUI is cleared again.
			if (Items.ItemsToFindArrayInitialized == false) inGUI = false; else {
				Vector2 drawMousePosition = Event.current.mousePosition;
				// Draw coordinates have y flipped like actmousePosition; item coordinates also add
				// the camera offset (camera x times 256).
				drawMousePosition.y = globals.screenheight - drawMousePosition.y;
				Vector2 mousePosition;
				mousePosition = new Vector2(0,0);
				if (c) {
					mousePosition.x = drawMousePosition.x + c.transform.position.x * 256;
					mousePosition.y = drawMousePosition.y;
				}

				Items.DisplayItemNames();
				MenuItems.DisplayMapSceneNames();

				MenuItems.DisplayScore(drawMousePosition, score);
				MenuItems.DisplayTime(drawMousePosition, timePlayed);
				MenuItems.DisplayItemsToFindCount(drawMousePosition, Items.itemsToFindCount);
				
				// Tooltips are drawn only during repaint events, once per frame.
				if (Event.current.type == EventType.repaint) MenuItems.DisplayTooltips(Event.current.mousePosition);

				if (Event.current.type == EventType.MouseDown) {
					Actiontab.registerAClick();
					if (!MenuItems.MousedeactivatorActive()) {
						nr = MenuItems.HitTest(drawMousePosition);
						if (nr != -1) { // hit with Menu-Items:
							CrosshairsOn = true;
							print(drawMousePosition.y + "  " + MenuItems.GOs[nr].name);
							MenuItems.MenuClick(nr, drawMousePosition);
						} else {
							CrosshairsOn = false;
							
							MenuItems.inventorylist.down();
							MenuItems.CursorClicked();
							
							itemclicksuccess = false;
							itemHit = "";
							nr = Items.HitTest(mousePosition) ;
							if (nr != -1) { // hit with Items (not menu items):
								itemHit = Items.GOs[nr].name;
								print(mousePosition.y + "  " + itemHit);
								Actiontab.hit(Items.GOs[nr].name);
								// A click on an item counts only while the menu bar is up; the
								// action table sees every hit either way.
								if (MenuItems.itsup) itemclicksuccess = Items.Click(nr, mousePosition, "");
								
								if ((itemclicksuccess) && (Items.GOs[nr].name == crossfadeHintState)) {
									crossfadeHintState = "done";
									Debug.Log("Set crossfadeHintState to " + crossfadeHintState);
								}
								if ((itemclicksuccess) && (Items.GOs[nr].name == crossfadeDoorHintState)) {
									crossfadeDoorHintState = "done";
									Debug.Log("Set crossfadeDoorHintState to " + crossfadeDoorHintState);
								}
							}

							// A click that hit nothing, or whose item click failed, is reported
							// with the hit name or an empty string.
							if (!itemclicksuccess) Actiontab.clickedUnsuccessfully(itemHit);
						}
					}
					
					if ((MenuItems.itsup) && (!CrosshairsOn)) MenuItems.Mousedeactivator(drawMousePosition,nr,itemclicksuccess);
				}
	
				if (Event.current.type == EventType.MouseDrag) {
					MenuItems.HandleDragging(drawMousePosition);
					Items.HandleDragging(mousePosition);
				}
	
				
				// Ends an inventory drag: a drop on an item tries it as use-with, and otherwise
				// the action table is told the drag failed.
				if (Event.current.type == EventType.MouseUp && MenuItems.dragging == true) { // global MenuEnd
					itemclicksuccess = false;
					nr = Items.HitTest(mousePosition);
					if (nr != -1) {
						print("Dragged "+MenuItems.GOs[MenuItems.dragitemindex].name+" over "+Items.GOs[nr].name+" which is usewith "+((GOScript) Items.GOs[nr].GetComponent(typeof(GOScript))).usewith);
						Actiontab.inventoryDraggedOver(MenuItems.GOs[MenuItems.dragitemindex].name,Items.GOs[nr].name);
						itemclicksuccess = Items.Click(nr, mousePosition, MenuItems.GOs[MenuItems.dragitemindex].name);
					}
					if (!itemclicksuccess) {
						// drop the dragged inventory-item
						Actiontab.inventoryDraggedUnsuccessfully(MenuItems.GOs[MenuItems.dragitemindex].name);
					}
					MenuItems.DragEnd(drawMousePosition);
				}			

				// Ends an item drag: the drop target is searched among invisible targets, and the
				// sound played tells whether the item reached its designated place.
				if (Event.current.type == EventType.MouseUp && Items.dragging == true) { // global ItemsEnd
					itemclicksuccess = false;
					nr = Items.HitInvisibleTest(mousePosition);
					if (nr != -1) {
						print("Dragged "+Items.GOs[Items.dragitemindex].name+" over "+Items.GOs[nr].name+" which is targetpositionof "+((GOScript) Items.GOs[nr].GetComponent(typeof(GOScript))).targetpositionof);
						itemclicksuccess = Items.Click(nr, mousePosition, Items.GOs[Items.dragitemindex].name);
					}
					if (itemclicksuccess) {
						((GOScript) Items.GOs[Items.dragitemindex].GetComponent(typeof(GOScript ))).playsound("move"); // move-sound, because item was moved to designated place
					} else ((GOScript) Items.GOs[Items.dragitemindex].GetComponent(typeof(GOScript))).playsound("drop"); // drop-sound, because item has just moved to first target.
					Items.DragEnd(mousePosition);
				}			
				
				inGUI = false;
			}
		}
	}
}
