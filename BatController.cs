/*
 * A clickable bat that starts its idle animation after a random delay. A click hides it, plays its
 * sound and the found effect, and adds one to the bat count in BatGameController. Once that sound
 * has stopped, Update destroys it.
 */
using UnityEngine;

public class BatController : MonoBehaviour
{
    private float _timer;
    private bool _toDelete;
    public bool isClickable;
    public GameObject foundEffect;

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start()
    {
        // Each bat gets its own delay of 1.2 to 5.5 seconds, so the bats do not start idling
        // together.
        _timer = Random.Range(1.2f, 5.5f);

        if (audio != null)
        {
            audio.volume = Settings.GetInstance().SoundVolume;
        }
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    void Update()
    {
        _timer -= Time.deltaTime;

        // The IsPlaying check restarts idle whenever it stops, rather than calling Play every
        // frame.
        if (_timer < 0f && !gameObject.animation.IsPlaying("idle"))
        {
            gameObject.animation.Play("idle");
        }

        if (_toDelete)
        {
            if (!audio.isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// http://unity3d.com/support/documentation/ScriptReference/MonoBehaviour.OnMouseDown.html
    /// </summary>
    void OnMouseDown()
    {
        if (isClickable && !_toDelete)
        {
            // Only the child renderer is hidden, so the object stays alive until its click sound
            // has finished.
            gameObject.GetComponentInChildren<Renderer>().active = false;
            audio.Play();
            // Maps world x from -100..100 and y from -75..75 onto 0..1 screen coordinates; a bat
            // at (0, 0) puts the effect at (0.5, 0.5).
            foundEffect.transform.position = new Vector3((transform.position.x + 100)/200, (transform.position.y + 75)/150, 0f);
            foundEffect.GetComponent<FoundEffect>().Play();
            BatGameController.GetInstance().bats++;
            _toDelete = true;
        }
    }
}
