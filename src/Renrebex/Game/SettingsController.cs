/*
 * Settings scene controller that turns button presses into calls on the shared native interface:
 * opening settings and the leaderboard, purchases and restores, banner visibility and rewarded
 * videos. Purchases are recorded in pendingIAPs before the store reports back, which lets the
 * inherited success handler tell purchases started here from restored ones. Showing or hiding the
 * banner also switches the LayerScaler on or off.
 */
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renrebex.Game
{
    public class SettingsController : SceneController
    {
        private const string Tag = "SettingsController";
        /// <summary>
        /// Holds IDs requested through MakePurchase until HandleSuccessfulPurchase removes them;
        /// buying the same ID twice adds it twice.
        /// </summary>
        public List<string> pendingIAPs = new List<string>();

        private void Start()
        {
        }
        
        public void CloseSettings()
        {
            // Closing loads the Game scene in single mode, replacing the scenes loaded at that
            // time.
            SceneManager.LoadScene("Game");
        }
        
        public void ShowSettings()
        {
            DebugPrint.Print("SettingsController ShowSettings");
            Main.NativeInterface.Application.ShowSettings();
        }

        public void PurchaseIapRemoveAds()
        {
            DebugPrint.Print("SettingsController PurchaseIap - RemoveAds");
            MakePurchase("com.renrebex.talkingtomfarts.removeads");
        }

        public void PurchaseIapUnlockEverything()
        {
            DebugPrint.Print("SettingsController PurchaseIap - UnlockEverything");
            MakePurchase("com.renrebex.talkingtomfarts.unlock.all");

            // In the editor the unlock is applied directly, as a local purchase.
            if (Application.isEditor)
                MonoSingleton<UnlocksManager>.Instance.UnlockEverything(true);
        }

        private void MakePurchase(string purchaseID)
        {
            Main.NativeInterface.Store.PerformBuy(purchaseID);
            pendingIAPs.Add(purchaseID);
        }

        public void ShowAdBanner()
        {
            DebugPrint.Print("SettingsController ShowAdBanner");
            Main.NativeInterface.Banner.Show();

            MonoSingleton<LayerScaler>.Instance.SetEnabled(true);
        }

        public void HideAdBanner()
        {
            DebugPrint.Print("SettingsController HideAdBanner");
            Main.NativeInterface.Banner.Hide();

            MonoSingleton<LayerScaler>.Instance.SetEnabled(false);
        }

        public void ShowRewardedVideo(string purpose)
        {
            DebugPrint.Print("SettingsController ShowRewardedVideo");

            // When no video is loaded, nothing is shown and the call returns without any other
            // effect.
            if (!Main.NativeInterface.Video.IsRewardedVideoLoaded())
            {
                DebugPrint.Print("SettingsController Rewarded video is not loaded. Skipping...");
                return;
            }
            
            Main.NativeInterface.Video.ShowRewardedVideo(purpose);
        }

        public void ShowLeaderboard()
        {
            DebugPrint.Print("SettingsController ShowLeaderboard");
            Main.NativeInterface.Application.ShowLeaderboard();
        }

        public void RestoreInAppPurchases()
        {
            DebugPrint.Print("SettingsController RestoreInAppPurchases");
            Main.NativeInterface.Store.RestoreInAppPurchases();
        }
        
        private string GetUdidHash()
        {
            DebugPrint.Print("SettingsController GetUdidHash");
            return Main.NativeInterface.Application.GetDeviceUdidHash();
        }
    }
}
