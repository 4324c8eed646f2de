/**
 * 	TrailerScript.cs
 *
 * 	Handle the intro game trailer with loop and skip
 */

using UnityEngine;
using System.IO;

public class TrailerScript : MonoBehaviour
{
	public MovieTexture movieTexture;
	private bool _requestDone = false; // Control redirecting extra time

    void Awake ()
    {
		// Flag that this is first level overlay image with the fade script
		Camera.main.GetComponent("Fade").active = false;
		Camera.main.transform.position = new Vector3(0,0,0);
		
        // Init video material
        if(movieTexture != null)
        {
            audio.clip = movieTexture.audioClip;
            renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            renderer.material.mainTexture = movieTexture;
            movieTexture.Play();
        }
    }

    void Update()
    {
        // Runs once, on the first frame the video is no longer playing or is missing.
        if((movieTexture == null || movieTexture.isPlaying == false) && _requestDone == false)
        {
            // Set before reading so a missing or unreadable file is logged once, not retried every
            // frame.
            _requestDone = true;
			print("Opening survey URL: "+Application.dataPath+"/url.txt");
			try{
				StreamReader reader = new StreamReader(Application.dataPath+"/url.txt");
				// Only the first line of the file is used as the address.
				string url;
				using (reader) url = reader.ReadLine();
				Application.OpenURL(url);
				
				// Force quit
				Application.Quit();
			}
			catch (System.Exception e)
			{
				Debug.Log(e.Message);
			}
        }
    }
}
