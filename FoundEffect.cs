using UnityEngine;

/// <summary>
/// A found-bat effect, placed by BatController in 0..1 screen coordinates and played once per bat
/// found.
/// </summary>
public class FoundEffect : MonoBehaviour
{
    private AnimationPlayer _animationPlayer;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Awake()
    {
        // Configured in Awake so it is ready before any Play call. Requires AnimationPlayer and
        // Anim components on the same object.
        _animationPlayer = GetComponent<AnimationPlayer>();
        print(_animationPlayer);
        // Display 50 frames per second
        _animationPlayer.Fps = 50;
        // Set animation to be played
        _animationPlayer.CurrentAnimation = GetComponent<Anim>();
        // Declare the animation complete event
        _animationPlayer.AnimationComplete += Player_AnimationComplete;
        // Set the fade effect
        _animationPlayer.Fade = true;
    }

    /// <summary>
    /// Play this instance.
    /// </summary>
    public void Play()
    {
        if (_animationPlayer != null)
        {
            // Start animation
            guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0f);
            _animationPlayer.CurrentAnimation = GetComponent<Anim>();
            _animationPlayer.AnimationComplete -= Player_AnimationComplete;
            _animationPlayer.AnimationComplete += Player_AnimationComplete;
        }
    }

    /// <summary>
    /// Player_s the animation complete.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void Player_AnimationComplete(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    private void Update()
    {
    }
}
