using AdMob;
using Play.Scene;
using UnityEngine;

/// <summary>
/// The game's start, on an object of its first scene.
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Start()
    {
        AdInitializer.Init("ca-app-pub-0000000000000000~0000000000");
        AdInterstitialView.Init("ca-app-pub-0000000000000000/0000000003");
        AdRewardVideoView.Init("ca-app-pub-0000000000000000/0000000004");
        SceneLoader.Instance.LoadScene(SceneNames.Battle);
    }
}
