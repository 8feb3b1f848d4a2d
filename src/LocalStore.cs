using UnityEngine;

/// <summary>
/// What the game keeps on the device between runs.
/// </summary>
public class LocalStore
{
    public static int BestScore
    {
        get { return PlayerPrefs.GetInt("BestScore"); }
        set { PlayerPrefs.SetInt("BestScore", value); }
    }
}
