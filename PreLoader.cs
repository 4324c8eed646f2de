using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Applies saved display and language settings, loads any branding splash images and the
/// translation dictionary, then shows the splash screens in turn before loading the main menu.
/// </summary>
public class PreLoader : MonoBehaviour
{
    private bool _isLoading;                                // Is the scene loading (or this one's splashes and dictionary)
    private List<Texture2D> _splashScreens;                 // List of splash images taken from the branding folder
    private int _index;                                     // Which splash screen to show, if there's more than one

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <returns></returns>
    private IEnumerator Start()
    {
        _isLoading = true;
        Screen.fullScreen = Settings.GetInstance().IsFullScreen;

        // Language defaults are applied only once. A configured code is upper-cased, and English
        // is used when the setting is empty.
        if (!Settings.GetInstance().DefaultsSet)
        {
            if (ConfigurationManager.GetInstance().GetAppSetting("languageCode") != string.Empty)
            {
                Settings.GetInstance().LanguageCode = ConfigurationManager.GetInstance().GetAppSetting("languageCode").ToUpper();
            }
            else
            {
                Settings.GetInstance().LanguageCode = "EN";
            }

            Settings.GetInstance().DefaultsSet = true;
        }

        _splashScreens = new List<Texture2D>();

        // retrieve any splash screens from the branding folder (any image file with the .jpg or .png extension)
        // should be placed in branding directory
        DirectoryInfo dirInfo = new DirectoryInfo(string.Format("{0}/branding/", Application.dataPath));
        // The branding folder must exist under the data path, even when it holds no images.
        FileInfo[] fileInfos = dirInfo.GetFiles();

        foreach (FileInfo fi in fileInfos)
        {
            // The extension is lower-cased first, so ".JPG" and ".PNG" files count too. Splash
            // screens are shown in the order GetFiles returns them.
            if (fi.Extension.ToLower() == ".jpg" || fi.Extension.ToLower() == ".png")
            {
                WWW www = new WWW(string.Format("file://{0}/branding/{1}", Application.dataPath, fi.Name));
                // Each image finishes loading before the next one starts, so the list is complete
                // before the animation can play.
                yield return www;
                _splashScreens.Add(www.texture);
            }
        }

        TranslationController.GetInstance().sourceLanguage = "EN";
        TranslationController.GetInstance().targetLanguage = Settings.GetInstance().LanguageCode;

        yield return StartCoroutine(TranslationController.GetInstance().LoadDictionary());

        // start animation; clicks count from now on
        _isLoading = false;
        animation.Play();
    }

    /// <summary>
    /// Updates the pre-loader scene.
    /// </summary>
    private void Update()
    {
        // A click counts the same as the animation finishing, so it skips the current splash
        // screen.
        if (!_isLoading && Input.GetMouseButtonDown(0))
        {
            AnimationCompleted();
        }
	}

    /// <summary>
    /// Shows the current splash screen as background.
    /// </summary>
    private void ChangeBackground()
    {
        if (_splashScreens != null && _index < _splashScreens.Count)
        {
            guiTexture.texture = _splashScreens[_index];
        }
    }

    /// <summary>
    /// Transition after the pre-loader animation has completed.
    /// Shows the next splash screen if there is one, otherwise loads the main menu.
    /// </summary>
    private void AnimationCompleted()
    {
        if (!_isLoading)
        {
            // With three images, indices 0, 1 and 2 are shown in turn, and finishing on index 2
            // loads the menu. With no images, the first completion loads the menu. _isLoading
            // stops a second load.
            if (_index < _splashScreens.Count - 1)
            {
                _index++;
                animation.Rewind();
            }
            else
            {
                animation.Stop();
                StartCoroutine(SceneLoader.GetInstance().LoadScene("A002_MainMenu"));
                _isLoading = true;
            }
        }        
    }
}
