using UnityEngine;

public class BatCounter : MonoBehaviour
{
    public Texture2D[] frames;  // Register available frames

    /// <summary>
    /// Initialize this instance.
    /// </summary>
	private void Start()
	{
	}
	
    /// <summary>
    /// Updates this instance.
    /// </summary>
	private void Update()
	{
	    // The frame index equals the number of bats found. A count at or beyond the frame count
	    // leaves the last frame shown, so 11 frames cover counts 0 to 10.
	    if (BatGameController.GetInstance().bats < frames.Length)
        {
            guiTexture.texture = frames[BatGameController.GetInstance().bats];
        }
	}
}
