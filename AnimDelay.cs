using UnityEngine;

public class AnimDelay : MonoBehaviour
{
    private float _timer;

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	private void Start()
	{
		// A random delay of 1.2 to 5.5 seconds staggers the start of idle across objects. The
		// component then removes itself and leaves the animation running.
		_timer = Random.Range(1.2f, 5.5f);
	}

	/// <summary>
	/// Updates this instance.
	/// </summary>
	private void Update () 
	{
		_timer -= Time.deltaTime;
		
		if (_timer < 0f)
		{
			gameObject.animation.Play("idle");	
			print("Destroying");
			Destroy(this);
		}
	}
}
