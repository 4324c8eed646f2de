/*This script represents an animation object.
 * It's used to store the information about a particular animation. Needs to be attached to the object on which the animation is played.
 */

using UnityEngine;

public class Anim : MonoBehaviour
{
	public int startFrame;		//Number of the first frame
	public int endFrame;			//Number of the last frame
	/// <summary>
	/// GUI playback indexes this array by frame number, and renderer playback by frame number minus
	/// startFrame.
	/// </summary>
	public Texture2D[] frames;	//Array of textures of every single frame
	/// <summary>
	/// Zero plays one pass. Each extra count adds one more pass before completion fires.
	/// </summary>
	public int loopCount;		//Index of the animation loop to be played
	public bool isInfinite;		//Determines whether to play this animation in infinite loop
}
