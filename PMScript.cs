/*
 * Runs the in-game pause menu as a single persistent instance. Update opens it on P or Escape, and
 * Ctrl or LeftApple plus Q selects the quit prompt. OnGUI then drives a small state machine held
 * in _state. The pause buttons only choose a state, and the next GUI pass either draws a
 * sub-window (options or quit confirmation) or carries out the action (main menu, restart,
 * resume). Toggle ties the menu's visibility to pausing GLScript, disabling DialogController and
 * blurring the main camera. Application quits are cancelled until the player confirms in the quit
 * window.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class PMScript : MonoBehaviour {
	public GUISkin guiSkin;
	public bool settingsChanged;
	/// <summary>
	/// OnGUI draws nothing while this is false, whatever _state holds.
	/// </summary>
	private bool _show;
	/// <summary>
	/// The camera's blurSpread as it was when the menu opened, restored when the menu closes.
	/// </summary>
	private float _cameraBlur;
	/// <summary>
	/// Values used: 0 pause buttons, 1 return to main menu, 2 restart, 3 resume requested, 5
	/// options, 6 quit prompt, 9 close and resume, 10 close after a scene load has started.
	/// </summary>
	private int _state;
	private GLScript _glScript;
	private DialogController _dcScript;
	private static PMScript _instance;
	/// <summary>
	/// Last committed options values. ShowSettings edits Settings live and falls back to these on
	/// Cancel.
	/// </summary>
	private float _sldMusicVolume;
	private float _sldSoundVolume;
	private float _sldBrightness;
	private bool _chkFullScreen;
	/// <summary>
	/// Set only by the quit window's Yes button; until then OnApplicationQuit cancels every quit
	/// request.
	/// </summary>
	private bool _authorizedQuit;
	public PMScript() {
	}
	public virtual void  Start (){
		_authorizedQuit = false;
		_glScript = (GLScript)GameObject.Find("GameLogic").GetComponent(typeof(GLScript));
		_dcScript = (DialogController)GameObject.Find("GameLogic").GetComponent(typeof(DialogController));
		_sldMusicVolume = Settings.GetInstance().MusicVolume;
		_sldSoundVolume = Settings.GetInstance().SoundVolume;
		_sldBrightness = Settings.GetInstance().Brightness;
		_chkFullScreen = Settings.GetInstance().IsFullScreen;
		_show = false;
	}
	public static PMScript GetInstance() {
		return _instance;
	}
	public virtual void  Awake (){
		// Keeps one instance: any later copy destroys its own GameObject, so GetInstance returns
		// the first.
		if (_instance != null) Destroy(this.gameObject); else _instance = this;
	}
	public virtual void  Update (){
		if (!TranslationController.GetInstance().inTranslation) {
			// The quit prompt selected here is drawn only once the menu is open.
			if (Input.GetKey(KeyCode.LeftApple) || Input.GetKey(KeyCode.LeftControl)) if (Input.GetKeyDown(KeyCode.Q)) _state = 6;
			// DisplayMenu flips visibility, so the same key also closes an open menu and unpauses
			// the game.
			if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape)) DisplayMenu();
		}
	}
	public virtual void  DisplayMenu (){
		// Replaces the references taken in Start with the first GLScript and DialogController
		// tagged Untagged; if none matches, the previous reference is kept.
		GLScript[] objects = Object.FindObjectsOfType(typeof(GLScript)) as GLScript[];
		for (int i = 0, count = objects.Length; i < count; i++) {
			var glScript = objects[i];
			if (glScript.tag == "Untagged") {
				_glScript = glScript;
				break;
			}
		}
		DialogController[] controllers = Object.FindObjectsOfType(typeof(DialogController)) as DialogController[];
		for (int i = 0, count = controllers.Length; i < count; i++) {
			var dcScript = controllers[i];
			if (dcScript.tag == "Untagged") {
				_dcScript = dcScript;
				break;
			}
		}
		Toggle(true);
		_state = 0;
	}
	/// <summary>
	/// With resetControllers false, only visibility and blur change, and the pause flag and dialog
	/// controller are left as they are; OnGUI relies on this after a scene load has started.
	/// </summary>
	public virtual void  Toggle ( bool resetControllers  ){
		_show = !_show;
		if (resetControllers) {
			_glScript.paused = _show;
			_dcScript.enabled = _show ? false : true;
		}
		((BlurEffect)Camera.main.GetComponent(typeof(BlurEffect))).enabled = _show;
		// Because _show flips on every call, each opening stores the spread that the next closing
		// restores.
		if (_show) {
			_cameraBlur = ((BlurEffect)Camera.main.GetComponent(typeof(BlurEffect))).blurSpread;
			((BlurEffect)Camera.main.GetComponent(typeof(BlurEffect))).blurSpread = 0.6f;
		} else ((BlurEffect)Camera.main.GetComponent(typeof(BlurEffect))).blurSpread = _cameraBlur;
	}
	public virtual void  ShowQuitWindow (){
		// A 500x250 window centred on screen; the button rects below are relative to this group.
		GUI.BeginGroup((new Rect(Screen.width / 2 - 250, Screen.height / 2 - 125, 500, 250)));
		Components.Box( new Rect( 0, 0, 500, 250), GetTranslation("Quit Game"));
		if (Components.Button( new Rect(65, 115, 175, 90), GetTranslation("Yes"))) {
			// Any exception while saving or posting is caught and dropped, so the quit still goes
			// ahead.
			try {
				((SerializationScript)GameObject.Find("Serializer").GetComponent(typeof(SerializationScript))).Save();
				var prof = Settings.GetInstance().ActivePlayerProfile;
				// Posting happens only for an active profile with a non-empty MagicToken.
				if (prof != null && prof.MagicToken != string.Empty) {
					UFacebook.MagicToken = prof.MagicToken;
					// For levels other than ZAAA_End and ZAAA_Game_Done, Random.Range(0, 10)
					// yields 0 to 9. Five of those ten values are even and post the 'completed up
					// to' message; the rest post the 'level reached' one. On those two levels a
					// completion message is posted instead. Each post uses a default URL when the
					// facebookUrl setting is empty.
					if (prof.Level != "ZAAA_End" && prof.Level != "ZAAA_Game_Done") if (Random.Range(0, 10) % 2 == 0) UFacebook.PostMessage("me", GetTranslation("Currently playing Them 1 and completed up to") + " " + GetTranslation(prof.Level) + "!", "http://media.example/Facebook/Screenshots/" + prof.Level + ".png", ((ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") != string.Empty)) ? ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") : "http://www.game.example", "Them 1", "The Summoning", string.Empty, string.Empty); else UFacebook.PostMessage("me", GetTranslation(prof.Level) + " " + GetTranslation("level reached") + "!", "http://media.example/Facebook/Screenshots/" + prof.Level + ".png", ((ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") != string.Empty)) ? ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") : "http://www.game.example", "Them 1", "The Summoning", string.Empty, string.Empty); else UFacebook.PostMessage("me", GetTranslation("Congratulations! Them Part 1 cleared! But the mystery is far from unraveled. Part 2 coming soon..."), "http://media.example/Facebook/Screenshots/" + prof.Level + ".png", ((ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") != string.Empty)) ? ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") : "http://www.game.example", "Them 1", "The Summoning", string.Empty, string.Empty);
				}
			}
			catch(System.Exception) {
			}
			// Set before Application.Quit so that OnApplicationQuit lets this quit through.
			_authorizedQuit = true;
			Application.Quit();
			_state = 0;
		}
		if (Components.Button( new Rect(270, 115, 175, 90), GetTranslation("No"))) _state = 0;
		GUI.EndGroup();
	}
	/// <summary>
	/// A centred 800x600 window. Each slider and the toggle write to Settings on every GUI pass, so
	/// changes take effect while dragging. Full screen is applied to Screen only on OK.
	/// </summary>
	public virtual void  ShowSettings (){
		GUI.BeginGroup((new Rect(Screen.width / 2 - 400, Screen.height / 2 - 300, 800, 600)));
		Components.Box( new Rect( 0, 0, 800, 600), GetTranslation("Options"));
		Settings.GetInstance().MusicVolume = Components.Slider( new Rect(40, 130, 720, 52), GetTranslation("Music Ambience Volume"), Settings.GetInstance().MusicVolume);
		Settings.GetInstance().SoundVolume = Components.Slider( new Rect(40, 220, 720, 52), GetTranslation("Sound FX Volume"), Settings.GetInstance().SoundVolume);
		Settings.GetInstance().Brightness = Components.Slider( new Rect(40, 310, 720, 52), GetTranslation("Brightness"), Settings.GetInstance().Brightness);
		Settings.GetInstance().IsFullScreen = Components.Toggle( new Rect(40, 390, 40, 50), GetTranslation("Full Screen"), Settings.GetInstance().IsFullScreen);
		// Cancel restores the snapshot of the last committed values.
		if (Components.Button( new Rect(80, 460, 175, 90), GetTranslation("Cancel"))) {
			Settings.GetInstance().MusicVolume = _sldMusicVolume;
			Settings.GetInstance().SoundVolume = _sldSoundVolume;
			Settings.GetInstance().Brightness = _sldBrightness;
			Settings.GetInstance().IsFullScreen = _chkFullScreen;
			_state = 0;
		}
		if (Components.Button( new Rect(545, 460, 175, 90), GetTranslation("OK"))) {
			// OK makes the current values the new snapshot.
			_sldMusicVolume = Settings.GetInstance().MusicVolume;
			_sldSoundVolume = Settings.GetInstance().SoundVolume;
			_sldBrightness = Settings.GetInstance().Brightness;
			_chkFullScreen = Settings.GetInstance().IsFullScreen;
			Screen.fullScreen = Settings.GetInstance().IsFullScreen;
			_state = 0;
		}
		GUI.EndGroup();
	}
	/// <summary>
	/// A quit not approved in the quit window is cancelled: the menu is opened if hidden, and the
	/// quit prompt is shown.
	/// </summary>
	public virtual void  OnApplicationQuit (){
		if (!_authorizedQuit) {
			if (!_show) DisplayMenu();
			Application.CancelQuit();
			_state = 6;
		}
	}
	public virtual string GetTranslation ( string id  ){
		var result = id;
		var tc = TranslationController.GetInstance();
		// If translations are not loaded, or no entry matches the hashed id, the id itself is
		// returned.
		if (tc.isLoaded) {
			var entry = tc.GetTranslationEntry(Utils.Hash(id));
			if (entry) result = entry.translatedText;
		} else Debug.Log("Error: TranslationController.GetInstance().isLoaded returned false");
		return result;
	}
	public virtual void  ShowPauseMenu (){
		// Each button only selects a state; the action runs on the next OnGUI pass.
		if (Components.Button( new Rect(410, 140, 225, 90), GetTranslation("Main Menu"))) _state = 1;
		if (Components.Button( new Rect(410, 230, 225, 90), GetTranslation("Restart Level"))) _state = 2;
		if (Components.Button( new Rect(410, 320, 225, 90), GetTranslation("Resume Level"))) _state = 3;
		if (Components.Button( new Rect(410, 410, 225, 90), GetTranslation("Options"))) _state = 5;
		if (Components.Button( new Rect(410, 500, 225, 90), GetTranslation("Quit Game"))) _state = 6;
	}
	public virtual void  GoToMainMenu (){
		((SerializationScript)GameObject.Find("Serializer").GetComponent(typeof(SerializationScript))).Save();
		_dcScript.ClearDialogBoxes();
		_dcScript.enabled = false;
		_glScript.onBackToMainMenu();
		// State 10 makes the next pass hide the menu with Toggle(false), which leaves the dialog
		// controller disabled.
		StartCoroutine(SceneLoader.GetInstance().LoadScene("A002_MainMenu"));
		_state = 10;
	}
	public virtual void  RestartLevel (){
		_dcScript.ClearDialogBoxes();
		var level = string.Empty;
		GLScript[] objects = Object.FindObjectsOfType(typeof(GLScript)) as GLScript[];
		for (int i = 0, count = objects.Length; i < count; i++) {
			var glScript = objects[i];
			// The level name comes from the first GLScript not flagged isInnerGL, and that scene
			// is then reloaded.
			if (!glScript.isInnerGL) {
				level = glScript.levelName;
				break;
			}
		}
		StartCoroutine(SceneLoader.GetInstance().LoadScene(level, false));
		_state = 10;
	}
	public virtual void  OnGUI (){
		GUI.skin = guiSkin;
		if (_show) {
			switch (_state) {
			case 0:
				ShowPauseMenu();
				break;
			case 1:
				GoToMainMenu();
				break;
			case 2:
				RestartLevel();
				break;
			// Resume takes two passes: 3 becomes 9, and the next pass closes the menu with
			// Toggle(true), unpausing and re-enabling dialogs.
			case 3:
				_state = 9;
				break;
			case 5:
				ShowSettings();
				break;
			case 6:
				ShowQuitWindow();
				break;
			case 9:
				Toggle(true);
				_state = 0;
				break;
			// Reached after a scene load has started; closes the menu without touching the
			// controllers.
			case 10:
				Toggle(false);
				_state = 0;
				break;
			}
		}
	}
	public virtual void  Main (){
	}
}
