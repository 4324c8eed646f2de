/*
 * Runs a main menu scene with Unity's immediate-mode GUI. Start copies persisted settings and
 * configuration defaults into local fields. Update handles the quit shortcut, the typed cheat word
 * and a timer that swaps background and noise textures. OnGUI fades the noise overlay and calls
 * one window method chosen by the integer _state. Each Show method redraws its window on every GUI
 * pass and moves to another screen only by assigning _state when a button is pressed. Profiles
 * live in _playerProfiles and are reloaded from Settings after every save, so list indices stay
 * aligned with Settings.SelectedPlayerIndex.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Must sit on an object with a GUITexture, because Update swaps that texture and OnGUI sets its
/// colour.
/// </summary>
public class MMScript : MonoBehaviour
{
    /// <summary>
    /// Assigned to GUI.skin at the start of each drawing pass, so every Components call below draws
    /// with it.
    /// </summary>
    public GUISkin guiSkin;
    public Anim[] anims;
    /// <summary>
    /// Indexed by _selectedLanguageIndex; GetLanguageIndex maps a saved code back to a position,
    /// and the Options language bar picks from this array.
    /// </summary>
    public Language[] languages;
    /// <summary>
    /// Assigned to the main camera's audio only when the current clip is missing or has another
    /// name, so the music is not restarted on a return to a menu that is already playing it.
    /// </summary>
    public AudioClip theme;

    /// <summary>
    /// Its GUITexture alternates between the two noise textures on each timer tick, and OnGUI keeps
    /// it active only while the main menu is shown.
    /// </summary>
    public GameObject noiseTransform;
    /// <summary>
    /// Its animation is replayed on every timer tick, in step with the texture swap.
    /// </summary>
    public GameObject fadeTransform;

    /// <summary>
    /// Used on even timer ticks, while the burning pair below is used on odd ones, so each pair is
    /// visible for one timerValue interval in turn.
    /// </summary>
    public Texture2D normalNoise;
    public Texture2D burningNoise;
    public Texture2D normalBackground;
    public Texture2D burningBackground;

    /// <summary>
    /// Accumulates Time.deltaTime until it passes timerValue; with the default 0.5 the textures
    /// flip about every half second, giving a full normal-to-burning cycle of about one second.
    /// </summary>
    private float _timer;
    public float timerValue = 0.5f;
    /// <summary>
    /// Always 26 entries, filled by LoadLevelThumbnails; slot i matches UnlockedLevels[i] of the
    /// active profile, which the Extras window relies on when it loads a level.
    /// </summary>
    private Texture2D[] _thumbnails;
    /// <summary>
    /// Can only be flipped with Ctrl+G once cheats are enabled; when true the main menu adds its
    /// developer buttons.
    /// </summary>
    private bool _showDebugItems;
    /// <summary>
    /// Copied from SceneLoader.isDone every frame, so OnGUI draws nothing while a scene is still
    /// loading.
    /// </summary>
    private bool _drawGui = true;
    /// <summary>
    /// Becomes true only when the facebookEnabled setting reads TRUE in any letter case; it decides
    /// whether creating a player leads to the connection window.
    /// </summary>
    private bool _facebookEnabled;

    // State 0 => Main menu   
    // State 1 => Options menu   
    // State 2 => Extras menu
    // State 3 => Profiles menu
    // State 4 => Play menu
    // State 5 => Edit player window
    // State 6 => Credits window
    // State 7 => Translation Login window
    // State 8 => Create Player window
    // State 9 => Level Select window
    // State 10 => Difficulty window
    // State 11 => Translation Language window
    // State 12 => Quit window
    // State 13 => Play level window
    // State 15 => Facebook connection window
    // State 16 => Play game window
    // State 17 => Facebook connection for quick start
    private int _state;

    // Main menu page state
    private int _selectedExtraIndex;
    /// <summary>
    /// Selected row in the developer level table; it indexes the local levels array built in
    /// ShowLevelSelection.
    /// </summary>
    private int _selectedLevelIndex;
    /// <summary>
    /// Selected row in the translator language table; it is reset to 0 after a language is
    /// confirmed.
    /// </summary>
    private int _selectedTLanguageIndex;
    /// <summary>
    /// Position in languages shown by the Options language bar; it is committed on OK and
    /// recomputed from the saved code on Cancel.
    /// </summary>
    private int _selectedLanguageIndex;
    /// <summary>
    /// Incremented once per timer tick; its parity chooses the normal or burning textures.
    /// </summary>
    private int _counter;
    /// <summary>
    /// Alpha of this object's GUITexture, eased each pass toward _maxIntensity or _minIntensity
    /// depending on _dimDir.
    /// </summary>
    private float _alpha = 0.5f;

    // Dimming variable
    private float _minIntensity = 0.05f;
    /// <summary>
    /// Target alpha while the main menu sets _dimDir to 1. The minimum above is forced to 0 when a
    /// game is started from state 4, so the background then fades out completely.
    /// </summary>
    private float _maxIntensity = 0.5f;

    // -1 => Dim
    //  1 => Brighten
    private int _dimDir = -1;

    /// <summary>
    /// Cached copy of the saved profiles; every save is followed by a reload so positions match
    /// what Settings returns.
    /// </summary>
    private List<PlayerProfile> _playerProfiles;
    private AnimationPlayer _animationPlayer;
    /// <summary>
    /// Velocity carried by reference through Mathf.SmoothDamp between passes and shared by both
    /// fade directions. The smooth time below is roughly how many seconds the alpha takes to reach
    /// its target.
    /// </summary>
    private float _dampVelocity = 0.6f;
    private float _smoothTime = 1;

    // Options Window State
    private float _sldMusicVolume;
    /// <summary>
    /// Together with the music and brightness fields, this holds the last confirmed Options value,
    /// set in Start and on OK, and written back to Settings when Options is cancelled.
    /// </summary>
    private float _sldSoundVolume;
    private float _sldBrightness;
    /// <summary>
    /// Confirmed full-screen flag, restored into Settings when Options is cancelled.
    /// </summary>
    private bool _chkFullScreen;

    // Translator window state
    private string _txtTranslatorUsername = string.Empty;
    /// <summary>
    /// Kept in a field because immediate-mode GUI keeps no text between passes; it is only passed
    /// on to Authenticate.
    /// </summary>
    private string _txtTranslatorPassword = string.Empty;

    // Edit player window state
    private string _txtPlayerName = string.Empty;
    /// <summary>
    /// The gender toggles are drawn with the negation of each other, which keeps exactly one of
    /// them set once either is clicked.
    /// </summary>
    private bool _chkMale = true;
    private bool _chkFemale;

    // Facebook details window state
    private string _txtPlayerFbUsername = string.Empty;
    private string _txtPlayerFbPassword = string.Empty;
    /// <summary>
    /// Set after the player agrees to connect and the authorization page has been opened; it
    /// switches the Facebook window to token entry.
    /// </summary>
    private bool _fbConnected = false;
    public Texture2D _playerIcon;

    // Create player difficulty
    private bool _chkEasy = true;
    /// <summary>
    /// The difficulty toggles work like the gender pair, and Start and the Create Player buttons
    /// reset them from the difficulty setting.
    /// </summary>
    private bool _chkMedium;
    private bool _chkHard;

    // Play for Developer window state
    private string _txtLevelToLoad = string.Empty;

    // Display Status Layer
    private string _lblStatus = string.Empty;

    // Check for cheatword
    private bool _cheatsEnabled = false;
    /// <summary>
    /// Rolling buffer of the last five characters typed while cheats are off.
    /// </summary>
    private string _cheatWord = string.Empty;

    // Magic token for Facebook
    private string _txtMagicToken = string.Empty;

    // Use this for initialization
    private void Start()
    {
        // Profiles must be loaded before the first OnGUI pass, because the main menu reads
        // _playerProfiles.Count.
        _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();
        // Both volumes at zero is treated as never configured and both are set to 0.5. If only one
        // of them is zero, both are kept as they are.
        if (Settings.GetInstance().SoundVolume == 0.0f && Settings.GetInstance().MusicVolume == 0.0f)
        {
            Settings.GetInstance().SoundVolume = 0.5f;
            Settings.GetInstance().MusicVolume = 0.5f;
        }

        // These snapshots are what Cancel in Options restores.
        _sldSoundVolume = Settings.GetInstance().SoundVolume;
        _sldMusicVolume = Settings.GetInstance().MusicVolume;

        // A stored brightness of exactly 0 is also treated as unset, so it becomes 0.5 on the next
        // start.
        if (Settings.GetInstance().Brightness == 0.0f)
        {
            Settings.GetInstance().Brightness = 0.5f;
        }

        _sldBrightness = Settings.GetInstance().Brightness;

        // An unknown or empty code falls back to index 0.
        _selectedLanguageIndex = GetLanguageIndex(Settings.GetInstance().LanguageCode);
        _chkFullScreen = Settings.GetInstance().IsFullScreen;

        // Applies the saved display mode as soon as the menu opens.
        Screen.fullScreen = Settings.GetInstance().IsFullScreen;

        _counter = 0;

        // EASY in any letter case selects Easy; any other value selects the second difficulty.
        string param = ConfigurationManager.GetInstance().GetAppSetting("difficulty");
        
        if (param.ToUpper() == "EASY")
        {
            _chkEasy = true;
            _chkMedium = false;
        }
        else
        {
            _chkEasy = false;
            _chkMedium = true;
        }

        if (ConfigurationManager.GetInstance().GetAppSetting("facebookEnabled").ToUpper() == "TRUE")
        {
            _facebookEnabled = true;
        }

        // The clip name is compared with the name on this line, so a different clip or no clip
        // starts the theme.
        if ((Camera.main.audio.clip == null) || (Camera.main.audio.clip.name != "Them-Theme"))
        {
            Camera.main.audio.clip = theme;
            Camera.main.audio.Play();
        }

        // Thumbnails depend on the active profile's unlocked levels; they are rebuilt whenever
        // that profile changes.
        LoadLevelThumbnails();
        // Applies the saved music volume to whichever clip is playing.
        Camera.main.audio.volume = Settings.GetInstance().MusicVolume;
    }

    /// <summary>
    /// Linear search that returns the first language whose code equals the argument. No match
    /// returns 0, which cannot be told apart from a real match on the first entry.
    /// </summary>
    private int GetLanguageIndex(string language)
    {
        for (int i = 0; i < languages.Length; i++)
        {
            if (languages[i].code == language)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Looks up the hashed id in the loaded dictionary and falls back to the id itself, so
    /// untranslated keys are shown as their English text. Nearly every label on each pass goes
    /// through here.
    /// </summary>
    private string GetTranslation(string id)
    {
        // By default we return the id that we passed as the parameter for this method
        string translated = id;

        // We get an instance of the TranslationController
        TranslationController translationController = TranslationController.GetInstance();

        // We check if it is loaded so far and then be do our remaining instructions
        // By doing this we make sure that if its not loaded, not time will be wasted
        if (translationController.isLoaded == true)
        {
            // We fetch the TranslationEntry instance
            // The get translation functions uses the id, in our case the string itself - and hashes it.
            // The return is a TranslationEntry - nice and easy
            TranslationEntry translationResource = translationController.GetTranslationEntry(Utils.Hash(id));

            // If it wasnt null, we then switch the translated string with the "translatedText" field that TranslationEntry provides
            if (translationResource)
            {
                translated = translationResource.translatedText;
            }
        }
        else
        {
            // Runs on every lookup while the dictionary is not loaded, so many lines can be logged
            // per frame.
            Debug.Log("Error: TranslationController.GetInstance().isLoaded returned false");
        }

        return translated;
    }

    /// <summary>
    /// Fills the fixed 26 slots. For example, with three unlocked levels where the third has no
    /// thumbnail asset, slots 0 and 1 get their images, and slot 2 and slots 3 to 25 get the locked
    /// icon.
    /// </summary>
    private void LoadLevelThumbnails()
    {
        _thumbnails = new Texture2D[26];

        Texture2D lockedIcon = (Texture2D)Resources.Load("Level_Thumbnails/Locked");

        string[] levels = null;

        // With no active profile, levels stays null and every slot gets the locked icon.
        if (Settings.GetInstance().ActivePlayerProfile != null)
        {
            levels = Settings.GetInstance().ActivePlayerProfile.UnlockedLevels;
        }

        int count = 0;

        if (levels != null)
        {
            count = levels.Length;
            for (int i = 0; i < count; ++i)
            {
                // Only load a thumbnail for valid levels - this is for cheat back compatibility
                Texture2D thumbnail = null;
                // Resources.Load returns null when no asset exists at the path, so unknown level
                // names show the locked icon instead of an empty slot.
                if ((thumbnail = (Texture2D)Resources.Load("Level_Thumbnails/" + levels[i])) != null)
                {
                    _thumbnails[i] = thumbnail;
                }
                else
                {
                    _thumbnails[i] = lockedIcon;
                }
            }
        }

        // Replace the rest of the images with locked icons
        for (int i = count; i < 26 ; ++i)
        {
            _thumbnails[i] = lockedIcon;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Scenes are loaded through SceneLoader coroutines started by this menu; hiding the GUI
        // while one runs stops further clicks during loading.
        _drawGui = SceneLoader.GetInstance().isDone;

        // Ctrl or Command with Q opens the quit window from any screen.
        if (Input.GetKey(KeyCode.LeftApple) || Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                _state = 12;
            }
        }

        // Once enabled, cheats stay on for the life of this component.
        if (_cheatsEnabled)
        {
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.G))
            {
                _showDebugItems = !_showDebugItems;
            }
        }
        else
        {
            // Input.inputString holds only the characters typed this frame. The buffer is cut to
            // its last five characters, so the word is recognised wherever it appears in the
            // typing.
            _cheatWord += Input.inputString;
            if (_cheatWord.Length > 5)
            {
                _cheatWord = _cheatWord.Substring(_cheatWord.Length - 5);
            }
            // The comparison runs only once at least five characters have been collected.
            if (_cheatWord.Length == 5)
            {
                if (_cheatWord.Substring(0, 5) == "ghoul")
                {
                    _cheatsEnabled = true;
                }
            }
        }

        // Simple timer function takes care of the
        _timer += Time.deltaTime;
        // The timer is reset to zero rather than reduced by timerValue, so any overshoot is
        // dropped on each tick.
        if (_timer > timerValue)
        {
            _timer = 0.0f;
            _counter++;
            fadeTransform.animation.Play();
            // Odd counts show the burning textures and even counts the normal ones.
            if (_counter % 2 == 1)
            {
                noiseTransform.guiTexture.texture = burningNoise;
                guiTexture.texture = burningBackground;
            }
            else
            {
                noiseTransform.guiTexture.texture = normalNoise;
                guiTexture.texture = normalBackground;
            }
        }
    }

    /// <summary>
    /// Runs for every GUI event. It first updates the background fade, then draws only the window
    /// that matches _state.
    /// </summary>
    private void OnGUI()
    {
        if (!_drawGui)
        {
            return;
        }

        // _dimDir was set by the window drawn on the previous pass: the main menu sets 1 and every
        // other window sets -1, so the fade follows the screen one pass later.
        if (_dimDir == 1)
        {
            _alpha = Mathf.SmoothDamp(_alpha, _maxIntensity, ref _dampVelocity, _smoothTime);
            // The noise overlay is visible only while the fade heads toward the main menu's
            // brighter target.
            noiseTransform.active = true;
        }
        else
        {
            _alpha = Mathf.SmoothDamp(_alpha, _minIntensity, ref _dampVelocity, _smoothTime);
            noiseTransform.active = false;
        }

        // A fixed mid grey tint; only the alpha changes.
        guiTexture.color = new Color(0.5f, 0.5f, 0.5f, _alpha);

        GUI.skin = guiSkin;
        // Values with no case draw nothing.
        switch (_state)
        {
            case 0:
                {
                    ShowMainMenu();
                    break;
                }
            case 1:
                {
                    ShowOptionsMenu();
                    break;
                }
            case 2:
                {
                    ShowExtrasMenu();
                    break;
                }
            case 3:
                {
                    ShowPlayersMenu();
                    break;
                }
            case 4:
                {
                    // State 4 draws no window. It starts loading the selected profile's saved
                    // level and returns to state 0 in the same pass.
                    Settings.GetInstance().IsExtra = false;
                    // Clearing the clip makes the name check in Start play the theme again the
                    // next time this menu loads.
                    Camera.main.audio.clip = null;
                    // Indexes _playerProfiles with SelectedPlayerIndex, so every path into state 4
                    // first leaves a valid selection.
                    StartCoroutine(SceneLoader.GetInstance().LoadScene(_playerProfiles[Settings.GetInstance().SelectedPlayerIndex].Level));
                    // Lets the background fade completely to transparent while the level loads.
                    _minIntensity = 0;
                    _state = 0;
                    break;
                }
            case 5:
                {
                    ShowEditPlayer();
                    break;
                }
            case 6:
                {
                    ShowCreditsMenu();
                    break;
                }
            case 7:
                {
                    ShowTranslationLogin();
                    break;
                }
            case 8:
                {
                    ShowCreatePlayer(false);
                    break;
                }
            case 9:
                {
                    ShowLevelSelection();
                    break;
                }
            case 10:
                {
                    ShowDifficultySetting();
                    break;
                }
            case 11:
                {
                    ShowTranslationLanguage();
                    break;
                }
            case 12:
                {
                    ShowQuitWindow();
                    break;
                }
            case 13:
                {
                    // Developer path: it loads any scene by the name chosen in the level table
                    // instead of the profile's level.
                    print("Loading scene: " + _txtLevelToLoad);
                    Settings.GetInstance().IsExtra = false;
                    Camera.main.audio.clip = null;
                    StartCoroutine(SceneLoader.GetInstance().LoadScene(_txtLevelToLoad));
                    _state = 0;
                    break;
                }
            case 15:
                {
                    ShowFacebookConnection(false);
                    break;
                }
            case 16:
                {
                    ShowCreatePlayer(true);
                    break;
                }
            case 17:
                {
                    ShowFacebookConnection(true);
                    break;
                }
        }
    }

    /// <summary>
    /// Starts authentication in a coroutine on OK and moves to state 11 at once. That window waits
    /// for the result and sends the player back here with a status message on failure.
    /// </summary>
    private void ShowTranslationLogin()
    {
        //Disallow all graphics
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 300, 600, 600));
        Components.Box(new Rect(0, 0, 600, 600), "Translation Settings");
        _txtTranslatorUsername = Components.TextField(new Rect(40, 130, 520, 50), "Username", _txtTranslatorUsername, 10);
        _txtTranslatorPassword = Components.PasswordField(new Rect(40, 220, 520, 50), "Password", _txtTranslatorPassword, 30);

        // Shows the message left by ShowTranslationLanguage after a failed login; Cancel clears
        // it.
        Components.Label(new Rect(40, 280, 520, 30), _lblStatus, GUI.skin.GetStyle("customLabel"), true, true);

        if (Components.Button(new Rect(60, 460, 175, 90), "Cancel"))
        {
            _lblStatus = string.Empty;
            _state = 0;
        }

        if (Components.Button(new Rect(365, 460, 175, 90), "OK"))
        {
            StartCoroutine(AuthenticationController.GetInstance().Authenticate(_txtTranslatorUsername, _txtTranslatorPassword));
            _state = 11;
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// On Yes, if the active profile has a stored token, a progress message is posted to the
    /// player's Facebook feed before the application quits.
    /// </summary>
    private void ShowQuitWindow()
    {
        //Disallow all graphics
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 125, 500, 250));
        Components.Box(new Rect(0, 0, 500, 250), GetTranslation("Quit Game"));

        if (Components.Button(new Rect(65, 115, 175, 90), GetTranslation("Yes")))
        {
            try
            {
                PlayerProfile playerProfile = Settings.GetInstance().ActivePlayerProfile;

                // Profiles without a token, or no active profile, skip the post and go straight to
                // quitting.
                if (playerProfile != null && playerProfile.MagicToken != string.Empty)
                {
                    UFacebook.MagicToken = playerProfile.MagicToken;

                    // Profiles on either end level get the fixed completion message. All others
                    // get one of two progress phrasings.
                    if (playerProfile.Level != "ZAAA_End" && playerProfile.Level != "ZAAA_Game_Done")
                    {
                        System.Random rndNum = new System.Random();

                        // Next(10) returns 0 to 9, and five of those are even, so each phrasing
                        // has a one-in-two chance.
                        if (rndNum.Next(10) % 2 == 0)
                        {
                            // The screenshot address is built from the level name. The link uses
                            // the facebookUrl setting, or the fixed address when that setting is
                            // empty.
                            UFacebook.PostMessage("me",
                                    string.Format("{0} {1}!", GetTranslation("Currently playing Them 1 and completed up to"), GetTranslation(playerProfile.Level)),
                                "http://screenshots.example/Facebook/Screenshots/" + playerProfile.Level + ".png",
                                    (ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") != string.Empty) ? ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") : "http://www.studio.example",
                                "Them 1",
                                "The Summoning",
                                string.Empty,
                                string.Empty);
                        }
                        else
                        {
                            UFacebook.PostMessage("me",
                                string.Format("{0} {1}!", GetTranslation(playerProfile.Level), GetTranslation("level reached")),
                                "http://screenshots.example/Facebook/Screenshots/" + playerProfile.Level + ".png",
                                    (ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") != string.Empty) ? ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") : "http://www.studio.example",
                                "Them 1",
                                "The Summoning",
                                string.Empty,
                                string.Empty);
                        }
                    }
                    else
                    {
                        UFacebook.PostMessage("me",
                                GetTranslation("Congratulations! Them Part 1 cleared! But the mystery is far from unraveled. Part 2 coming soon..."),
                                "http://screenshots.example/Facebook/Screenshots/" + playerProfile.Level + ".png",
                            (ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") != string.Empty) ? ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") : "http://www.studio.example",
                            "Them 1",
                            "The Summoning",
                            string.Empty,
                            string.Empty);
                    }
                }
            }
            catch (System.Exception) { }

            // Application.Quit has no effect in the editor, so resetting _state brings the main
            // menu back there.
            Application.Quit();
            _state = 0;
        }

        if (Components.Button(new Rect(270, 115, 175, 90), GetTranslation("No")))
        {
            _state = 0;
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Polls the authentication coroutine on every pass and draws only the group until isDone is
    /// true.
    /// </summary>
    private void ShowTranslationLanguage()
    {
        //Disallow all graphics
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 300, 400, 600));

        if (AuthenticationController.GetInstance().isDone == true)
        {
            if (AuthenticationController.GetInstance().isAuthenticated == true)
            {
                Components.Box(new Rect(0, 0, 400, 600), GetTranslation("Select Language"));

                string[] accessibleLanguages = AuthenticationController.GetInstance().accessibleLanguages;

                // Converts the accessible language codes into the single-column layout that
                // Components.Table expects.
                string[,] languages = new string[accessibleLanguages.Length, 1];
                for (int i = 0; i < accessibleLanguages.Length; i++)
                {
                    languages[i, 0] = accessibleLanguages[i];
                }

                _selectedTLanguageIndex = Components.Table(new Rect(45, 70, 320, 350), new string[] { GetTranslation("Languages") }, languages, _selectedTLanguageIndex);

                if (Components.Button(new Rect(120, 460, 175, 90), "OK"))
                {
                    // Puts the translation controller into translation mode from English to the
                    // chosen language and loads that dictionary in a coroutine.
                    TranslationController.GetInstance().inTranslation = true;
                    TranslationController.GetInstance().sourceLanguage = "EN";
                    TranslationController.GetInstance().targetLanguage = languages[_selectedTLanguageIndex, 0];

                    TranslationController.GetInstance().translator = _txtTranslatorUsername;

                    // We load the Dictionary, this is only setup to work with a target (ie. one language only)
                    StartCoroutine(TranslationController.GetInstance().LoadDictionary());
                    _selectedTLanguageIndex = 0;
                    _lblStatus = string.Empty;
                    _state = 0;
                }
            }
            else
            {
                // A finished but failed authentication returns to the login window with this
                // status text.
                _lblStatus = "Incorrect username or password";
                _state = 7;
            }
        }
        GUI.EndGroup();
    }

    private void ShowMainMenu()
    {
        // Only the main menu sets the fade toward the brighter target and shows the noise overlay.
        _dimDir = 1;

        // Main menu buttons use fixed screen positions without a group, unlike the centred
        // windows.
        if (Components.Button(new Rect(540, 450, 225, 90), GetTranslation("Options")))
        {
            _state = 1;
        }

        if (Components.Button(new Rect(280, 540, 225, 90), GetTranslation("Extras")))
        {
            _state = 2;
        }

        if (Components.Button(new Rect(280, 450, 225, 90), GetTranslation("Profiles")))
        {
            _state = 3;
        }

        if (Components.Button(new Rect(540, 540, 225, 90), GetTranslation("About")))
        {
            _state = 6;
        }

        // With no profiles, Play goes through Create Player in start-immediately mode, which ends
        // in state 4 or in the Facebook window for quick start.
        if (_playerProfiles.Count == 0)
        {
            if (Components.Button(new Rect(410, 650, 225, 90), GetTranslation("Play")))
            {
                _state = 16;
            }
        }
        else
        {
            if (Components.Button(new Rect(410, 650, 225, 90), GetTranslation("Play")))
            {
                // A finished profile is not replayed. A fresh profile with the same name, gender
                // and difficulty at the first level is saved, and the last entry of the reloaded
                // list is taken as the new selection and active player before state 4 loads it.
                if (Settings.GetInstance().ActivePlayerProfile.Level == "ZAAA_Game_Done")
                {
                    PlayerProfile newItem = new PlayerProfile();
                    newItem.Name = Settings.GetInstance().ActivePlayerProfile.Name;
                    newItem.Gender = Settings.GetInstance().ActivePlayerProfile.Gender;
                    newItem.Difficulty = Settings.GetInstance().ActivePlayerProfile.Difficulty;
                    newItem.Level = "AAAA_Player_Home";

                    Settings.GetInstance().SavePlayerProfile(newItem);
                    _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();
                    Settings.GetInstance().SelectedPlayerIndex = _playerProfiles.Count - 1;
                    Settings.GetInstance().ActivePlayerId = _playerProfiles[Settings.GetInstance().SelectedPlayerIndex].Id;
                }

                _state = 4;
            }
        }

        // Small exit icon in the top corner that opens the quit confirmation.
        if (Components.Button(new Rect(981, 10, 33, 33), string.Empty, "customExitButton"))
        {
            _state = 12;
        }

        // Developer buttons that appear only after the cheat word and Ctrl+G.
        if (_showDebugItems)
        {
            if (Components.Button(new Rect(10, 100, 225, 90), GetTranslation("Translate")))
            {
                _state = 7;
            }

            if (Components.Button(new Rect(10, 10, 225, 90), GetTranslation("Play For Dev")))
            {
                _state = 9;
            }

            if (Components.Button(new Rect(10, 190, 225, 90), GetTranslation("Facebook Details")))
            {
                _state = 15;
            }

            if (Components.Button(new Rect(10, 280, 225, 90), GetTranslation("Clear PlayerPrefs")))
            {
                // Deletes every PlayerPrefs key the application has stored.
                PlayerPrefs.DeleteAll();
            }
        }
    }

    // Render the Options window
    private void ShowOptionsMenu()
    {
        //Disallow all graphics
        _dimDir = -1;

        // Sliders and the toggle write straight into Settings on every pass, so edits take effect
        // as they are made. The snapshot fields are what make Cancel able to undo them.
        GUI.BeginGroup(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 360, 800, 720));
        Components.Box(new Rect(0, 0, 800, 720), GetTranslation("Options"));

        Settings.GetInstance().MusicVolume = Components.Slider(new Rect(40, 120, 720, 52), GetTranslation("Music Ambience Volume"), Settings.GetInstance().MusicVolume);
        Settings.GetInstance().SoundVolume = Components.Slider(new Rect(40, 205, 720, 52), GetTranslation("Sound FX Volume"), Settings.GetInstance().SoundVolume);
        Settings.GetInstance().Brightness = Components.Slider(new Rect(40, 290, 720, 52), GetTranslation("Brightness"), Settings.GetInstance().Brightness);
        Settings.GetInstance().IsFullScreen = Components.Toggle(new Rect(40, 360, 40, 50), GetTranslation("Full Screen"), Settings.GetInstance().IsFullScreen);

        // The language bar is drawn only when isMultiLanguage reads TRUE in any letter case.
        string param = ConfigurationManager.GetInstance().GetAppSetting("isMultiLanguage");
        
        if (param.ToUpper() == "TRUE")
        {
            _selectedLanguageIndex = Components.LanguageBar(new Rect(50, 410, 690, 150), new Rect(0, 0, 128, 128), languages, _selectedLanguageIndex);
        }

        // Restores the confirmed values. The language index is recomputed from the saved code
        // because the bar may have moved it.
        if (Components.Button(new Rect(80, 580, 175, 90), GetTranslation("Cancel")))
        {
            // Restore back the settings
            Settings.GetInstance().MusicVolume = _sldMusicVolume;
            Settings.GetInstance().SoundVolume = _sldSoundVolume;
            Settings.GetInstance().Brightness = _sldBrightness;

            _selectedLanguageIndex = GetLanguageIndex(Settings.GetInstance().LanguageCode);
            Settings.GetInstance().LanguageIndex = _selectedLanguageIndex;

            Settings.GetInstance().IsFullScreen = _chkFullScreen;
            _state = 0;
        }

        if (Components.Button(new Rect(545, 580, 175, 90), GetTranslation("OK")))
        {
            // The new values become the confirmed snapshot for the next Cancel.
            _sldMusicVolume = Settings.GetInstance().MusicVolume;
            _sldSoundVolume = Settings.GetInstance().SoundVolume;

            _sldBrightness = Settings.GetInstance().Brightness;

            // Compared before LanguageCode is overwritten below. A language change with an active
            // player clears that profile's saved level state, so the level is not resumed with
            // data from the old language.
            if (languages[_selectedLanguageIndex].code != Settings.GetInstance().LanguageCode && Settings.GetInstance().ActivePlayerId > -1)
            {
                PlayerProfile playerProfile = Settings.GetInstance().ActivePlayerProfile;
                playerProfile.LastLevelSaved = string.Empty;
                playerProfile.LevelData = string.Empty;
                Settings.GetInstance().SavePlayerProfile(playerProfile);
                _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();
            }

            Settings.GetInstance().LanguageCode = languages[_selectedLanguageIndex].code;
            Settings.GetInstance().LanguageIndex = _selectedLanguageIndex;

            // Save the FullScreen Setting
            _chkFullScreen = Settings.GetInstance().IsFullScreen;

            // Full-screen changes reach the display only on OK; Cancel just restores the flag.
            Screen.fullScreen = Settings.GetInstance().IsFullScreen;

            _state = 0;

            // Reloads the dictionary for the new language and applies the confirmed music volume
            // to the playing clip.
            TranslationController.GetInstance().sourceLanguage = "EN";
            TranslationController.GetInstance().targetLanguage = Settings.GetInstance().LanguageCode;
            Camera.main.audio.volume = Settings.GetInstance().MusicVolume;

            StartCoroutine(TranslationController.GetInstance().LoadDictionary());
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Shows the 26 thumbnails. OK loads the unlocked level at the chosen slot, flagged as an
    /// extra. Locked slots, out-of-range picks or no active profile just close the window.
    /// </summary>
    private void ShowExtrasMenu()
    {
        //Disallow all graphics
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 300, 800, 600));
        Components.Box(new Rect(0, 0, 800, 600), GetTranslation("Extras"));

        _selectedExtraIndex = Components.PictureTable(new Rect(105, 90, 590, 340), new Rect(0, 0, 182, 140), _thumbnails, _selectedExtraIndex);

        if (Components.Button(new Rect(80, 460, 175, 90), GetTranslation("Cancel")))
        {
            _state = 0;
        }

        if (Components.Button(new Rect(545, 460, 175, 90), GetTranslation("OK")))
        {
            if (Settings.GetInstance().ActivePlayerProfile != null)
            {
                // Slots at or beyond the number of unlocked levels hold the locked icon and have
                // no level to load.
                if ((_selectedExtraIndex >= 0) && (_selectedExtraIndex < Settings.GetInstance().ActivePlayerProfile.UnlockedLevels.Length))
                {
                    if (Settings.GetInstance().ActivePlayerProfile.UnlockedLevels[_selectedExtraIndex] != string.Empty)
                    {
                        Settings.GetInstance().IsExtra = true;
                        StartCoroutine(SceneLoader.GetInstance().LoadScene(Settings.GetInstance().ActivePlayerProfile.UnlockedLevels[_selectedExtraIndex]));
                    }
                }
            }
            _state = 0;
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Rebuilds the profile table from _playerProfiles on every pass, so saved changes show
    /// immediately.
    /// </summary>
    private void ShowPlayersMenu()
    {
        //Disallow all graphics
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 455, Screen.height / 2 - 300, 910, 600));
        Components.Box(new Rect(0, 0, 910, 600), GetTranslation("Profiles"));

        string[] columns = new string[] { GetTranslation("Player"), GetTranslation("Level"), GetTranslation("Difficulty"), GetTranslation("Time") };
        string[,] profiles = new string[_playerProfiles.Count, 4];

        for (int i = 0; i < _playerProfiles.Count; i++)
        {
            profiles[i, 0] = _playerProfiles[i].Name;
            profiles[i, 1] = GetTranslation(_playerProfiles[i].Level) + string.Empty;
            // Difficulty 1 shows Easy; any other value shows the standard label.
            profiles[i, 2] = _playerProfiles[i].Difficulty == 1 ? GetTranslation("Easy") : GetTranslation("Standard Game");

            // Time is in milliseconds. For example, 3,725,000 gives hour 1, minutes 125,000 /
            // 60,000 = 2 and seconds 5,000 / 1,000 = 5, shown as 01:02:05.
            int hour = _playerProfiles[i].Time / 3600000;
            int min = (_playerProfiles[i].Time % 3600000) / 60000;
            int sec = (_playerProfiles[i].Time % 3600000) % 60000 / 1000;

            profiles[i, 3] = (hour < 10 ? "0" : string.Empty) + hour + ":" + (min < 10 ? "0" : string.Empty) + min + ":" + (sec < 10 ? "0" : string.Empty) + sec;
        }

        // The table's selection goes straight into Settings.SelectedPlayerIndex, which is shared
        // with state 4 and the edit window.
        Settings.GetInstance().SelectedPlayerIndex = Components.Table(new Rect(40, 85, 840, 300), columns, profiles, Settings.GetInstance().SelectedPlayerIndex);

        if (Components.Button(new Rect(260, 460, 175, 90), GetTranslation("Remove")))
        {
            // Removing marks the profile inactive and saves it rather than deleting it. After the
            // reload, the first remaining profile becomes selected and active, or both ids become
            // -1 when none remain.
            if (Settings.GetInstance().SelectedPlayerIndex > - 1)
            {
                _playerProfiles[Settings.GetInstance().SelectedPlayerIndex].IsActive = 0;
                Settings.GetInstance().SavePlayerProfile(_playerProfiles[Settings.GetInstance().SelectedPlayerIndex]);
                _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();

                if (_playerProfiles.Count > 0)
                {
                    Settings.GetInstance().SelectedPlayerIndex = 0;
                    Settings.GetInstance().ActivePlayerId = _playerProfiles[Settings.GetInstance().SelectedPlayerIndex].Id;
                }
                else
                {
                    Settings.GetInstance().SelectedPlayerIndex = -1;
                    Settings.GetInstance().ActivePlayerId = -1;
                }
            }
        }

        if (Components.Button(new Rect(460, 460, 175, 90), GetTranslation("Add")))
        {
            _state = 8;
        }

        if (Components.Button(new Rect(60, 460, 175, 90), GetTranslation("Cancel")))
        {
            _state = 0;
        }

        if (Components.Button(new Rect(660, 460, 175, 90), GetTranslation("OK")))
        {
            // OK makes the selected profile the active one and rebuilds the thumbnails from its
            // unlocked levels.
            _state = 0;
            if (Settings.GetInstance().SelectedPlayerIndex >= 0)
            {
                Settings.GetInstance().ActivePlayerId = _playerProfiles[Settings.GetInstance().SelectedPlayerIndex].Id;
                LoadLevelThumbnails();
            }
        }
        GUI.EndGroup();
    }

    // Render Difficulty difficulty window
    private void ShowDifficultySetting()
    {
        //Disallow all graphics
        _dimDir = -1;

        // The two toggles are kept mutually exclusive by drawing each with the negation of the
        // other; Easy maps to 1 and Casual to 2.
        GUI.BeginGroup(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 200, 600, 400));
        Components.Box(new Rect(0, 0, 600, 400), GetTranslation("Difficulty"));

        _chkEasy = Components.Toggle(new Rect(40, 100, 40, 50), GetTranslation("Easy"), !_chkMedium);
        _chkMedium = Components.Toggle(new Rect(40, 150, 40, 50), GetTranslation("Casual"), !_chkEasy);

        if (Components.Button(new Rect(215, 260, 175, 90), GetTranslation("OK")))
        {
            PlayerProfile playerProfile = Settings.GetInstance().ActivePlayerProfile;

            if (_chkEasy)
            {
                playerProfile.Difficulty = 1;
            }
            else if (_chkMedium)
            {
                playerProfile.Difficulty = 2;
            }

            // The edited profile is written back through the ActivePlayerProfile setter, then the
            // cached list is reloaded.
            Settings.GetInstance().ActivePlayerProfile = playerProfile;

            _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();
            _state = 0;
        }

        GUI.EndGroup();
    }

    // Sometimes we need to start the game immediately. This bool allows us to do that
    // Create Player Profile window
    private void ShowCreatePlayer(bool startImmediately)
    {
        // The same window serves Add from Profiles and Play with no profiles; startImmediately
        // only changes where OK leads.
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 240, 600, 480));
        Components.Box(new Rect(0, 0, 600, 480), GetTranslation("Create Player"));

        _chkMale = Components.Toggle(new Rect(60, 200, 40, 50), GetTranslation("Male"), !_chkFemale);
        _chkFemale = Components.Toggle(new Rect(60, 240, 40, 50), GetTranslation("Female"), !_chkMale);

        _txtPlayerName = Components.TextField(new Rect(60, 130, 480, 50), GetTranslation("Player Name"), _txtPlayerName, 10);

        // Easy is drawn below the standard option, but their exclusivity works the same way as the
        // gender pair.
        _chkEasy = Components.Toggle(new Rect(330, 240, 40, 50), GetTranslation("Easy"), !_chkMedium);
        _chkMedium = Components.Toggle(new Rect(330, 200, 40, 50), GetTranslation("Standard Game"), !_chkEasy);

        // Cancel clears the name and resets difficulty to the configured default, so the next
        // visit starts fresh.
        if (Components.Button(new Rect(60, 340, 175, 90), GetTranslation("Cancel")))
        {
            _txtPlayerName = string.Empty;

            string param = ConfigurationManager.GetInstance().GetAppSetting("difficulty");
            
            if (param.ToUpper() == "EASY")
            {
                _chkEasy = true;
                _chkMedium = false;
            }
            else
            {
                _chkEasy = false;
                _chkMedium = true;
            }

            _state = 0;
        }

        if (Components.Button(new Rect(365, 340, 175, 90), GetTranslation("OK")))
        {
            // The new profile starts at the first level with difficulty 2 for the standard option
            // or 1 for Easy. It is selected as the last entry of the reloaded list.
            PlayerProfile newItem = new PlayerProfile();
            newItem.Name = _txtPlayerName;
            newItem.Gender = _chkMale ? PLAYER_GENDER.MALE : PLAYER_GENDER.FEMALE;
            newItem.Level = "AAAA_Player_Home";
            newItem.Difficulty = _chkMedium ? 2 : 1;
            Settings.GetInstance().SavePlayerProfile(newItem);
            _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();
            Settings.GetInstance().SelectedPlayerIndex = _playerProfiles.Count - 1;

            _txtPlayerName = string.Empty;

            string param = ConfigurationManager.GetInstance().GetAppSetting("difficulty");
            
            if (param.ToUpper() == "EASY")
            {
                _chkEasy = true;
                _chkMedium = false;
            }
            else
            {
                _chkEasy = false;
                _chkMedium = true;
            }

            // Rebuilds thumbnails, because selection and profile data may have changed.
            LoadLevelThumbnails();

            // With Facebook enabled, OK leads to the connection window, in start mode 17 or normal
            // mode 15. Otherwise it leads to state 4 to play at once, or back to the main menu.
            if (_facebookEnabled)
            {
                if (startImmediately == true)
                {
                    _state = 17;
                }
                else
                {
                    _state = 15;
                }
            }
            else if (startImmediately == true)
            {
                _state = 4;
            }
            else
            {
                _state = 0;
            }
        }
        GUI.EndGroup();
    }

    // 5 => Edit Player Profile window
    private void ShowEditPlayer()
    {
        // Saves the name and gender to the profile at SelectedPlayerIndex, and both buttons return
        // to the Profiles window rather than the main menu.
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 165, 600, 380));
        Components.Box(new Rect(0, 0, 600, 380), GetTranslation("Edit Profile"));

        Components.Label(new Rect(280, 100, 260, 30), GetTranslation("Gender"), GUI.skin.GetStyle("customLabel"), true, true);

        // Uses the same negated-toggle pairing as Create Player, but these labels are passed
        // untranslated.
        _chkMale = Components.Toggle(new Rect(315, 135, 40, 50), "Male", !_chkFemale);
        _chkFemale = Components.Toggle(new Rect(430, 135, 40, 50), "Female", !_chkMale);

        _txtPlayerName = Components.TextField(new Rect(40, 130, 260, 50), GetTranslation("Player Name"), _txtPlayerName, 10);

        if (Components.Button(new Rect(60, 230, 175, 90), GetTranslation("Cancel")))
        {
            _txtPlayerName = string.Empty;
            _state = 3;
        }

        if (Components.Button(new Rect(365, 230, 175, 90), GetTranslation("OK")))
        {
            _playerProfiles[Settings.GetInstance().SelectedPlayerIndex].Name = _txtPlayerName;
            _playerProfiles[Settings.GetInstance().SelectedPlayerIndex].Gender = _chkMale ? PLAYER_GENDER.MALE : PLAYER_GENDER.FEMALE;
            Settings.GetInstance().SavePlayerProfile(_playerProfiles[Settings.GetInstance().SelectedPlayerIndex]);
            _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();
            _txtPlayerName = string.Empty;
            _state = 3;
        }
        GUI.EndGroup();
    }

    // 9 => Level Selection window
    private void ShowLevelSelection()
    {
        // Developer list of 34 fixed scene names. OK stores the chosen name and switches to state
        // 13, which loads it.
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 300, 500, 600));
        Components.Box(new Rect(0, 0, 500, 600), string.Empty);

        string[] columns = new string[] { GetTranslation("Level") };
        string[,] levels = new string[34, 1];
        levels[0, 0] = "AAAA_Player_Home";
        levels[1, 0] = "BAAA_Mansion_Gate_Night";
        levels[2, 0] = "CAAA_Mansion_Livingroom";
        levels[3, 0] = "CBAA_closeup_portrait_left_game";
        levels[4, 0] = "CCAA_closeup_portrait_right_game";
        levels[5, 0] = "CDAA_closeup_clock";
        levels[6, 0] = "CEAA_Mansion_Livingroom2";
        levels[7, 0] = "DAAA_Mansion_Bedroom";
        levels[8, 0] = "DBAA_Mansion_Bedroom_Carousel";
        levels[9, 0] = "EAAA_Mansion_Hall";
        levels[10, 0] = "FAAA_Interrogationroom";
        levels[11, 0] = "GAAA_Mansion_Gate_Day";
        levels[12, 0] = "HAAA_Mansion_front_garden";
        levels[13, 0] = "IAAA_Mansion_Diningroom";
        levels[14, 0] = "JAAA_Mansion_Back_garden";
        levels[15, 0] = "KAAA_Mansion_cellar";
        levels[16, 0] = "LAAA_Underground_passage";
        levels[17, 0] = "MAAA_Cave";
        levels[18, 0] = "MBAA_Cave_code";
        levels[19, 0] = "MCAA_Cave_uv";
        levels[20, 0] = "MDAA_Cave_uv_code";
        levels[21, 0] = "NAAA_Underwater";
        levels[22, 0] = "PAAA_Church_Outside";
        levels[23, 0] = "QAAA_Church_Cemetry";
        levels[24, 0] = "QBAA_Church_Cemetry_door";
        levels[25, 0] = "RAAA_Church_Entrance_Hall";
        levels[26, 0] = "SAAA_Church_Altar";
        levels[27, 0] = "TAAA_Church_Secret_Door";
        levels[28, 0] = "UAAA_Church_chaplainsroom";
        levels[29, 0] = "VAAA_Church_Belfry";
        levels[30, 0] = "WAAA_Church_open_Altar";
        levels[31, 0] = "XAAA_Church_Library";
        levels[32, 0] = "YAAA_Church_Lab";
        levels[33, 0] = "ZAAA_End";

        _selectedLevelIndex = Components.Table(new Rect(40, 45, 420, 350), columns, levels, _selectedLevelIndex);

        if (Components.Button(new Rect(60, 460, 175, 90), GetTranslation("Cancel")))
        {
            _state = 0;
        }

        if (Components.Button(new Rect(250, 460, 175, 90), GetTranslation("OK")))
        {
            // _selectedLevelIndex comes from the table drawn over this same 34-row array.
            _txtLevelToLoad = levels[_selectedLevelIndex, 0];
            _state = 13;
        }

        GUI.EndGroup();
    }

    // Render Credits window
    private void ShowCreditsMenu()
    {
        //Disallow all graphics
        _dimDir = -1;

        // Both buttons simply close the window.
        GUI.BeginGroup(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 300, 800, 600));
        Components.Box(new Rect(0, 0, 800, 600), GetTranslation("About"));

        Components.Label(new Rect(0, 0, 800, 600), GetTranslation("Credits Text"), GUI.skin.GetStyle("customCredits"), true, true);

        if (Components.Button(new Rect(60, 460, 175, 90), GetTranslation("Cancel")))
        {
            _state = 0;
        }

        if (Components.Button(new Rect(545, 460, 175, 90), GetTranslation("OK")))
        {
            _state = 0;
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Two steps. Yes opens the authorization page in the browser and switches to a token field. OK
    /// then stores the pasted token on the active profile and UFacebook, posts a start message,
    /// saves and reloads. Every exit goes to state 0, or to 4 when started for play.
    /// </summary>
    private void ShowFacebookConnection(bool startImmediately)
    {
        _dimDir = -1;

        GUI.BeginGroup(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 180, 600, 360));
        Components.Box(new Rect(0, 0, 600, 360), GetTranslation("Connect to Facebook?"));

        if (_fbConnected)
        {
            _txtMagicToken = Components.TextField(new Rect(40, 130, 520, 50), GetTranslation("Facebook Token (paste token here)"), _txtMagicToken, 1024);

            if (Components.Button(new Rect(360, 220, 175, 90), GetTranslation("Cancel")))
            {
                _fbConnected = false;
                _txtMagicToken = string.Empty;
                _state = 0;
            }

            if (Components.Button(new Rect(60, 220, 175, 90), GetTranslation("OK")))
            {
                PlayerProfile playerProfile = Settings.GetInstance().ActivePlayerProfile;
                
                // The token must reach the profile so the quit window can post again on later
                // runs.
                playerProfile.MagicToken = _txtMagicToken;

                UFacebook.MagicToken = _txtMagicToken;

                UFacebook.PostMessage("me",
                        "Started playing Them 1!!",
                        "http://screenshots.example/Facebook/Screenshots/A000_Title_Screen.png",
                        (ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") != string.Empty ? ConfigurationManager.GetInstance().GetAppSetting("facebookUrl") : "http://www.studio.example"),
                        "Them 1",
                        "The Summoning",
                        "Them: The Summoning is the first chapter of a three-part story that takes you deep into the heart of mystery. After the enigmatic death of a close friend that leaves you in dismay, you're framed for murder of another. Get to the bottom of it all by playing games with destiny while eluding a dogged investigator and engaging with the paranormal.",
                        "source");

                // Save the profile data.
                Settings.GetInstance().ActivePlayerProfile = playerProfile;
                _playerProfiles = Settings.GetInstance().LoadPlayerProfiles();

                // Clearing the token field and flag lets the window start again from the Yes/No
                // step next time.
                _txtMagicToken = string.Empty;
                _fbConnected = false;

                if (startImmediately == false)
                {
                    _state = 0;
                }
                else
                {
                    _state = 4;
                }
            }
        }
        else
        {
            // Declining still continues to the game in quick-start mode, so the connection step is
            // optional.
            if (Components.Button(new Rect(360, 220, 175, 90), GetTranslation("No")))
            {
                _fbConnected = false;

                if (startImmediately == false)
                {
                    _state = 0;
                }
                else
                {
                    _state = 4;
                }
            }

            if (Components.Button(new Rect(60, 220, 175, 90), GetTranslation("Yes")))
            {
                // The browser page comes first; the token the player pastes into the next view
                // comes from there.
                Application.OpenURL("https://graph.facebook.com/oauth/authorize?client_id=YOUR_FACEBOOK_APP_ID&redirect_uri=http://screenshots.example/Facebook/MagicToken.html&type=user_agent&display=page&scope=publish_stream,offline_access");

                _fbConnected = true;
            }
        }

        GUI.EndGroup();
    }
}
