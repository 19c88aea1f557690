// Stand-in for the native layer (Renrebex.Sdk): splash screen, saves, ads, purchases, news, settings.
// Not the real SDK: it prints what it is asked as "[native] ..." lines.
using System;
using UnityEngine;

namespace Renrebex.Sdk
{
    public class NativeInterface : MonoBehaviour
    {
        public static NativeInterface Current;
        public NativeApplication Application = new NativeApplication();
        public NativeStore Store = new NativeStore();
        public NativeBanner Banner = new NativeBanner();
        public NativeVideo Video = new NativeVideo();
        public NativeNews News = new NativeNews();
        Action loaded;

        public static NativeInterface Create(UserState userState, Action onUserStateLoaded)
        {
            if (Current) return Current;
            var go = new GameObject("NativeInterface");
            DontDestroyOnLoad(go);
            Current = go.AddComponent<NativeInterface>();
            Current.Application.State = userState;
            Current.loaded = onUserStateLoaded;
            return Current;
        }

        public static void ResetAll() { Current = null; }

        internal static void Say(string s) { Console.WriteLine("[native] " + s); }

        void Update()
        {
            if (loaded != null)
            {
                var a = loaded;
                loaded = null;
                Application.Load();
                a();
            }
            Video.Tick();
        }

        public static class SplashScreen
        {
            public static void SetTipText(string text) { Say("splash tip " + text); }
            public static void SetProgress(int progress) { Say("splash progress " + progress); }
            public static void Hide() { Say("splash hidden"); }
        }
    }

    public class UserState { public int hS; public int l; }

    [Serializable] public class VesselPurchaseList { public VesselPurchase[] purchases; }

    [Serializable] public class VesselPurchase { public string purchaseId; public string localisedPrice; public string[] items; }
}
