using UnityEngine;

/// <summary>
/// Holds the minigame's finished flag, which gates the skip button. GetInstance caches the first
/// instance found and logs an error when none exists.
/// </summary>
public class GameStat : MonoBehaviour {

    public bool isFinished;

    private static GameStat _instance; // A reference to this script

    /// <summary>
    /// Returns an instance of the script
    /// </summary>
    /// <returns></returns>
    public static GameStat GetInstance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(GameStat)) as GameStat;

            if (!_instance)
            {
                Debug.LogError("There needs to be one active GameStat script on a GameObject in your scene.");
            }
        }
        return _instance;
    }
}
