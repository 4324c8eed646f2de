/*This script allows to play a specified animation.
 * It automatically changes the texture of objects it's attached to.
 */
using System;
using UnityEngine;

//Delegates allow for calling the methods that have the same signatures
public delegate void AnimationCompleteHandler(object sender, EventArgs e);

public class AnimationPlayer : MonoBehaviour
{
	//Event that is triggered when animation is finished
	public event AnimationCompleteHandler AnimationComplete;
	Anim _currentAnimation;		//Currently played animation
	int _currentFrame;			//Index of the current frame of current animation
	float _fps = 12.5f;			//Number of frames to be shown per second
	float _animationTimerValue;	//Constant value of animation timer
	float _animationTimer;		//Value that decreases with time and, when reaches below 0, a new frame is displayed
	int _loopCount;				//Number of times a current animation is to be played
	bool _isPaused;				//Determines if current animation is paused
	bool _isGui = true;			//Determines if current object is a GUI element
	bool _isInfinite;			//Determines if current animation is to be played in infinite loop

	bool _fade;					//Changes alpha channel for smoothness
	
	//Fps setter(limited)
	public float Fps 
	{
		get 
		{
			return _fps;
		}
		set
		{
			if (value <= 0) //If fps is negative, zero
			{
				value = 12.5f;
			}
			_fps = value;
			// This is the period per frame in seconds, so 12.5 fps gives 0.08 s. Zero or negative
			// values fall back to 12.5.
			_animationTimerValue = 1 / (_fps * 1.0f);
		}
	}
	
	//Alpha channel setter
	public bool Fade {
		set {
			_fade = value;
		}
	}
	
	//Current animation getter/setter
	public Anim CurrentAnimation 
	{
		get 
		{
			return _currentAnimation;
		}
		set 
		{
			// Playback restarts at startFrame and unpauses. A null value throws when loopCount is
			// read.
			_currentAnimation = value;
			_currentFrame = _currentAnimation.startFrame;
			_loopCount = _currentAnimation.loopCount;
			_isInfinite = _currentAnimation.isInfinite;
			_isPaused = false;
		}
	}
	
	//IsGui setter/getter
	public bool IsGui 
	{
		get 
		{
			return _isGui;
		}
		set 
		{
			_isGui = value;
		}
	}
	
	//IsPaused setter/getter
	public bool IsPaused
	{
		get
		{
			return _isPaused;
		}
		set
		{
			_isPaused = value;
		}
	}
	
	//Event trigger function
	public void OnAnimationComplete(EventArgs e)
	{
		//If the event had been subscribed by any of methods, invoke it
		if (AnimationComplete != null)
		{
			AnimationComplete(this, e);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if (_fps == 0)
		{
			_fps = 12.0f;
		}
		_animationTimerValue = 1 / (_fps * 1.0f);
		_animationTimer = _animationTimerValue;
		// Picks up an Anim on the same GameObject, if there is one. Otherwise nothing plays until
		// CurrentAnimation is set.
		if (GetComponent<Anim>() != null)
		{
			_currentAnimation = GetComponent<Anim>();
			_currentFrame = _currentAnimation.startFrame;
			_loopCount = _currentAnimation.loopCount;
			_isInfinite = _currentAnimation.isInfinite;
			_isPaused = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_currentAnimation != null && !_isPaused) //Make sure that an animation is selected and it's ready to play
		{
			UpdateAnimationTimer();
		}
	}
	
	//Animation timer update
	void UpdateAnimationTimer()
	{
		_animationTimer -= Time.deltaTime;
		if (_animationTimer < 0) //If current animation frame should be changed
		{
			// After endFrame the index wraps to startFrame, not to 0.
			_currentFrame = (_currentFrame >= CurrentAnimation.endFrame) ? (CurrentAnimation.startFrame) : (++_currentFrame); //If animation is over, start over, otherwise proceed to the next frame
			// The timer resets to a full period and drops the overshoot. At most one frame
			// advances per Update, so low frame rates slow playback.
			_animationTimer = _animationTimerValue;
			//If animation is over and infinite mode is off
			if (!_isInfinite && (_currentFrame == CurrentAnimation.endFrame))
			{
				// With loopCount 2 the end is reached twice with decrements, and completion fires
				// at the end of the third pass.
				if (_loopCount == 0) //If proper loop count is achieved
				{
					_isPaused = true;
					// This fires before this step's texture is set below. A handler that replaces
					// CurrentAnimation changes what is drawn in this same step.
					OnAnimationComplete(new EventArgs());
				}
				else //If we still need to play animation
				{
					_loopCount--; //Decrease numbers of repetitions
				}
			}
			// Any exception here, such as an index past the frames array, is swallowed and the
			// frame is left undrawn.
			try
			{
				//If object is a GUI element
				if (_isGui)
				{
					guiTexture.texture = CurrentAnimation.frames[_currentFrame];
					//To make animation smoother(affects only images with spectacular animation effects)
					if (_fade)
					{
						// The ratio is 0 at startFrame, 1 halfway and 2 at endFrame. With frames 0
						// to 10, frame 8 gives ratio 1.6 and alpha 0.2.
						float ratio = (_currentFrame - CurrentAnimation.startFrame) / ((CurrentAnimation.endFrame - CurrentAnimation.startFrame)*0.5f);
						//Alpha rises in the first half of the animation and falls in the second
						if (ratio <= 1)
						{
							guiTexture.color = new Color(0.5f,0.5f,0.5f,ratio*0.5f);
						}
						else if (ratio > 1)
						{
							guiTexture.color = new Color(0.5f,0.5f,0.5f,1-ratio*0.5f);
						}
					}
				}
				//If object is a normal element
				else
				{
					renderer.material.mainTexture = CurrentAnimation.frames[_currentFrame - CurrentAnimation.startFrame];
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
