using System.Collections;
using UnityEngine;

/// <summary>
/// Load a scene or sub-scene where both scenes are unloaded or one of them is unloaded
/// Usage:
///     StartCoroutine(SceneLoader.GetInstance().LoadScene("myScene"));     // unloads current scene, loads new one
///     StartCoroutine(SceneLoader.GetInstance().LoadInnerScene("myInnerScene"));   // loads an innerscene with previous scene in background
///     StartCoroutine(SceneLoader.GetInstance().RemoveInnerScene());   // unloads an innerscene revealing scene in the background
/// </summary>
public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// False from the start of a load or removal until its final fade has ended. Callers poll it to
    /// know when a transition is over.
    /// </summary>
    public bool isDone;

    private static SceneLoader _instance;   // A reference to the SceneLoader script
    private Camera _currentCamera;          // A reference to the current camera

    private bool _isInnerScene;             // Is the current scene an innerscene
    private bool _isFading;                 // Is fading in progress
    private float _alpha;                   // Current alpha of the fading
    /// <summary>
    /// Alpha changes by 0.6 per second, so a full fade from 0 to 1 takes about 1.7 seconds.
    /// </summary>
    private float _fadeSpeed = 0.6f;        // Determines how fast scene is faded to black/unveiled
    /// <summary>
    /// 1 darkens the screen towards alpha 1. -1 clears it towards alpha 0.
    /// </summary>
    private int _fadeDirection = 1;         // Determines whether screen is faded to black or unveiled

    private AsyncOperation _async;          // Used to load scene asynchronously
    public bool notActive = true;           // Show if scene is active
    
    /// <summary>
    /// Return a reference to this instance of the SceneLoader script
    /// </summary>
    /// <returns></returns>
    public static SceneLoader GetInstance()
    {
        // Returns null until some SceneLoader has run Awake.
        return _instance;
    }

    /// <summary>
    /// Awake this instance
    /// </summary>
    private void Awake()
    {
        // The first instance becomes the shared one and is kept across scene loads.
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        _alpha = 0;
        // The camera is captured once. Inner-scene culling changes apply to this camera, not to
        // cameras in later scenes.
        _currentCamera = Camera.main;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
	private void Update()
	{
        if (_isFading)
        {
            _alpha += _fadeDirection * _fadeSpeed * Time.deltaTime;
            // Clamping lets the end check below compare exactly with 0 or 1. At 60 fps each step
            // is 0.6 / 60 = 0.01.
            _alpha = Mathf.Clamp01(_alpha);
            guiTexture.color = new Color(0.5f, 0.5f, 0.5f, _alpha);
            // Requires a child named "Loading", which fades together with the overlay.
            transform.Find("Loading").guiTexture.color = new Color(0.5f, 0.5f, 0.5f, _alpha);

            // && binds tighter than ||, so each direction stops only at its own end value.
            if (_fadeDirection == -1 && _alpha == 0 || _fadeDirection == 1 && _alpha == 1)
            {
                _isFading = false;
            }
        }	
	}

    /// <summary>
    /// Loads the scene. Will set values if it's a saved level.
    /// </summary>
    /// <param name="scene">The scene.</param>
    /// <returns></returns>
    public IEnumerator LoadScene(string scene)
    {
        // Saved state is restored only when the scene is the active profile's last saved level.
        if (Settings.GetInstance().ActivePlayerProfile != null && scene == Settings.GetInstance().ActivePlayerProfile.LastLevelSaved)
        {
            yield return StartCoroutine(LoadScene(scene, true));

            Debug.Log("INFO : Loading scene with saved state");
        }
        else
        {
            yield return StartCoroutine(LoadScene(scene, false));

            Debug.Log("INFO : Loading scene without saved state");
        }
    }

    /// <summary>
    /// Loads the scene.
    /// </summary>
    /// <param name="scene">The scene.</param>
    /// <param name="loadValues">if set to <c>true</c> [load values].</param>
    /// <returns></returns>
    public IEnumerator LoadScene(string scene, bool loadValues)
    {
        // Dialog controllers stay disabled through the whole transition and are only re-enabled
        // after the fade out in OnSceneLoaded.
        isDone = false;
        notActive = false;

        // Clear any open dialogbox and disable dialogcontroller
        DialogController[] dcScripts = FindObjectsOfType(typeof(DialogController)) as DialogController[];

        for (int i = 0; i < dcScripts.Length; i++)
        {
            dcScripts[i].ClearDialogBoxes();
            dcScripts[i].enabled = false;
            print("Disabling DialogController: " + i);
        }

        FadeIn();

        // The new level only starts loading once the screen is fully dark.
        while (_isFading)
        {
            yield return null;
        }

        _async = Application.LoadLevelAsync(scene);
        // This is started, not awaited, so this coroutine ends before the scene is ready. Watch
        // isDone instead.
        StartCoroutine(OnSceneLoaded(loadValues));
    }

    /// <summary>
    /// Loads the inner scene.
    /// </summary>
    /// <param name="scene">The scene.</param>
    /// <returns></returns>
    public IEnumerator LoadInnerScene(string scene)
    {
        // Set before the fade so that OnSceneLoaded limits the camera to the Default layer.
        _isInnerScene = true;
        isDone = false;
        notActive = false;

        // Clear any open dialogbox and disable dialogcontroller
        DialogController[] dcScripts = FindObjectsOfType(typeof(DialogController)) as DialogController[];

        for (int i = 0; i < dcScripts.Length; i++)
        {
            dcScripts[i].ClearDialogBoxes();
            dcScripts[i].enabled = false;
            print("Disabling DialogController: " + i);
        }

        FadeIn();

        while (_isFading)
        {
            yield return null;
        }

        // Disable interaction of objects in scene
        TagGameObjects("PreviousObject");
        AssignLayer("FadeFX");
        _async = Application.LoadLevelAdditiveAsync(scene);
        StartCoroutine(OnSceneLoaded());
    }

    /// <summary>
    /// Will throws the corresponding events after a scene is loaded
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnSceneLoaded()
    {
        yield return StartCoroutine(OnSceneLoaded(false));
    }

    /// <summary>
    /// OnSceneLoaded method
    /// </summary>
    /// <param name="loadValues">if set to <c>true</c> [load values].</param>
    /// <returns></returns>
    public IEnumerator OnSceneLoaded(bool loadValues)
    {
        yield return _async;
        if (_isInnerScene)
        {
            // Only the Default layer is drawn, which hides the background scene moved to FadeFX.
            _currentCamera.cullingMask = 1 << LayerMask.NameToLayer("Default");
        }

        // check to see if this is a save
        if (loadValues)
        {
            // An object named Serializer must exist when saved state is loaded. GameLogic is
            // optional in both branches.
            GameObject.Find("Serializer").SendMessage("Load", null, SendMessageOptions.RequireReceiver);
            
            if (GameObject.Find("GameLogic") != null)
            {
                GameObject.Find("GameLogic").SendMessage("ResetValues", null, SendMessageOptions.RequireReceiver);
            }
        }
        else
        {
            if (GameObject.Find("GameLogic") != null)
            {
                GameObject.Find("GameLogic").SendMessage("ResetGameStatus", null, SendMessageOptions.RequireReceiver);
            }
        }

        // The screen is uncovered only after state has been restored or reset.
        FadeOut();
            
        while (_isFading)
        {
            yield return null;
        }

        // Enable dialoginteraction
        DialogController[] dcScripts = FindObjectsOfType(typeof(DialogController)) as DialogController[];

        for (int i = 0; i < dcScripts.Length; i++)
        {
            dcScripts[i].enabled = true;
            print("Enabling DialogController: " + i);
        }

        isDone = true;
    }

    /// <summary>
    /// Removes the inner scene.
    /// </summary>
    /// <returns></returns>
    public IEnumerator RemoveInnerScene()
    {
        // Does nothing when no inner scene is open.
        if (_isInnerScene == false)
        {
            yield break;
        }
        
        isDone = false;

        FadeIn();

        while (_isFading)
        {
            yield return null;
        }
            
        // The order matters. First, everything except the background is marked expired and
        // destroyed. Then the background is returned to the Default layer and untagged. Swapping
        // these steps would destroy the background or leave it hidden.
        TagGameObjects("ExpiredObject", "PreviousObject");
        DestroyGameObjects("ExpiredObject");
        AssignLayer("Default", "PreviousObject");
        ReTagGameObjects("PreviousObject", "Untagged");

        FadeOut();

        while (_isFading)
        {
            yield return null;
        }
        
        _isInnerScene = false;
        isDone = true;
    }      

    /// <summary>
    /// Turn on fade in effect.
    /// </summary>
    private void FadeIn()
    {
        // "In" means fading to black here, from alpha 0 up to 1.
        _alpha = 0;
        _isFading = true;
        _fadeDirection = 1;
    }

    /// <summary>
    /// Turn on fade out effect.
    /// </summary>
    private void FadeOut()
    {
        _alpha = 1;
        _isFading = true;
        _fadeDirection = -1;
    }

    /// <summary>
    /// Assign a layer.
    /// </summary>
    /// <param name="layerName">Name of the layer.</param>
    private void AssignLayer(string layerName)
    {
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject go in gameObjects)
        {
            // The object named "Camera" and the loader itself are skipped, so the camera keeps its
            // layer and the loader is never tagged for destruction.
            if (go.name != "Camera" && go != this.gameObject)
            {
                go.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }

    /// <summary>
    /// Assign a layer.
    /// </summary>
    /// <param name="layerName">Name of the layer.</param>
    /// <param name="tag">The tag.</param>
    private void AssignLayer(string layerName, string tag)
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);

        foreach (GameObject go in gameObjects)
        {
            if (go.name != "Camera" && go != this.gameObject)
            {
                go.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }

    /// <summary>
    /// Tag a gameobject
    /// </summary>
    /// <param name="tag">The tag.</param>
    private void TagGameObjects(string tag)
    {
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject go in gameObjects)
        {
            if (go.name != "Camera" && go != this.gameObject)
            {
                go.tag = tag;
            }
        }
    }

    /// <summary>
    /// Retag gameobjects 
    /// </summary>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    private void ReTagGameObjects(string from, string to)
    {
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject go in gameObjects)
        {
            if (go.name != "Camera" && go.tag == from && go != this.gameObject)
            {
                go.tag = to;
            }
        }
    }

    /// <summary>
    /// Tag a gameobject
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="exceptionTag">The exception tag.</param>
    private void TagGameObjects(string tag, string exceptionTag)
    {
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject go in gameObjects)
        {
            if (go.name != "Camera" && go.tag != exceptionTag && go != this.gameObject)
            {
                go.tag = tag;
            }
        }
    }

    /// <summary>
    /// Destroys the game objects.
    /// </summary>
    /// <param name="tag">The tag.</param>
    private void DestroyGameObjects(string tag)
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);

        foreach (GameObject go in gameObjects)
        {
            // DestroyImmediate removes the objects at once, so the retagging steps that follow no
            // longer find them.
            DestroyImmediate(go);
        }
    }    
}
