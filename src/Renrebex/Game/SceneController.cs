/*
 * Base MonoBehaviour for scene UIs that connects the shared native interface to the game managers.
 * On device builds the first Awake creates the interface stored on Main. Every instance that
 * passes the build check subscribes six handlers, and OnDestroy removes them again, so a destroyed
 * scene's handlers do not stay on the events. Handlers read and update game state through
 * MonoSingleton managers: configuration sets the ad and IAP UI, closed rewarded videos grant or
 * cancel the pending reward, and successful purchases are matched against the settings
 * controller's pending list. ShowPopup gives a visual trace of several callbacks.
 */
using Renrebex.Sdk;
using QuadaTix.Framework;
using UnityEngine;

namespace Renrebex.Game
{
    /// <summary>
    /// SceneController is a custom implementation of the <see cref="NativeInterface"/>
    /// event handlers, it updates the UI based on the interface state and provides
    /// convenient methods for invoking Planet Sample's native features.
    /// </summary>
    public abstract class SceneController : MonoBehaviour
    {
        private const string Tag = "SceneController";

        [SerializeField]    
        private Canvas Canvas;

        [SerializeField]
        private GameObject PopupPrefab;
        
        protected virtual void Awake()
        {
            DebugPrint.Print("SceneController " + GetType().Name + " Awake");
            // In the editor or a non-Vessel build, no native interface is created and no handler
            // is subscribed.
            if (Application.isEditor || !MonoSingleton<Config>.Instance.VesselBuild)
                return;

            if (!Main.NativeInterface)
            {
                // Create Singleton when first SceneController.Awake() is called.
                Main.NativeInterface = NativeInterface.Create(GameUserData.userData, GameUserData.OnUserStateUpdated);
            }

            Main.NativeInterface.Application.OnConfigurationStateChanged += OnConfigurationStateChanged;
            Main.NativeInterface.Store.PurchasesReady += PurchasesReady;
            Main.NativeInterface.Application.OnSettingsMenuClosed += OnSettingsMenuClosed;
            Main.NativeInterface.News.OnManualNewsReady += OnManualNewsReady;
            Main.NativeInterface.Video.OnRewardedVideoClosed += OnRewardedVideoClosed;
            Main.NativeInterface.Store.HandleSuccessfulPurchase += HandleSuccessfulPurchase;
        }

        protected virtual void OnDestroy()
        {
            // Removing a handler that was never added leaves a C# event unchanged, so this guard
            // only needs the interface to exist.
            if (Application.isEditor || !Main.NativeInterface)
                return;

            Main.NativeInterface.Application.OnConfigurationStateChanged -= OnConfigurationStateChanged;
            Main.NativeInterface.Store.PurchasesReady -= PurchasesReady;
            Main.NativeInterface.Application.OnSettingsMenuClosed -= OnSettingsMenuClosed;
            Main.NativeInterface.News.OnManualNewsReady -= OnManualNewsReady;
            Main.NativeInterface.Video.OnRewardedVideoClosed -= OnRewardedVideoClosed;
            Main.NativeInterface.Store.HandleSuccessfulPurchase -= HandleSuccessfulPurchase;
        }
        
        /// <summary>
        /// Shows a pop-up displaying a simple message.
        /// The logic of this method isn't important and is provided for convenience.
        /// </summary>
        /// <param name="content">text which should appear in the pop-up.</param>
        public void ShowPopup(string content)
        {
            // Without a prefab the call does nothing; the prefab must carry a PopupController for
            // Init.
            if (!PopupPrefab)
                return;

            var popupObj = Instantiate(PopupPrefab);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the canvas.
            popupObj.transform.SetParent(Canvas.transform, false);
            popupObj.GetComponent<PopupController>().Init(content);
        }
        
        protected virtual void OnConfigurationStateChanged(bool configurationIsAvailable)
        {
            // When configuration is unavailable, only the popup and the log run; nothing in the
            // game managers changes.
            if (configurationIsAvailable)
            {
                // Fetch the Configuration.
                var conf = Main.NativeInterface.Application.GetExternalConfiguration();
                
                DebugPrint.Print(conf);
                MonoSingleton<GameManager>.Instance.SetExternalConfigValues(conf);
                
                DebugPrint.Print("Update ADS button");
                MonoSingleton<GameManager>.Instance.UpdateIapButton(false);

                // Show/Hide ADS Banner
                if (MonoSingleton<GameManager>.Instance.ShowRemoveAdsIAPButton)
                    MonoSingleton<GameManager>.Instance.SettingsController.ShowAdBanner();
                else
                    MonoSingleton<GameManager>.Instance.SettingsController.HideAdBanner();
            }
            
            ShowPopup("OnConfigurationStateChanged");
            
            DebugPrint.Print("SceneController OnConfigurationStateChanged ");
        }

        private void PurchasesReady(VesselPurchaseList purchaseList)
        {
            DebugPrint.Print("SceneController PurchasesReady ");

            // Only logs the offered purchases; nothing is stored.
            for (var i = 0; i < purchaseList.purchases.Length; i++)
            {
                DebugPrint.Print("SceneController PurchaseId: " + purchaseList.purchases[i].purchaseId + "Localised Price: " + purchaseList.purchases[i].localisedPrice + "Items: " + purchaseList.purchases[i].items.Length);
            }
        }

        private void OnRewardedVideoClosed(bool shouldGiveReward)
        {
            DebugPrint.Print("SceneController OnRewardedVideoClosed, ShouldGiveReward: " + shouldGiveReward + " videoReward type: " + MonoSingleton<GameManager>.Instance.CurrentVideoReward);

            if (shouldGiveReward){

                DebugPrint.Print(MonoSingleton<GameManager>.Instance.CurrentVideoReward);

                // The reward kind is whatever GameManager.CurrentVideoReward held when the video
                // closed, so the code that starts the video has to set it first.
                switch (MonoSingleton<GameManager>.Instance.CurrentVideoReward)
                {
                    case AdsVideoReward.None:
                        break;
                    case AdsVideoReward.SecondChance:
                        MonoSingleton<GameManager>.Instance.SecondChance();
                        break;
                    case AdsVideoReward.DoubleCoins:
                        MonoSingleton<GameManager>.Instance.DoubleCoins();
                        break;
                    case AdsVideoReward.UnlockStuff:
                            
                            var mainView = MonoSingleton<GameManager>.Instance.MainView;
                            // Example: with VideoCounter 3 and CurrentADSViewed starting at 0, the
                            // third rewarded close reaches 3 and unlocks the selected item; the
                            // counter is not reset here.
                            MonoSingleton<GameManager>.Instance.CurrentADSViewed += 1;

                            // Temporal fix to unlock fart after X ADS
                            var counter = mainView.CurrentSelectedFart.VideoCounter;
                            if (MonoSingleton<GameManager>.Instance.CurrentADSViewed >= counter)
                                MonoSingleton<UnlocksManager>.Instance.SetUnlocked(mainView.CurrentSelectedFart);
                            
                            MonoSingleton<GameManager>.Instance.MainView.UpdateCurrentSelected();
                        
                        break;
                    default:
                        break;
                }

                // Resetting to None keeps a later close from granting the same reward again.
                MonoSingleton<GameManager>.Instance.CurrentVideoReward = AdsVideoReward.None;
            }
            else
            {
                // A video closed without reward for these two offers calls Die; other kinds only
                // clear the pending reward.
                if (MonoSingleton<GameManager>.Instance.CurrentVideoReward == AdsVideoReward.SecondChance ||
                    MonoSingleton<GameManager>.Instance.CurrentVideoReward == AdsVideoReward.DoubleCoins)
                {
                    MonoSingleton<GameManager>.Instance.Die();
                }

                MonoSingleton<GameManager>.Instance.CurrentVideoReward = AdsVideoReward.None;
            }
        }

        private void HandleSuccessfulPurchase(VesselPurchase purchase)
        {
            DebugPrint.Print("---> HandleSuccessfulPurchase " + purchase.purchaseId);
            
            // A purchase ID found in pendingIAPs was requested through MakePurchase in this
            // session; any other ID arriving here is treated as a restore.
            var local = MonoSingleton<GameManager>.Instance.SettingsController.pendingIAPs.Contains(purchase.purchaseId);
            
            if (local)
                MonoSingleton<GameManager>.Instance.SettingsController.pendingIAPs.Remove(purchase.purchaseId);
            else
                DebugPrint.Print("Try to restore " + purchase.purchaseId);
            
            // The remove-ads ID needs no action here; UnlockEverything receives whether the
            // purchase was local.
            switch (purchase.purchaseId)
            { 
                case "com.renrebex.talkingtomfarts.removeads":
                    break;
                case "com.renrebex.talkingtomfarts.unlock.all":
                    MonoSingleton<UnlocksManager>.Instance.UnlockEverything(local);
                    break;
            }
            
            // The IAP button is refreshed after every successful purchase, whether or not it was
            // matched.
            MonoSingleton<GameManager>.Instance.UpdateIapButton(true);
        }

        /// <summary>
        /// Important: This method will be called multiple times with different image paths.
        /// Keep in mind that we use front camera resolution.
        /// </summary>
        /// <param name="imagePath"></param>
        protected virtual void OnManualNewsReady(string imagePath)
        {
            // The base handler only shows a popup; GameController extends it to load the image.
            ShowPopup("_OnManualNewsReady, imagePath=" + imagePath);
        }
        

        protected virtual void OnRewardedVideoStateChanged(bool isReadyToShow)
        {
            ShowPopup("_OnRewardedVideoStateChanged, isReadyToShow=" + isReadyToShow);
        }
        
        
        
        protected virtual void OnFullpageAdvertClosed(bool isRewardedVideo, bool shouldGiveReward)
        {
            ShowPopup("_OnFullpageAdvertClosed, isRewardedVideo=" + isRewardedVideo + ", shouldGiveReward=" + shouldGiveReward);
            DebugPrint.Print("SceneController OnFullpageAdvertClosed");
        }

        /// <summary>
        /// Invoked when Settings menu was closed.
        /// </summary>
        public virtual void OnSettingsMenuClosed()
        {
            ShowPopup("_OnSettingsMenuClosed");
            DebugPrint.Print("SceneController OnSettingsMenuClosed");
            MonoSingleton<GameManager>.Instance.UpdateMusicAndSfxStatus();
        }
    }
}
