// Stand-in for the native layer (Renrebex.Sdk): splash screen, saves, ads, purchases, news, settings.
// Not the real SDK: the parts of NativeInterface, with the settings a host or test hands in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using static Renrebex.Sdk.NativeInterface;

namespace Renrebex.Sdk
{
    public class NativeApplication
    {
        public event Action<bool> OnConfigurationStateChanged;
        public event Action OnSettingsMenuClosed;
        public bool SettingsOpen, MusicEnabled = true, SfxEnabled = true, AgeGatePassed = true;
        internal UserState State;
        string config = "{}";

        static string SavePath() { return Path.Combine(EngineHost.DataPath, "userstate.json"); }

        public void SaveUserState(bool forceSync)
        {
            Say("save user state");
            if (EngineHost.DataPath == null) return;
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(SavePath(), JsonUtility.ToJson(State));
        }

        internal void Load()
        {
            if (EngineHost.DataPath != null && File.Exists(SavePath()))
                JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath()), State);
        }

        public string GetExternalConfiguration() { return config; }
        public void HandInConfiguration(string json) { config = json; OnConfigurationStateChanged?.Invoke(true); }
        public void ShowSettings() { SettingsOpen = true; Say("settings opened"); }
        public void CloseSettings() { SettingsOpen = false; Say("settings closed"); OnSettingsMenuClosed?.Invoke(); }
        public void ShowLeaderboard() { Say("leaderboard"); }
        public void OpenFacebookPage() { Say("facebook page"); }
        public bool IsAgeGatePassed() { return AgeGatePassed; }
        public bool GetMusicEnabled() { return MusicEnabled; }
        public bool GetSfxEnabled() { return SfxEnabled; }
        public string GetDeviceUdidHash() { return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))); }

        public void AddEvent(string a, string b, string c, string d, int e, int f, string g, int h, string i, bool j)
        {
            Say("event " + string.Join(" ", a, b, c, d, e, f, g, h, i, j));
        }
    }

    public class NativeStore
    {
        public event Action<VesselPurchaseList> PurchasesReady;
        public event Action<VesselPurchase> HandleSuccessfulPurchase;
        public List<string> Asked = new List<string>();
        List<string> done = new List<string>();

        public bool UserIsPayingUser() { return done.Count > 0; }
        public void PerformBuy(string id) { Asked.Add(id); Say("buy " + id); }
        public void RestoreInAppPurchases() { Say("restore purchases"); foreach (var id in done.ToArray()) Raise(id); }
        public void CompletePurchase(string id) { if (!done.Contains(id)) done.Add(id); Raise(id); }
        public void RaisePurchasesReady(VesselPurchaseList list) { PurchasesReady?.Invoke(list); }
        void Raise(string id) { HandleSuccessfulPurchase?.Invoke(new VesselPurchase { purchaseId = id }); }
    }

    public class NativeBanner
    {
        public bool IsShown;
        public void Show() { IsShown = true; Say("banner shown"); }
        public void Hide() { IsShown = false; Say("banner hidden"); }
    }

    public class NativeVideo
    {
        public event Action<bool> OnRewardedVideoClosed;
        public bool Loaded = true, Reward = true;
        int wait;

        public bool IsRewardedVideoLoaded() { return Loaded; }
        public void ShowRewardedVideo(string purpose) { Say("rewarded video " + purpose); wait = 2; }

        internal void Tick()
        {
            if (wait > 0 && --wait == 0) OnRewardedVideoClosed?.Invoke(Reward);
        }
    }

    public class NativeNews
    {
        public event Action<string> OnManualNewsReady;
        public void Show() { Say("news requested"); }
        public void HandInImage(string path) { OnManualNewsReady?.Invoke(path); }
    }
}
