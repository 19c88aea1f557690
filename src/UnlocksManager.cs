/*
 * Keeps unlock flags on the entries of a fart list and a background list, and answers whether
 * items are or can be unlocked. Unlocking one fart sets its flag, notifies FartToggle, sends an
 * "unlocked" event via NativeInterface, plays MenuPlayer and saves user state. Unlocking a
 * background only sets its flag. UnlockEverything sets every flag, saves on request, then
 * refreshes the main and background views. UpdateFartSounds copies every fart's sounds into
 * SoundManager's audio list without duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using QuadaTix.Framework;
using static Renrebex.Game.Main;

public class UnlocksManager : MonoSingleton<UnlocksManager>
{
    /// <summary>
    /// Serialized so its entries persist with the object, but hidden from the Inspector.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public List<Fart> FartList = new List<Fart>();
    public List<Background> Backgrounds;

    /// <summary>
    /// Every matching entry is unlocked and sends its own event and sound, while state is saved
    /// once after the loop, even when nothing matched.
    /// </summary>
    public void SetUnlocked(FartConfig fartConfig)
    {
        foreach(Fart fart in FartList)
        {
            if (fart.FartConfig == fartConfig)
            {
                fart.Unlocked = true;
                FartToggle.FireFartUnlock(fartConfig);
                SendUnlockEvent(fartConfig);
                MonoSingleton<MenuPlayer>.Instance.Fart();
            }
        }
        GameUserData.SaveUserState(true);
    }

    private void SendUnlockEvent(FartConfig fartConfig)
    {
        // Runs after the flag is set, so it includes this fart; it counts only unlocked entries
        // not unlocked at start, so a first purchase reports 1.
        var unlockedAmount = 0;

        for(int i = 0; i < FartList.Count; i++)
        {
            var fart = FartList[i];
            if (!fart.FartConfig.UnlockedAtStart && fart.Unlocked)
            {
                unlockedAmount++;
            }
        }
        
        var currency = "";
        // A config with VideoADS set reports "video", any other reports "coins".
        if (fartConfig.VideoADS)
        {
            currency = "video";
        }
        else
        {
            currency = "coins";
        }

        NativeInterface.Application.AddEvent(
            "unlocked",
            "food",
            string.Empty,
            fartConfig.FartName,
            unlockedAmount,
            0,
            currency,
            0,
            string.Empty,
            false
        );
    }

    /// <summary>
    /// Unlike the fart overload, this sends no event, plays nothing and saves nothing.
    /// </summary>
    public void SetUnlocked(BackgroundConfig backgroundConfig)
    {
        for (int i = 0; i < Backgrounds.Count; i++)
        {
            var background = Backgrounds[i];
            if (background.BackgroundConfig == backgroundConfig)
            {
                background.Unlocked = true;
            }
        }
    }

    public void UnlockAllFarts()
    {
        for (int i = 0; i < FartList.Count; i++)
        {
            FartList[i].Unlocked = true;
            // Toggles are notified for every fart, but no event is sent and nothing is saved here.
            FartToggle.FireFartUnlock(FartList[i].FartConfig);
        }
    }

    public void UnlockAllBackgrounds()
    {
        for (int i = 0; i < Backgrounds.Count; i++)
        {
            Backgrounds[i].Unlocked = true;
        }
    }

    public void UnlockEverything(bool save = false)
    {
        UnlockAllFarts();
        UnlockAllBackgrounds();
        if(save)
        {
            GameUserData.SaveUserState(true);
        }
        // The views are refreshed only after all flags change, so they read the new unlock state.
        GameManager.Instance.MainView.Init(false);
        GameManager.Instance.MainView.UpdateCurrentSelected(null);
        GameManager.Instance.MainView.UpdateAllToggles();
        GameManager.Instance.BackgroundSelectionView.ReloadList(false);
    }

    public bool HasEverythingUnlocked()
    {
        return HasAllBackgroundsUnlocked() && HasAllFartsUnlocked();
    }

    /// <summary>
    /// An empty list returns true.
    /// </summary>
    public bool HasAllFartsUnlocked()
    {
        for (int i = 0; i < FartList.Count; i++)
        {
            if (!FartList[i].Unlocked)
            {
                return false;
            }
        }
        return true;
    }

    public bool HasAllBackgroundsUnlocked()
    {
        for (int i = 0; i < Backgrounds.Count; i++)
        {
            if (!Backgrounds[i].Unlocked)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True only if some locked background costs at most the current coins: price 500 with 500
    /// coins qualifies, because the test is &lt;=.
    /// </summary>
    public bool CanUnlockBackground()
    {
        if (HasAllBackgroundsUnlocked())
        {
            return false;
        }

        for (int i = 0; i < Backgrounds.Count; i++)
        {
            if (!Backgrounds[i].Unlocked && Backgrounds[i].BackgroundConfig.Price <= GameManager.Instance.CurrentCoins)
            {
                return true;
            }
        }
        return false;
    }

    public void GetCoins()
    {
        GameManager.Instance.SetCurrentCoins(99999, true);
    }

    public void UpdateFartSounds()
    {
        for(int i = 0; i < UnlocksManager.Instance.FartList.Count; i++)
        {
            for(int f = 0; f < UnlocksManager.Instance.FartList[i].FartConfig.sounds.Length; f++)
            {
                // The Contains check keeps a sound shared by several configs from being added
                // twice.
                if (!SoundManager.Instance.AudioList.Contains(UnlocksManager.Instance.FartList[i].FartConfig.sounds[f]))
                {
                    SoundManager.Instance.AudioList.Add(UnlocksManager.Instance.FartList[i].FartConfig.sounds[f]);
                }
            }
        }
    }
}
