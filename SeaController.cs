using UnityEngine;


public class SeaController : MonoBehaviour
{


    /// <summary>
    /// Plays the sea's Anim as a world object instead of as GUI.
    /// </summary>
    void Start()
    {
        AnimationPlayer animationPlayer = GetComponent<AnimationPlayer>();

        // Position gui
        animationPlayer.IsGui = false;

        // Set animation to be played
        animationPlayer.CurrentAnimation = GetComponent<Anim>();
    }
    
}
