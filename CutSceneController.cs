using UnityEngine;

using Facebook;

/// <summary>
/// Holds only empty Unity callbacks and has no behaviour of its own.
/// </summary>
public class CutSceneController: MonoBehaviour
{
	// Use this for initialization
	private void Start() { }
	
	// Update is called once per frame
	private void Update() { }
}
