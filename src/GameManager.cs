using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using QuadaTix.Framework;
using TMPro;
using MiniJSON;

public class GameManager : MonoSingleton<GameManager> {

    public GameObject EnergyFXGameObject;
	public bool usePlayerPrefs;
	private float fixedDeltaTime;
	public int CurrentScore;
	public int CurrentHeight;
	public bool gameStarted;


	[Header("Tutorial")]
	public bool tutorialShowned;


	public FartBehaviour FartBehaviour;
	public MapSpawner MapSpawner;

	public Camera CameraMain;

	[SerializeField]
	private GameObject ribbonHighscoreObj;

	[SerializeField]
	private Grid grid;

	[HideInInspector]
	public MainView MainView;
	[HideInInspector]
	public IngameView IngameView;
	[HideInInspector]
	public TutorialView TutorialView;
	[HideInInspector]
	public BackgroundSelectionView BackgroundSelectionView;


	private int highScore = -1;
	public int HighScore
	{
		get
		{
			return highScore;
		}
		set
		{
			bool init = false;
			if (highScore == -1)
			{
				init = true;
			}
			highScore = value;
			if (init && MainView)
			{
				MainView.UpdateHighscoreValue();
			}
		}
	}
	public int LastHighScore;

	private int currentRoundCoins;
	public int CurrentRoundCoins
	{
		get
		{
			return currentRoundCoins;
		}
		set
		{
			currentRoundCoins = value;
		}
	}

	private int currentCoins = -1;
	public int CurrentCoins
	{
		get
		{
			return currentCoins;
		}
	}
	internal void SetCurrentCoins(int newValue, bool updateUI)
	{
		if (currentCoins == -1)
		{
			updateUI = true;
		}
		currentCoins = newValue;
		if (updateUI)
		{
			IngameView.ShowTotalCoins();
			MainView.UpdateBackgroundButtonNotification();
		}
	}

	private int currentADSViewed;
	public int CurrentADSViewed
	{
		get
		{
			return PlayerPrefs.GetInt(Application.productName + "_CurrentADSViewed_" + MainView.CurrentSelectedFart.FartName, 0);
		}
		set
		{
			PlayerPrefs.SetInt(Application.productName + "_CurrentADSViewed_" + MainView.CurrentSelectedFart.FartName, value);
		}
	}

	public int SecondChanceDuration
	{
		get
		{
			return PlayerPrefs.GetInt(Application.productName + "_SecondChanceDuration", 6);
		}
		set
		{
			PlayerPrefs.SetInt(Application.productName + "_SecondChanceDuration", value);
		}
	}


	[Header("Magnet Mode")]
	[SerializeField]
	float durationTimeMagnetMode;
	float startTimeMagnetMode;
	private bool magnetModeOn;
	public bool MagnetModeOn
	{
		get
		{
			return magnetModeOn;
		}
		set
		{
			magnetModeOn = value;
			FartBehaviour.MagnetEffect.SetActive(value);
			if (value)
			{
				startTimeMagnetMode = Time.time;
			}
		}
	}

	[Header("SuperEnergy Mode")]
	[SerializeField]
	float durationTimeSuperEnergyMode;
	float startTimeSuperEnergyMode;
	private bool superEnergyModeOn;
	public bool SuperEnergyModeOn
	{
		get
		{
			return superEnergyModeOn;
		}
		set
		{
			superEnergyModeOn = value;
			FartBehaviour.SuperEffect.SetActive(value);
			if (value)
			{
				startTimeSuperEnergyMode = Time.time;
				FartBehaviour.currentAmmoCount = FartBehaviour.SelectedFartConfig.Energy;
				UpdateInGameUIBullets();
			}
		}
	}

    public AdsVideoReward CurrentVideoReward;

	[Header("Gameplay Text")]
	public List<GameplayText> GameplayTexts;

    [Header("Backgrounds")]
    public List<Background> UnlockedBackgrounds = new List<Background>();

	[HideInInspector]
	public int SelectedFart;

    public int CurrentGameOverCounter = 0;
	public int GameSessionsCounter = 0;

    //SDK Values
    [Header("SDK Values")]
    public const string LeaderboardIdAndroid = "CgkI1-OuoJ4KEAIQBA";
    public const string LeaderboardIdIOS = "hs-fart";
    public bool ShowRemoveAdsIAPButton;

    //Others
    [Header("Others")]
    private float lastMusicAndSfxUpdated;
    public GameObject leaderboardButtonObj;
    [SerializeField]
    private GameObject removeAdsIAPButtonObj;
    [HideInInspector]
    public bool highscoreShowned;

    //Debug
    [Header("Testing values")]
    public bool EditorMusicEnabled;
    public bool EditorSoundEnabled;



    #region NEW APIS
    [Header("Sounds")]
    public AudioClip[] newHighscoreSounds;

    public AudioClip[] comebackSounds;

    [Header("Vessel")]
    public Renrebex.Game.SettingsController SettingsController;
	public Renrebex.Game.GameController GameController;


	[Header("Animation Sounds")]
	[SerializeField]
	List<AnimationSound> animationSounds = new List<AnimationSound>();
	[HideInInspector]
	public Dictionary<string, AudioClip[]> animationSoundsDictionary = new Dictionary<string, AudioClip[]>();

	#endregion

	void Start ()
	{
		Init();
	}

	void Update ()
	{
		CheckMagnetMode();
		CheckSuperEnergyMode();
	}

	void Init()
	{
		SoundManager.Instance.EnableDisableSound(SoundManager.SoundType.Music, true);
		SoundManager.Instance.EnableDisableSound(SoundManager.SoundType.Soundeffect, true);

		UpdateMusicAndSfxStatus();

		UnlocksManager.Instance.UpdateFartSounds();

		MainView = Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Main).GetView<MainView>();
		IngameView = Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Ingame).GetView<IngameView>();
		TutorialView = Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Tutorial).GetView<TutorialView>();
		BackgroundSelectionView = Singleton<LayerManager>.Instance.GetLayerEntry(Layer.BackgroundSelection).GetView<BackgroundSelectionView>();

		FartBehaviour.currentAmmoCount = FartBehaviour.SelectedFartConfig.Energy;

		SetRibbonHighscorePos();
		UpdateInGameUIScore();

		GameSessionsCounter = PlayerPrefs.GetInt(Application.productName + "_GameSessionsCounter", 0);
		GameSessionsCounter++;
		PlayerPrefs.SetInt(Application.productName + "_GameSessionsCounter", GameSessionsCounter);

		CurrentGameOverCounter = PlayerPrefs.GetInt(Application.productName + "_GameOverCounter", 0);
		PlayerPrefs.SetInt(Application.productName + "_GameOverCounter", CurrentGameOverCounter);

		MainView.Init(true);
		BackgroundSelectionView.Init();

		if (Application.isEditor)
		{
			GameUserData.OnUserStateUpdated();
		}


		InitGameData();
		ShowLeaderboardButton();

		if ((!Application.isEditor && Renrebex.Game.Main.NativeInterface && MonoSingleton<Config>.Instance.VesselBuild))
		{
			UpdateIapButton();
			if (ShowRemoveAdsIAPButton == true)
			{
				SettingsController.ShowAdBanner();
			}
			else
			{
				SettingsController.HideAdBanner();
			}
		}

		tutorialShowned = PlayerPrefs.GetInt(Application.productName + "_TutorialShowned", 0) == 1;
		fixedDeltaTime = Time.fixedDeltaTime;

		for (int i = 0; i < animationSounds.Count; i++)
		{
			animationSoundsDictionary.Add(animationSounds[i].AnimationName, animationSounds[i].Sounds);
		}
	}

	public void SetExternalConfigValues(string extConfig)
	{
		var values = Json.Deserialize(extConfig) as Dictionary<string, object>;

		if (!values.ContainsKey("gE"))
		{
			DebugPrint.Print("gE not found!");
			return;
		}
		var values_gE = values["gE"] as Dictionary<string, object>;

		//cTO START
		if (!values_gE.ContainsKey("cTO"))
		{
			DebugPrint.Print("cTO not found!");
		}
		else
		{
			SecondChanceDuration = Convert.ToInt32(values_gE["cTO"]);
			DebugPrint.Print("Setting cTO to " + SecondChanceDuration);
		}
		//cTO END
	}


	public void InitGameData(bool recovery = false)
	{
		if ( usePlayerPrefs )
			return;

		DebugPrint.Print(">>> Init Game Data...");

		gameStarted = PlayerPrefs.GetInt(Application.productName + "_gamestarted") == 1;

		PlayerPrefs.SetInt(Application.productName + "_gamestarted", 1);
	}

	public void UpdateInGameUIScore()
	{
		if (!IngameView)
		{
			return;
		}

		IngameView.UpdateScore();
	}

	public void UpdateInGameUIBullets()
	{
		if (!IngameView)
		{
			return;
		}

		IngameView.UpdateBullets();
	}

	public void Die()
	{
		DebugPrint.Print("Die");

		UIManager.Instance.Switch(Layer.SecondChance, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Ingame, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Restart, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Tutorial, UIAction.Hide);

		if (!tutorialShowned)
		{
			TutorialView tutorialView = Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Tutorial).GetView<TutorialView>();
			tutorialView.TutorialCounter = 0;
			tutorialView.LastTutorialVisible = 0;
		}

		Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Menu;
		MagnetModeOn = false;
		FartBehaviour.Dead = true;
		FartBehaviour.StopPlayer();

		if (LastHighScore < HighScore)
		{
			MainView.UpdateHighscoreValue();
		}
		else
		{
			MainView.UpdateHighscoreValue(CurrentScore);
		}


        IngameView.ShowCurrentCoins();

        // shortcut for game over
        DoubleCoinsView doubleCoinsView = Singleton<LayerManager>.Instance.GetLayerEntry(Layer.DoubleCoins).GetView<DoubleCoinsView>();
		doubleCoinsView.NormalCounter.text = CurrentRoundCoins.ToString();
		if (MonoSingleton<GameManager>.Instance.currentRoundCoins == 0)
			doubleCoinsView.DoubledCounter.text = (10).ToString();
		else
			doubleCoinsView.DoubledCounter.text = (CurrentRoundCoins * 2).ToString();

		if ( !Application.isEditor && MonoSingleton<Config>.Instance.VesselBuild && !Renrebex.Game.Main.NativeInterface.Video.IsRewardedVideoLoaded ( ) )
		{
			DebugPrint.Print(" Rewarded video is not loaded. Skipping...");
			FartBehaviour.SecondChance = false;
			UIManager.Instance.Switch(Layer.DoubleCoins, UIAction.Show);
			return;
		}

		if ( FartBehaviour.SecondChance )
		{
			UIManager.Instance.Switch(Layer.SecondChance, UIAction.Show);
		}
		else
		{
			UIManager.Instance.Switch(Layer.DoubleCoins, UIAction.Show);
		}
	}

	public void SecondChance()
	{
		DebugPrint.Print("SecondChance");

		UIManager.Instance.Switch(Layer.SecondChance, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Restart, UIAction.Hide);

		FartBehaviour.ResetToCurrentScore();
		FartBehaviour.currentAmmoCount = 0;
		UpdateInGameUIBullets();


		UIManager.Instance.Switch(Layer.Ingame, UIAction.Show);
		Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Game;

		PlayerSafeArea.RemoveUnwantedElements(FartBehaviour.transform.position);

		StartCoroutine(SecondChanceLogic());
	}

	IEnumerator SecondChanceLogic()
	{
		CameraMovement.Instance.Active = false;
		CameraMovement.Instance.ResetToPlayer();

		Vector3 targetPos = FartBehaviour.transform.position;
		FartBehaviour.transform.position += Vector3.down * 140.0f;

		FartBehaviour.Rigidbody2D.isKinematic = true;

		yield return new WaitForSeconds(1.0f);

		FartBehaviour.anim.Play("revive");

		while ( targetPos.y - FartBehaviour.transform.position.y >= 0)
		{
			FartBehaviour.transform.Translate(Vector3.up * 300.0f * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}

		FartBehaviour.Rigidbody2D.isKinematic = false;

		FartBehaviour.SecondChance = false;
		FartBehaviour.Dead = false;

		FartBehaviour.ResetAmmo();
		FartBehaviour.ResetGravity();
		FartBehaviour.Rigidbody2D.gravityScale *= 0.1f;
		FartBehaviour.anim.speed = 0.1f;

		TutorialView.InhibitClick = true;
		TutorialView.Container.SetActive(true);
		while ( !Input.GetMouseButton(0) )
		{
			yield return new WaitForEndOfFrame();
		}

		TutorialView.InhibitClick = false;
		TutorialView.Container.SetActive(false);
		FartBehaviour.ResetGravity();
		FartBehaviour.anim.speed = 1.0f;
		CameraMovement.Instance.Active = true;

		yield return null;
	}

	public void ShowSecondChance()
	{
		DebugPrint.Print("Show SecondChance");

		CurrentVideoReward = AdsVideoReward.SecondChance;

		UIManager.Instance.Switch(Layer.SecondChance, UIAction.Hide);
		UIManager.Instance.Switch(Layer.DoubleCoins, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Restart, UIAction.Hide);

		if ( !Application.isEditor && Renrebex.Game.Main.NativeInterface && MonoSingleton<Config>.Instance.VesselBuild )
		{
			SettingsController.ShowRewardedVideo("second_chance");
		}
	}

    public void DoubleCoins()
    {
        DebugPrint.Print("Give DoubleCoins");
		if (currentRoundCoins == 0)
		{
			CurrentRoundCoins += 10;
		}
		else
		{
			CurrentRoundCoins += CurrentRoundCoins;
		}
		GameOver();
    }

	public void ShowDoubleCoins()
	{
		DebugPrint.Print("Show DoubleCoins");

        IngameView.ShowCurrentCoins();

		CurrentVideoReward = AdsVideoReward.DoubleCoins;

		UIManager.Instance.Switch(Layer.SecondChance, UIAction.Hide);
		UIManager.Instance.Switch(Layer.DoubleCoins, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Restart, UIAction.Hide);

		if (!Application.isEditor && Renrebex.Game.Main.NativeInterface && MonoSingleton<Config>.Instance.VesselBuild)
		{
			SettingsController.ShowRewardedVideo("double_coins");
		}
		else
		{
			DoubleCoins();
		}
	}


	#region Game Logic

	public void RestartGame(bool showInterstitial = true)
	{
		DebugPrint.Print("Restart");

		UIManager.Instance.Switch(Layer.SecondChance, UIAction.Hide);
		UIManager.Instance.Switch(Layer.DoubleCoins, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Restart, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Pause, UIAction.Hide);

		ResetGame(showInterstitial);
	}

	private void ResetGame(bool showInterstitial = true)
	{
		DebugPrint.Print("Reset");

        if (HighScore < 50)
        {
			TutorialView.Reset();
		}

        FartBehaviour.Reset();
		CameraMovement.Instance.Reset();

		CurrentScore = 0;
		CurrentHeight = 0;

		UpdateInGameUIScore();
		Item.FireReactivate();

		MagnetModeOn = false;
		SuperEnergyModeOn = false;

		MapSpawner.Reset();

		SetRibbonHighscorePos();
		highscoreShowned = false;

		SetCurrentCoins(CurrentCoins + currentRoundCoins, false);
		CurrentRoundCoins = 0;
		ShowLeaderboardButton();

		GameUserData.SaveUserState(false);
		CurrentGameOverCounter++;
	}

    public void StartGame()
    {
        DebugPrint.Print("Press Start Game");

		StartCoroutine(StartGameCoroutine());
    }

	IEnumerator StartGameCoroutine()
    {
		LastHighScore = highScore;
		MenuPlayer.Instance.GetComponent<Animator>().SetTrigger("GotoGame");
		FartBehaviour.Reset();

		////Animation
		Camera startCam = UIManager.Instance.GetEnvironment(GameEnvironment.Default).GetComponentInChildren<Camera>(true);
		float startValue = startCam.fieldOfView;
		Vector3 startPosition = startCam.transform.position;
		float endValue = UIManager.Instance.GetEnvironment(GameEnvironment.Ingame).GetComponentInChildren<CameraMovement>(true).GetTargetFieldOfView();
		Vector3 endPosition = UIManager.Instance.GetEnvironment(GameEnvironment.Ingame).GetComponentInChildren<CameraMovement>(true).transform.position;

		float duration = 0.75f;
		float currentTime = duration;
		float lerp = 1;

		while (currentTime > 0)
		{
			lerp = 1 - currentTime / duration;
			startCam.fieldOfView = Mathf.Lerp(startValue, endValue, lerp);
			startCam.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
			currentTime -= Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}
		////

		MapSpawner.Reset();

		UIManager.Instance.Switch(GameEnvironment.Ingame);

		startCam.fieldOfView = startValue;
		startCam.transform.position = startPosition;

		yield return null;
	}

    public void GameOver(bool showInterstitial = true)
	{
        DebugPrint.Print("Game Over");
		StopCoroutine("PauseGameCoroutine");

		UIManager.Instance.Switch(Layer.SecondChance, UIAction.Hide);
		UIManager.Instance.Switch(Layer.DoubleCoins, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Restart, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Pause, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Tutorial, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Ingame, UIAction.Hide);
		UIManager.Instance.Switch(Layer.Main, UIAction.Show);

		Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Menu;
		UIManager.Instance.Switch(GameEnvironment.Default);

		ResetGame(showInterstitial);
		IngameView.ShowTotalCoins();

	}


    public bool HighScoreUpdated()
    {
        bool highScoreUpdated = false;

        if (LastHighScore < HighScore)
        {
            LastHighScore = HighScore;
            highScoreUpdated = true;
        }

        return highScoreUpdated;
    }

    public Vector3Int GetGridPosition(Vector3 pos)
	{
		return grid.WorldToCell(Vector3Int.RoundToInt(pos));
	}

	public Vector3 GetGridWorldPosition(Vector3Int pos)
	{
		return grid.CellToWorld(pos);
	}

	void SetRibbonHighscorePos()
	{
		MonoSingleton<GameManager>.Instance.ribbonHighscoreObj.transform.position = new Vector3(0, GetGridWorldPosition(new Vector3Int(0,HighScore*3,0)).y, 0);
	}

	void CheckMagnetMode()
	{
		if(!MagnetModeOn)
		{
			return;
		}

		if (Time.time > startTimeMagnetMode + durationTimeMagnetMode)
		{
			MagnetModeOn = false;
		}
	}

	void CheckSuperEnergyMode()
	{
		if (!SuperEnergyModeOn)
		{
			return;
		}

		if (Time.time > startTimeSuperEnergyMode + durationTimeSuperEnergyMode)
		{
			SuperEnergyModeOn = false;
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused && Singleton<Events>.Instance.GameplayStatus == GameplayStatus.Game)
		{
			UIManager.Instance.Switch(Layer.Pause, UIAction.Show, 0f);
		}
	}

	public void PauseGame()
	{
		Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Menu;
		Time.timeScale = 0.0f;
		Time.fixedDeltaTime = 0.0f;
	}

	public void UnPauseGame(bool changeStatus = false)
	{
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = fixedDeltaTime;
		if (changeStatus)
		{
			Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Game;
			StartCoroutine("PauseGameCoroutine");

		}
		UIManager.Instance.Switch(Layer.Pause, UIAction.Hide);
	}

	IEnumerator PauseGameCoroutine()
	{
		yield return new WaitForSeconds(2.0f);
		Singleton<Events>.Instance.GameplayStatus = GameplayStatus.Game;
		yield return null;
	}

	public bool CheckUnlocked(FartConfig fartConfig)
    {
        foreach (var item in MonoSingleton<UnlocksManager>.Instance.FartList)
        {
            if (fartConfig == item.FartConfig)
            {
                return item.Unlocked;
            }
        }
        return false;
    }

    public void SetUnlockedFartsFromString(string fartsString)
    {
        if(MainView.visible == false)
        {
            MainView.Init();
        }
        if (MainView.firstInit == false)
        {
            MainView.Init();
        }

        if (string.IsNullOrEmpty(fartsString))
        {
            MainView.Init();
            return;
        }

        if (fartsString == GetUnlockedFartsString())
        {
            DebugPrint.Print("Same values as before not updating farts.");
            return;
        }

        string[] fartsArray = fartsString.Split(',');

        for (int i = 0; i < MonoSingleton<UnlocksManager>.Instance.FartList.Count; i++)
        {
            FartConfig fart = MonoSingleton<UnlocksManager>.Instance.FartList[i].FartConfig;

            if (fart.FartName == "UnlockAll")
            {
                continue;
            }

            bool unlocked = fartsArray.Contains(fart.FartName);
            MonoSingleton<UnlocksManager>.Instance.FartList[i].Unlocked = unlocked;
        }

        MainView.Init();
    }

    public string GetUnlockedFartsString()
    {
        string unlockedFarts = string.Empty;

        foreach (var item in MonoSingleton<UnlocksManager>.Instance.FartList)
        {
            if(item.FartConfig.FartName == "UnlockAll") // watch out, be careful on not unlocking all the farts for the user...
            {
                continue;
            }
            if (item.Unlocked)
            {
                unlockedFarts = unlockedFarts + item.FartConfig.FartName + ",";
            }
        }

        unlockedFarts = unlockedFarts.Trim(',');
        return unlockedFarts;
    }

    public void SetUnlockedBackgroundsFromString(string backgroundsString)
    {
        if (string.IsNullOrEmpty(backgroundsString))
        {
            return;
        }

        if (backgroundsString == GetUnlockedBackgroundsString())
        {
            DebugPrint.Print("Same values as before not updating backgrounds.");
            return;
        }

        string[] backgroundsArray = backgroundsString.Split(',');

        for (int i = 0; i < MonoSingleton<UnlocksManager>.Instance.Backgrounds.Count; i++)
        {
            bool unlocked = backgroundsArray.Contains(MonoSingleton<UnlocksManager>.Instance.Backgrounds[i].BackgroundConfig.name);
            MonoSingleton<UnlocksManager>.Instance.Backgrounds[i].Unlocked = unlocked;
        }

        BackgroundSelectionView.ReloadList();
        MainView.UpdateBackgroundButtonNotification();
    }

    public string GetUnlockedBackgroundsString()
    {
        string unlockedBackgrounds = string.Empty;

        foreach (var item in MonoSingleton<UnlocksManager>.Instance.Backgrounds)
        {
            if (item.Unlocked)
            {
                unlockedBackgrounds = unlockedBackgrounds + item.BackgroundConfig.name + ",";
            }
        }

        unlockedBackgrounds = unlockedBackgrounds.Trim(',');
        return unlockedBackgrounds;
    }

    public string GetSelectedBackground()
    {
        return PlayerPrefs.GetString(Application.productName + "_SelectedBackground", UnlockedBackgrounds[0].BackgroundConfig.name);
    }

    public void SaveSelectedBackground(string name)
    {
        PlayerPrefs.SetString(Application.productName + "_SelectedBackground", name);
    }

	#endregion

	#region MERGED 
	public bool GetMusicEnabled()
    {
        if (Application.isEditor || !Renrebex.Game.Main.NativeInterface)
        {
            return EditorMusicEnabled;

        }

        return Renrebex.Game.Main.NativeInterface.Application.GetMusicEnabled();
    }

    public bool GetSfxEnabled()
    {
        if (Application.isEditor || !Renrebex.Game.Main.NativeInterface)
        {
            return EditorSoundEnabled;
        }

        return Renrebex.Game.Main.NativeInterface.Application.GetSfxEnabled();

    }

    public void UpdateMusicAndSfxStatus()
    {
        if ((Application.isEditor || !MonoSingleton<Config>.Instance.VesselBuild))
        {
            SoundManager.Instance.EnableDisableSound(SoundManager.SoundType.Music, true);
            SoundManager.Instance.EnableDisableSound(SoundManager.SoundType.Soundeffect, true);
            return;
        }

        try
        {
            SoundManager.Instance.EnableDisableSound(SoundManager.SoundType.Music, GetMusicEnabled());

            if (SoundManager.Instance.AllowMusic)
            {
                Transform musicAudio = SoundManager.Instance.transform.Find("Audio: " + SoundManager.Instance.BgMusic[0]);
                if (!musicAudio)
                {
                    SoundManager.Instance.Play(SoundManager.Instance.BgMusic[0], SoundManager.SoundType.Music, true, 1, 0);
                }
            }

            SoundManager.Instance.EnableDisableSound(SoundManager.SoundType.Soundeffect, GetSfxEnabled());
        }
        catch (Exception e)
        {
#if UNITY_EDITOR
            Debug.LogException(e);
#endif
        }
    }

    public void ShowLeaderboardButton(){
		if(leaderboardButtonObj == null || !MonoSingleton<Config>.Instance.VesselBuild)
		{
			return;
		}

		bool showButton = GameController.GetIsAgeGatePassed();
		leaderboardButtonObj.SetActive(showButton);
	}

    public void UpdateIapButton(bool force = false)
    {
        if (removeAdsIAPButtonObj == null)
        { 
            return;
        }

        ShowRemoveAdsIAPButton = !Renrebex.Game.Main.NativeInterface.Store.UserIsPayingUser();

        if (force)
        {
            ShowRemoveAdsIAPButton = false;
        }

        if (ShowRemoveAdsIAPButton)
        {
            if (Application.isEditor || Renrebex.Game.Main.NativeInterface == null)
            {
                removeAdsIAPButtonObj.SetActive(false);
                GameManager.Instance.SettingsController.ShowAdBanner();
            }
            else
            {
                removeAdsIAPButtonObj.SetActive(ShowRemoveAdsIAPButton);
                GameManager.Instance.SettingsController.HideAdBanner();
            }
        }
        else
        {
            removeAdsIAPButtonObj.SetActive(ShowRemoveAdsIAPButton);
            GameManager.Instance.SettingsController.HideAdBanner();
        }
    }

    public void SetTutorialAsShowned()
	{
		PlayerPrefs.SetInt(Application.productName + "_TutorialShowned", 1);
		tutorialShowned = true;
		GameManager.Instance.TutorialView.DisableInhibitClickDelay();

	}
	#endregion
}







[Serializable]
public class AnimationSound
{
	public string AnimationName;
	public AudioClip[] Sounds;
}
