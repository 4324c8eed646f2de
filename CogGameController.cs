using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Facebook;

/// <summary>
/// Cog puzzle scene: waits for every cog to rotate or for the skip button, then plays the altar
/// cutscene once and loads the next scene.
/// </summary>
public class CogGameController: MonoBehaviour
{
	private GameObject[] _cogs;
	private Camera _currentCamera;
	private bool _cutSceneLoaded = false;
	private bool _cutSceneFinished = false;
	private bool _skipMinigame = false;
	
	public GUISkin guiSkin;
	
	private void Awake()
	{
		// Get a reference to the main camera
		this._currentCamera = Camera.main;
	}
	
	// Use this for initialization
	private IEnumerator Start()
	{
		// Find all cogs
		this._cogs = GameObject.FindGameObjectsWithTag("Cog");
        
        // Set the TranslationController
        TranslationController.GetInstance().sourceLanguage = "EN";
        // The target language must be set before LoadDictionary runs, since that load reads
        // targetLanguage.
        TranslationController.GetInstance().targetLanguage = Settings.GetInstance().LanguageCode;
        
        // Load the language dictionary
        yield return StartCoroutine(TranslationController.GetInstance().LoadDictionary());
		
		// Set the flag
		Settings.GetInstance().IsExtra = false;
		
		// Set the volume of this audio source
		audio.volume = Settings.GetInstance().SoundVolume;
		
		// The opening instructions appear three seconds after the dictionary has loaded.
		yield return new WaitForSeconds(3.0f);
		
		StartCoroutine(GetComponent<DialogController>().AddDialogBox("I", "Place each cogwheel in its respectively correct position so as to create contact between all cogwheels and to activate the mechanism"));
	}
	
	/// <summary>
	/// Polls once a second until the dialog controller holds a box.
	/// </summary>
	private IEnumerator WaitToAppear() 
	{
		while (GetComponent<DialogController>().isEmpty)
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Polls once a second until the dialog controller is empty again.
	/// </summary>
	private IEnumerator WaitToDisappear()
	{
		while (!GetComponent<DialogController>().isEmpty)
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Polls once a second until the dialog controller reports isReady.
	/// </summary>
	private IEnumerator WaitForReady()
	{
		while (!GetComponent<DialogController>().isReady)
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	private void FixedUpdate()
	{
		// Starts true so the AND below leaves it true only when every cog is rotating; with no
		// cogs tagged it stays true and the cutscene starts at once.
		bool isLastMovement = true;
		foreach (GameObject cog in _cogs)
		{
			isLastMovement &= cog.GetComponent<CogController>().isRotating;
		}
		
		if (isLastMovement || _skipMinigame)
		{
			// If the cut scene has not been shown yet
			if (!_cutSceneFinished)
			{
				// This runs every physics step until _cutSceneFinished is set, so each step starts
				// another ShowCutScene; the _cutSceneLoaded guard there keeps the fade part to a
				// single run.
				StartCoroutine(ShowCutScene());
			}
		}
	}
	
	private void OnGUI()
	{
		GUI.skin = guiSkin;
		
		// The skip button disappears as soon as the cutscene has started.
		if (!_cutSceneLoaded && Components.Button(new Rect(825, 688, 180, 60), GetTranslation("Skip Minigame"), "customButton"))
		{
			_skipMinigame = true;
		}
	}
	
	/// <summary>
	/// Returns the id itself when the dictionary is not loaded or has no entry for the hashed id.
	/// </summary>
	private string GetTranslation(string id)
	{
		string strValue = id;
		
		TranslationController translationController = TranslationController.GetInstance();

		if (translationController.isLoaded)
		{
			TranslationEntry translationEntry = translationController.GetTranslationEntry(Utils.Hash(id));
			
			// TranslationEntry is a UnityEngine.Object, so this tests it with Unity's implicit
			// bool conversion.
			if (translationEntry)
			{
				strValue = translationEntry.translatedText;
			}
		}
		else
		{
			Debug.Log("Error: TranslationController.GetInstance().isLoaded returned false");
		}
		
		return strValue;
	}
	
	/// <summary>
	/// The first call plays the altar sound and fades to the cutscene; every call after that only
	/// lifts the altar a step.
	/// </summary>
	private IEnumerator ShowCutScene()
	{
		// Only show it once
		if (!_cutSceneLoaded)
		{
			// Set before the first yield so calls started on later physics steps skip this block.
			_cutSceneLoaded = true;
			
			GameObject.Find("Altar").audio.volume = Settings.GetInstance().SoundVolume;
			GameObject.Find("Altar").audio.Play();
			
			yield return new WaitForSeconds(5.0f);
			
			// Apply the FadeOut effect
			Camera.main.GetComponent<FadeEffect>().FadeOut();
			
			// Suspend this coroutine until the FadeOut effect has finished
			while (!Camera.main.GetComponent<FadeEffect>().isDone)
			{
				// Wait(approximately) for 1 second before trying again
				yield return new WaitForSeconds(1.0f);
			}
			
			// Stop accessing this audio source
			audio.Stop();
			
			// Moves the cutscene object 100 units along its local z axis while the screen is faded
			// out.
			GameObject.Find("CutScene").transform.Translate(0.0f, 0.0f, -100.0f);

			// Apply the FadeIn effect
			Camera.main.GetComponent<FadeEffect>().FadeIn();
			
			// Suspend this coroutine until the FadeIn effect has finished
			while (!Camera.main.GetComponent<FadeEffect>().isDone)
			{
				// Wait(approximately) for 1 second before trying again
				yield return new WaitForSeconds(1.0f);
			}
		}
		
		// Each call lifts the altar 0.0005 units, and FixedUpdate starts one call per physics
		// step.
		GameObject.Find("Altar").transform.Translate(0.0f, 0.0005f, 0.0f);
				
		// Once the altar passes y 0.713 the next scene loads and the flag stops further calls.
		if (GameObject.Find("Altar").transform.position.y > 0.713)
		{
			// Load the scene
			StartCoroutine(SceneLoader.GetInstance().LoadScene("WAAA_Church_open_Altar"));
			
			// Set the flag
			_cutSceneFinished = true;
		}
	}
}
