/*
 * Plays the movie at _splashScreenPath full screen on black through Handheld, cancellable by input
 * and scaled by _scalingMode. The returned result has no effect.
 */
using UnityEngine;

public class VideoSplashScreen : MonoBehaviour
{

    [SerializeField]
    private string _splashScreenPath;

    [SerializeField]
    private FullScreenMovieScalingMode _scalingMode = FullScreenMovieScalingMode.AspectFit;

    public void PlaySplashScreen()
    {
        if (Handheld.PlayFullScreenMovie(_splashScreenPath, Color.black, FullScreenMovieControlMode.CancelOnInput, _scalingMode))
        {

        }
    }

}
