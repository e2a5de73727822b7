// Stand-in for the Adfurikun ad SDK, which cannot be had here: no ad is shown. Its blank videos
// are always ready, and each call the game makes prints a line.
using System;
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    /// <summary>
    /// The status sent when a video has been watched to the end.
    /// </summary>
    public enum ADF_MovieStatus
    {
        FinishedPlaying
    }

    private GameObject movieRewardSrcObject;

    public void setMovieRewardSrcObject(GameObject srcObject)
    {
        movieRewardSrcObject = srcObject;
    }

    public bool isPreparedMovieReward()
    {
        return true;
    }

    /// <summary>
    /// Plays the blank video to its end and sends MovieRewardCallback to the registered object.
    /// </summary>
    public void playMovieReward()
    {
        Console.WriteLine("Adfurikun: reward video played to the end");
        movieRewardSrcObject?.SendMessage("MovieRewardCallback", new ArrayList { (int)ADF_MovieStatus.FinishedPlaying, "stand-in" });
    }
}

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
    public void initializeMovieInterstitial()
    {
    }

    public bool isPreparedMovieInterstitial()
    {
        return true;
    }

    public void playMovieInterstitial()
    {
        Console.WriteLine("Adfurikun: interstitial video played");
    }
}
