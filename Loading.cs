/*
 * Plays the Anim on this object at 0.5 frames per second and pauses it each frame once the
 * SceneLoader on the parent object reports isDone.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	private AnimationPlayer _animationPlayer;
	private SceneLoader _sceneLoader;

	private void Start()
	{
		_animationPlayer = GetComponent<AnimationPlayer>();
		_animationPlayer.Fps = 0.5f;
		_animationPlayer.CurrentAnimation = GetComponent<Anim>();
		_sceneLoader = transform.parent.gameObject.GetComponent<SceneLoader>();
	}

	private void Update()
	{
		_animationPlayer.IsPaused = _sceneLoader.isDone;
	}
}
