/*
 * Builds and drives the fart selection screen. Init replaces the selection UI with a fresh prefab
 * and creates one FartToggle per FartList entry; the first entry becomes an unlock-all tile only
 * while both farts and backgrounds still have locked items. Init then switches on a starting
 * toggle. Turning a toggle on calls UpdateCurrentSelected, which pushes the choice into
 * FartBehaviour. Through SetUnlocked it then picks among the start, coin-unlock, ad-unlock and
 * unlock-all panels and rewires their buttons. Update opens the exit dialog on Escape and
 * recolours the ad button about once a second.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class MainView : View
{
    [SerializeField]
    private Sprite ActivatedButton;
    [SerializeField]
    private Sprite DeactivatedButton;
    [SerializeField]
    private GameObject FartPrefab;
    [SerializeField]
    private GameObject FartUnlockAllPrefab;
    [SerializeField]
    private GameObject FartSelectionPrefab;
    [SerializeField]
    private Transform FartSelectionContainer;
    [SerializeField]
    private GameObject StartButton;
    [SerializeField]
    private GameObject CoinsUnlock;
    [SerializeField]
    private GameObject AdsUnlock;
    [SerializeField]
    private GameObject AllUnlock;
    [SerializeField]
    private ScrollSnap scrollSnap;

    [SerializeField]
    private TextMeshProUGUI HighscoreText;

    [SerializeField]
    private GameObject backgroundButtonNotification;

    /// <summary>
    /// Filled in FartList order, without the skipped first entry, so indices used in Init depend on
    /// startWithTable.
    /// </summary>
    private List<FartToggle> fartToggles = new List<FartToggle>();
    public Image TableImage;

    private float watchAdUpdateTimer;
    private Button adsButton;

    private FartConfig currentSelectedFart;
    public FartConfig CurrentSelectedFart
    {
        get
        {
            return currentSelectedFart;
        }
        set
        {
            currentSelectedFart = value;
        }
    }

    /// <summary>
    /// Set by the first Init; after that a call to Init(true) returns early without rebuilding,
    /// though visible is still updated.
    /// </summary>
    public bool firstInit;
    public bool visible;

    public void Init(bool hide = false)
    {
        visible = !hide;
        if (hide && firstInit)
        {
            return;
        }
        firstInit = true;

        DebugPrint.Print("Mainview init " + hide);
        // The count is read once, and Destroy is deferred, so GetChild(i) stays valid throughout
        // the loop.
        int childCount = FartSelectionContainer.childCount;
        for (int i = 0; i != childCount; i++)
            Destroy(FartSelectionContainer.GetChild(i).gameObject);

        GameObject selection = Instantiate(FartSelectionPrefab, FartSelectionContainer);
        selection.SetActive(!hide);

        TableImage = selection.transform.Find("Center/Table").GetComponent<Image>();
        var group = selection.GetComponentInChildren<ToggleGroup>(true);

        fartToggles.Clear();

        // True only when neither all backgrounds nor all farts are unlocked. In that case
        // FartList[0] is shown with the unlock-all prefab; otherwise it is skipped entirely.
        bool startWithTable = !MonoSingleton<UnlocksManager>.Instance.HasAllBackgroundsUnlocked() && !MonoSingleton<UnlocksManager>.Instance.HasAllFartsUnlocked();
        for (int i = 0; i < MonoSingleton<UnlocksManager>.Instance.FartList.Count; i++)
        {
            if (i == 0 && !startWithTable)
                continue;
            FartConfig fartConfig = MonoSingleton<UnlocksManager>.Instance.FartList[i].FartConfig;
            GameObject go = null;
            if (i == 0 && startWithTable)
            {
                go = Instantiate(FartUnlockAllPrefab, group.transform);
            }
            else
            {
                go = Instantiate(FartPrefab, group.transform);
            }
            // Joining the shared group keeps at most one entry on at a time.
            go.GetComponent<Toggle>().group = group;

            FartToggle fartToggle = go.GetComponent<FartToggle>();
            fartToggle.gameObject.SetActive(!hide);
            // MainView is assigned before the entry is switched on below, because ValueChanged
            // calls back into it.
            fartToggle.MainView = this;
            fartToggle.Init(fartConfig);
            fartToggles.Add(fartToggle);
        }

        UpdateHighscoreValue();
        adsButton = AdsUnlock.GetComponentInChildren<Button>();

       
        UpdateAllToggles();

        scrollSnap.Init(selection.transform.Find("Center"), selection.GetComponentInChildren<ScrollRect>(true));

        // TargetButton is set before isOn because SetUnlocked branches on it. Setting isOn fires
        // ValueChanged when the value changes, which selects that entry's config;
        // UpdateCurrentSelected then re-applies it. With the unlock-all tile at index 0, index 1
        // is the first real fart, so FartList needs at least two entries in that case.
        if (startWithTable)
        {
            scrollSnap.TargetButton = 1;
            fartToggles[1].GetComponent<Toggle>().isOn = true;
        }
        else
        {
            scrollSnap.TargetButton = 0;
            fartToggles[0].GetComponent<Toggle>().isOn = true;
        }
        UpdateCurrentSelected();
    }

    private void Update()
    {
        // Escape opens the exit dialog only while the main layer is active and none of the listed
        // overlays is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Main).GameObject.activeInHierarchy)
                return;
            if (Singleton<LayerManager>.Instance.GetLayerEntry(Layer.BackgroundSelection).GameObject.activeInHierarchy)
                return;
            if (Singleton<LayerManager>.Instance.GetLayerEntry(Layer.ExitGame).GameObject.activeInHierarchy)
                return;
            if (Singleton<LayerManager>.Instance.GetLayerEntry(Layer.NotEnoughCoins).GameObject.activeInHierarchy)
                return;
            if (Singleton<LayerManager>.Instance.GetLayerEntry(Layer.NoAds).GameObject.activeInHierarchy)
                return;
            if (Singleton<LayerManager>.Instance.GetLayerEntry(Layer.NoConnection).GameObject.activeInHierarchy)
                return;
            MonoSingleton<UIManager>.Instance.Switch(Layer.ExitGame, UIAction.Show);
        }

        // Time accumulates while the ad panel is visible; once it reaches 1 second the button is
        // refreshed and the timer resets.
        if (AdsUnlock.activeInHierarchy)
        {
            if (watchAdUpdateTimer < 1)
                watchAdUpdateTimer += Time.deltaTime;
            else
            {
                UpdateWatchAdsButton();
                watchAdUpdateTimer = 0;
            }
        }
    }

    private void UpdateWatchAdsButton()
    {
        // The editor always counts as loaded; otherwise VesselBuild must be on and a rewarded
        // video must be loaded.
        bool isLoaded = Application.isEditor || (MonoSingleton<Config>.Instance.VesselBuild && Renrebex.Game.Main.NativeInterface.Video.IsRewardedVideoLoaded());

        if (isLoaded)
        {
            adsButton.image.color = Color.white;
        }
        else
        {
            adsButton.image.color = Color.gray * 0.5f;
        }
    }

    /// <summary>
    /// A null argument keeps the current choice and just re-applies it, which is how the unlock
    /// handlers below refresh the panels.
    /// </summary>
    public void UpdateCurrentSelected(FartConfig fartConfig = null)
    {
        if (fartConfig != null)
            CurrentSelectedFart = fartConfig;
        MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig = CurrentSelectedFart;
        SetUnlocked(MonoSingleton<GameManager>.Instance.CheckUnlocked(CurrentSelectedFart));
    }

    /// <summary>
    /// Panels are set in stages. The first block handles the unlock-all tile and the start button.
    /// The two lines after it then decide CoinsUnlock and AdsUnlock in every case. For example, a
    /// locked fart with VideoADS false shows CoinsUnlock and hides AdsUnlock; with VideoADS true it
    /// is the reverse.
    /// </summary>
    private void SetUnlocked(bool state)
    {
        if (scrollSnap.TargetButton == 0)
        {

            // The unlock-all entry is recognised only by its FartName.
            bool isAllUnlock = currentSelectedFart.FartName == "UnlockAll";
            if (isAllUnlock)
            {
                AllUnlock.SetActive(true);
                StartButton.SetActive(false);
                CoinsUnlock.SetActive(false);
            }
            else
            {
                StartButton.SetActive(state);
                CoinsUnlock.SetActive(!state);
                AllUnlock.SetActive(false);
            }

        }
        else
        {
            StartButton.SetActive(state);
            CoinsUnlock.SetActive(!state);
            AdsUnlock.SetActive(false);
            AllUnlock.SetActive(false);
        }

        CoinsUnlock.SetActive(!state && !currentSelectedFart.VideoADS);
        AdsUnlock.SetActive(!state && currentSelectedFart.VideoADS);

         Button coinsButton = CoinsUnlock.GetComponentInChildren<Button>();
        TextMeshProUGUI text = coinsButton.GetComponentInChildren<TextMeshProUGUI>();
        text.text = currentSelectedFart.Price.ToString();

        // The sprite only signals affordability; the click handler checks coins again at click
        // time.
        if (MonoSingleton<GameManager>.Instance.CurrentCoins >= currentSelectedFart.Price)
        {
            coinsButton.image.sprite = ActivatedButton;
        }
        else
        {
            coinsButton.image.sprite = DeactivatedButton;
        }

        // Clearing first keeps a single handler attached. The lambda reads currentSelectedFart
        // when clicked, not when added.
        coinsButton.onClick.RemoveAllListeners();
        coinsButton.onClick.AddListener(() =>
        {
            // With enough coins it deducts Price, then unlocks and refreshes; for example, 120
            // coins and price 100 leaves 20. Otherwise it opens NotEnoughCoins and changes
            // nothing.
            if (MonoSingleton<GameManager>.Instance.CurrentCoins >= currentSelectedFart.Price)
            {
                MonoSingleton<GameManager>.Instance.SetCurrentCoins(MonoSingleton<GameManager>.Instance.CurrentCoins - currentSelectedFart.Price, true);
            }
            else
            {
                MonoSingleton<UIManager>.Instance.Switch(Layer.NotEnoughCoins, UIAction.Show);
                return;
            }
            MonoSingleton<UnlocksManager>.Instance.SetUnlocked(currentSelectedFart);
            UpdateCurrentSelected();
        });



        // Farts without video unlock stop here; the line above has already hidden the ad panel for
        // them.
        if (!currentSelectedFart.VideoADS)
            return;

        bool showAdButton = currentSelectedFart.VideoADS && !state;

        AdsUnlock.SetActive(showAdButton);
        adsButton.onClick.RemoveAllListeners();
        // The button looks active when enough views are counted, in the editor, or when a rewarded
        // video is ready.
        if (MonoSingleton<GameManager>.Instance.CurrentADSViewed >= currentSelectedFart.VideoCounter || Application.isEditor || (MonoSingleton<Config>.Instance.VesselBuild && Renrebex.Game.Main.NativeInterface.Video.IsRewardedVideoLoaded()))
        {
            adsButton.image.sprite = ActivatedButton;


        }
        else
        {
            adsButton.image.sprite = DeactivatedButton;
        }
        TextMeshProUGUI adText = adsButton.GetComponentInChildren<TextMeshProUGUI>();
        // Progress text, such as 2/3 after two of three required views. The count lives on
        // GameManager, not on the fart.
        adText.text = MonoSingleton<GameManager>.Instance.CurrentADSViewed + "/" + currentSelectedFart.VideoCounter;

        adsButton.onClick.AddListener(() =>
        {
            // On builds with VesselBuild and a NativeInterface, the unlock is left to the
            // rewarded-video flow tagged UnlockStuff. Elsewhere each click counts as one view and
            // unlocks once CurrentADSViewed reaches VideoCounter; with a counter of 3, the third
            // click unlocks.
            if (!Application.isEditor && Renrebex.Game.Main.NativeInterface && MonoSingleton<Config>.Instance.VesselBuild)
            {
                if (!Renrebex.Game.Main.NativeInterface.Video.IsRewardedVideoLoaded())
                {
                    MonoSingleton<UIManager>.Instance.Switch(Layer.NoAds, UIAction.Show);
                    return;
                }
                MonoSingleton<GameManager>.Instance.CurrentVideoReward = AdsVideoReward.UnlockStuff;
                MonoSingleton<GameManager>.Instance.SettingsController.ShowRewardedVideo("unlock_stuff");
            }
            else
            {
                MonoSingleton<GameManager>.Instance.CurrentADSViewed++;
                if (MonoSingleton<GameManager>.Instance.CurrentADSViewed >= currentSelectedFart.VideoCounter)
                    MonoSingleton<UnlocksManager>.Instance.SetUnlocked(currentSelectedFart);
                MonoSingleton<GameManager>.Instance.MainView.UpdateCurrentSelected();
            }
        });
    }

    public void UpdateAllToggles()
    {
        foreach (FartToggle fartToggle in fartToggles)
        {
            fartToggle.UpdateLock();
        }
    }

    /// <summary>
    /// A score of -1 hides the text. A negative score or a negative stored HighScore shows 0;
    /// otherwise the stored HighScore is shown, not the argument.
    /// </summary>
    public void UpdateHighscoreValue(int score = 0)
    {
        HighscoreText.gameObject.SetActive(!(score == -1));
        HighscoreText.text = score < 0 || MonoSingleton<GameManager>.Instance.HighScore < 0 ? "0" :  MonoSingleton<GameManager>.Instance.HighScore.ToString();
    }

    public void UpdateBackgroundButtonNotification()
    {
        backgroundButtonNotification.SetActive(MonoSingleton<UnlocksManager>.Instance.CanUnlockBackground());
    }

    /// <summary>
    /// Shows the Highscore layer and the combined coin total on the in-game HUD, then starts the
    /// menu music.
    /// </summary>
    public override void onShow()
    {
        UpdateBackgroundButtonNotification();
        MonoSingleton<UIManager>.Instance.Switch(Layer.Highscore, UIAction.Show);
        MonoSingleton<GameManager>.Instance.IngameView.ShowTotalCoins();
        UpdateHighscoreValue();
        StartCoroutine(PlayMainBgm());
    }

    public override void onHide()
    {
        MonoSingleton<UIManager>.Instance.Switch(Layer.Highscore, UIAction.Hide);
        StartCoroutine(StopBgm());
    }

    public override void onRefresh()
    {
    }
}
