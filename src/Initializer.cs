/*
 * Starts the match manager at launch. Only for VesselBuild configs, it then registers debug
 * buttons, creates the native interface bound to GameUserData, and drives the splash-screen
 * progress. Update advances a timer until LoadingTime, reports progress as a whole percentage, and
 * hides the splash screen once that time is reached.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;
using Renrebex.Game;
using Renrebex.Sdk;

public class Initializer : MonoSingleton<Initializer>
{
	private const float LoadingTime = .7f;

	private float Timer;
	private bool LoadingFinished;
	void Start ()
	{
		Input.multiTouchEnabled = false;
		Singleton<MatchManager>.Instance.Init();
		// Other builds stop here, so no native interface is created, and Update returns early too.
		if (!MonoSingleton<Config>.Instance.VesselBuild) {
			return;
		}

		DebugMenu.AddDebugButton("Get Coins", () => { MonoSingleton<UnlocksManager>.Instance.GetCoins(); });
		DebugMenu.AddDebugButton("Unlock Everything", () => { MonoSingleton<UnlocksManager>.Instance.UnlockEverything(true); });
		DebugMenu.AddDebugButton("Hide Banner", () => { MonoSingleton<GameManager>.Instance.SettingsController.HideAdBanner(); });
		DebugMenu.AddDebugButton("Show Banner", () => { MonoSingleton<GameManager>.Instance.SettingsController.ShowAdBanner(); });

		// The callback routes each user-state update from the native side into
		// GameUserData.OnUserStateUpdated.
		Renrebex.Game.Main.NativeInterface = NativeInterface.Create(GameUserData.userData, () => { GameUserData.OnUserStateUpdated(); });
	}

	void Update()
	{
		if (!MonoSingleton<Config>.Instance.VesselBuild) {
			return;
		}

		if (LoadingFinished) {
			return;
		}

		Timer += Time.deltaTime;

		// Progress is clamped and scaled to a whole percent, e.g. 0.35 s of 0.7 s gives 50.
		var progress = Timer / LoadingTime;

		SetSplashScreenProgress(Mathf.Clamp(progress, 0f, 1f));

		if (Timer >= LoadingTime) {
			// The flag is set first, so later frames return early and the splash screen is hidden
			// once.
			LoadingFinished = true;
			OnLoadingFinished();
		}
	}

	private void OnLoadingStarted() {
		DebugPrint.Print("StartupController OnLoadingStarted");

		NativeInterface.SplashScreen.SetTipText(string.Empty);
	}

	private void SetSplashScreenProgress(float progress) {
		NativeInterface.SplashScreen.SetProgress((int) (progress * 100));
	}

	private void OnLoadingFinished() {
		DebugPrint.Print("StartupController OnLoadingFinished");
		NativeInterface.SplashScreen.Hide();
	}


}
