/*
 * Runs the bat minigame. Start saves the main camera's culling mask and orthographic size, loads
 * the translation dictionary, then shows two intro dialogs, using DialogController's isEmpty and
 * isReady flags to pace them. Update forces the camera settings every frame and ends the stage
 * once bats reaches 10, which BatController increments per click. OnDestroy restores the saved
 * camera values.
 */
using System.Collections;
using UnityEngine;

public class BatGameController : MonoBehaviour
{
    private Camera _currentCamera;

    private int _prvCullingMask;
    private float _prvOrthographicSize;
    private bool _isLoading;
    private bool _lastDialogShown;
    public int bats;
    public GUISkin guiSkin;

    private static BatGameController _instance; // A reference to this script

    /// <summary>
    /// Returns an instance of the script
    /// </summary>
    /// <returns></returns>
    public static BatGameController GetInstance()
    {
        // Unity's bool test on a destroyed object is false, so a destroyed instance triggers a
        // fresh scene search.
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(BatGameController)) as BatGameController;

            if (!_instance)
            {
                // The method then returns null, and callers dereference it directly.
                Debug.LogError("There needs to be one active BatGameController script on a GameObject in your scene.");
            }
        }
        return _instance;
    }

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start()
	{
        _currentCamera = Camera.main;
	    // Saved before Update overwrites them, so OnDestroy can put them back.
	    _prvCullingMask = _currentCamera.cullingMask;
        _prvOrthographicSize = _currentCamera.orthographicSize;

        audio.volume = Settings.GetInstance().MusicVolume;

        TranslationController.GetInstance().sourceLanguage = "EN";
        TranslationController.GetInstance().targetLanguage = Settings.GetInstance().LanguageCode;
        // GetTranslation falls back to the raw id until this dictionary has loaded.
        yield return StartCoroutine(TranslationController.GetInstance().LoadDictionary());

        Settings.GetInstance().IsExtra = false;

        yield return new WaitForSeconds(3);
        // Not yielded; WaitToAppear below polls until the dialog box is actually queued.
        StartCoroutine(GetComponent<DialogController>().
            AddDialogBox("A", 
            "Now what? No easy way over these cliffs. And I can't afford to do this by trial and error. The way up is already an ordeal. Coming down again will only be worse. That should teach me for being a couch potato..."));
        yield return StartCoroutine(WaitToAppear());
        yield return new WaitForSeconds(1f);
        // The second dialog waits until the first box reports isReady.
        yield return StartCoroutine(WaitForReady());
        StartCoroutine(GetComponent<DialogController>().
            AddDialogBox("A", "Wait! There's something unusual about those bats. Some of them are white and they seem to converge toward the same point. I wonder where they're going. Spotting a few of them should give me a clearer indication."));

	}

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Reapplied every frame, so only these four layers render while this controller exists.
        _currentCamera.cullingMask = 1 << LayerMask.NameToLayer("Default") |
                                     1 << LayerMask.NameToLayer("BackNeighborhood") |
                                     1 << LayerMask.NameToLayer("MiddleNeighborhood") |
                                     1 << LayerMask.NameToLayer("FrontNeighborhood");
        
        _currentCamera.orthographicSize = 75f;

        // Finish this stage
        if (bats == 10)
        {
            GameStat.GetInstance().isFinished = true;
            // These flags latch, because this block runs every frame while bats stays 10; the
            // dialog and the scene load each start once.
            if (!_lastDialogShown)
            {
                StartCoroutine(GetComponent<DialogController>().
                    AddDialogBox("A", "That church! That's where the bats are going and so am I."));
                _lastDialogShown = true;
            }

            if (!_isLoading)
            {
                _isLoading = true;
                StartCoroutine(LoadScene());    
            }
            
        }
    }

    /// <summary>
    /// Each poll waits a full second, so a change in the dialog state can take up to a second to be
    /// noticed.
    /// </summary>
    private IEnumerator WaitToAppear()
    {
        while (GetComponent<DialogController>().isEmpty)
        {
            yield return new WaitForSeconds(1);
        }    
    }

    private IEnumerator WaitToDisappear()
    {
        while (!GetComponent<DialogController>().isEmpty)
        {
            yield return new WaitForSeconds(1);
        }    
    }

    private IEnumerator WaitForReady()
    {
        while (!GetComponent<DialogController>().isReady)
        {
            yield return new WaitForSeconds(1);
        }    
    }

    /// <summary>
    /// Loads the next scene only after the final dialog has appeared, become ready and been
    /// dismissed.
    /// </summary>
    private IEnumerator LoadScene()
    {
        yield return StartCoroutine(WaitToAppear());
        yield return StartCoroutine(WaitForReady());
        yield return StartCoroutine(WaitToDisappear());        
        StartCoroutine(SceneLoader.GetInstance().LoadScene("PAAA_Church_Outside"));
    }

    /// <summary>
    /// Get translation
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    private string GetTranslation(string id)
    {
        // Returns the id unchanged when the dictionary is not loaded or has no entry; for example,
        // "Skip Minigame" is shown as is.
        string labelText = id;

        TranslationController trCtrl = TranslationController.GetInstance();
        if (trCtrl.isLoaded)
        {
            TranslationEntry trEntry = trCtrl.GetTranslationEntry(Utils.Hash(id));

            if (trEntry)
            {
                labelText = trEntry.translatedText;
            }
        }
        else
        {
            Debug.Log("Error: TranslationController.GetInstance().isLoaded returned false");
        }

        return labelText;
    }

    /// <summary>
    /// Called when [GUI].
    /// </summary>
    private void OnGUI()
    {
        GUI.skin = guiSkin;

        if (!GameStat.GetInstance().isFinished)
        {
            // Skipping sets isFinished, which hides this button, and loads the scene at once
            // without waiting for any dialog.
            if (Components.Button(new Rect(825, 688, 180, 60), GetTranslation("Skip Minigame"), "customButton"))
            {
                GameStat.GetInstance().isFinished = true;
                StartCoroutine(SceneLoader.GetInstance().LoadScene("PAAA_Church_Outside"));
            }
        }
    }

    private void OnDestroy()
    {
        // Puts back the camera settings captured in Start.
        _currentCamera.cullingMask = _prvCullingMask;
        _currentCamera.orthographicSize = _prvOrthographicSize;
    }
}
