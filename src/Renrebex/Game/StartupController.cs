/*
 * Drives a fixed 0.7 second loading bar on the native splash screen, then loads the game scenes
 * and hides the splash. Update advances a timer each frame and reports clamped progress until the
 * time is up; the LoadingFinished flag makes the scene loads happen once.
 */
using Renrebex.Sdk;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renrebex.Game
{
    public class StartupController : MonoBehaviour
    {
        private const float LoadingTime = 0.7f;

        private float Timer;
        private bool LoadingFinished;
    
        private void Awake()
        {
            OnLoadingStarted();
        }

        private void Update()
        {
            if (LoadingFinished)
            {
                return;
            }
        
            Timer += Time.deltaTime;
            var progress = Timer / LoadingTime;
        
            // Example: after 0.35 seconds progress is 0.5, sent as 50; time past 0.7 seconds is
            // clamped to 100.
            SetSplashScreenProgress(Mathf.Clamp(progress, 0, 1));
        
            if (Timer >= LoadingTime)
            {
                LoadingFinished = true;
                OnLoadingFinished();
            }
        }

        private void OnLoadingStarted()
        {
            DebugPrint.Print("StartupController OnLoadingStarted");
            NativeInterface.SplashScreen.SetTipText(string.Empty);
        }

        private void SetSplashScreenProgress(float progress)
        {
            DebugPrint.Print("StartupController SetSplashScreenProgress: " + progress);
            NativeInterface.SplashScreen.SetProgress((int) (progress * 100));
        }

        private void OnLoadingFinished()
        {
            DebugPrint.Print("StartupController OnLoadingFinished");
            SceneManager.LoadScene("Main", LoadSceneMode.Additive);
            SceneManager.LoadScene("Game");
            NativeInterface.SplashScreen.Hide();
        }
    }
}
