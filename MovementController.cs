using UnityEngine;

/// <summary>
/// Moves the object back to the left once it passes the right edge.
/// </summary>
public class MovementController : MonoBehaviour
{
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
        // Past x = 200 the object jumps to x = -300 and keeps its y and z, so it reappears 500
        // units to the left.
        if (gameObject.transform.position.x > 200f)
        {
            gameObject.transform.position = new Vector3(-300f,
                                                        gameObject.transform.position.y,
                                                        gameObject.transform.position.z);
        }
	}
}
