/*
 * Runs the in-game HUD: score, coin counter, an energy bar with one bullet child per unit of the
 * selected config's Energy, and short gameplay messages. UpdateBullets builds the bar on its first
 * call, fills and colours it from currentAmmoCount, and restarts the reveal coroutine. Gameplay
 * messages are throttled by a timeout that is re-rolled after each one. They are picked by rule
 * from GameManager's GameplayTexts, using an angle and the player's height relative to the camera.
 * Showing the view starts the music and opens the tutorial until it has been shown.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class IngameView : View
{
    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private TextMeshProUGUI gameplayText;
    [SerializeField]
    public Transform bulletcontainer;
    [SerializeField]
    private GameObject bulletPrefab;

    private RectTransform coinsIcon;

    /// <summary>
    /// Seconds a gameplay text blocks the next one. After each message it is re-rolled with the int
    /// overload Random.Range(4, 8), which gives 4 to 7, so the inspector value only governs the
    /// first wait.
    /// </summary>
    public float GameplayTextTimeout = 4;
    private float lastGameplayTextTime;

    /// <summary>
    /// Set once InitInGameUI has run; later calls only adjust the bullet count.
    /// </summary>
    private bool init;

    public override void onShow()
    {
        StartCoroutine(PlayGameBgm());
        ShowCurrentRoundCoins();
        if (!MonoSingleton<GameManager>.Instance.tutorialShowned)
            MonoSingleton<UIManager>.Instance.Switch(Layer.Tutorial, UIAction.Show, -1f);
    }

    public override void onHide()
    {
        StartCoroutine(StopBgm());
    }

    public override void onRefresh()
    {
    }

    /// <summary>
    /// First finds the sibling Coin icon used by AnimateCoinCounter, then sizes the bar to exactly
    /// Energy children. If there are too many, every child is removed with DestroyImmediate so
    /// childCount drops at once and the fill loop starts from zero. For example, 7 children with
    /// Energy 5 destroys all 7 and then creates 5.
    /// </summary>
    private void InitInGameUI()
    {
        coinsIcon = coinsText.transform.parent.Find("Coin").GetComponent<RectTransform>();
        if (!bulletPrefab || bulletcontainer.childCount == (MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy))
            return;

        if (bulletcontainer.childCount > MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy)
            for (int i = bulletcontainer.childCount - 1; i >= 0; i--)
                DestroyImmediate(bulletcontainer.GetChild(i).gameObject);

        for (int i = bulletcontainer.childCount; i < MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy; i++)
        {
            Instantiate(bulletPrefab, bulletcontainer);
        }
    }

    public void UpdateScore()
    {
        scoreText.text = MonoSingleton<GameManager>.Instance.CurrentScore.ToString();
    }

    public void UpdateBullets()
    {
        if (!init)
        {
            InitInGameUI();
            init = true;
        }

        // Adds bullets if Energy grew; for example, 3 children with Energy 5 instantiates two.
        for (int i = bulletcontainer.childCount; i < MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy; i++)
        {
            Instantiate(bulletPrefab, bulletcontainer);
        }

        // Removes children from index Energy upward. Destroy only takes effect at the end of the
        // frame, so these children are still counted by the loops below in this call.
        if (bulletcontainer.childCount > MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy)
            for (int i = MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy; i < bulletcontainer.childCount; i++)
                Destroy(bulletcontainer.GetChild(i).gameObject);

        // Remaining energy in percent: 100 / Energy * ammo, in float. For example, Energy 5 with
        // ammo 2 gives 40, which is MediumColor (26 up to below 80), and ammo 4 gives 80, which is
        // FullColor.
        float chargePercent = 100f / MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy * MonoSingleton<GameManager>.Instance.FartBehaviour.currentAmmoCount;
        for (int i = 0; i < bulletcontainer.childCount; i++)
        {
            var image = bulletcontainer.GetChild(i).Find("BulletFilled").GetComponent<Image>();
            // Bullets beyond the ammo count are hidden here; the ones within it are switched on by
            // EnergyAnimation, not here.
            if (MonoSingleton<GameManager>.Instance.FartBehaviour.currentAmmoCount < (i + 1))
            {
                image.gameObject.SetActive(false);
            }
            if (MonoSingleton<GameManager>.Instance.SuperEnergyModeOn)
            {
                image.color = MonoSingleton<Config>.Instance.SuperEnergyColor;
            }
            else 
            {
                if (chargePercent >= 80f)
                {
                    image.color = MonoSingleton<Config>.Instance.FullColor;
                }
                else if (chargePercent >= 26f)
                {
                    image.color = MonoSingleton<Config>.Instance.MediumColor;
                }
                else
                {
                    image.color = MonoSingleton<Config>.Instance.LowColor;
                }
            }
        }

        // Stops any earlier reveal before starting a new one. This also stops the music coroutines
        // started on this view if they are still running.
        StopAllCoroutines();
        StartCoroutine(EnergyAnimation());
    }

    /// <summary>
    /// Reveals filled bullets left to right and waits 0.08 s before each one that is currently
    /// hidden. Newly gained ammo therefore pops in one at a time, while already visible bullets are
    /// passed without delay.
    /// </summary>
    private System.Collections.IEnumerator EnergyAnimation()
    {
        for (int i = 0; i < bulletcontainer.childCount; i++)
        {
            var image = bulletcontainer.GetChild(i).Find("BulletFilled").GetComponent<Image>();
            if (MonoSingleton<GameManager>.Instance.FartBehaviour.currentAmmoCount < (i + 1))
                continue;
            if (!image.gameObject.activeInHierarchy)
            {
                yield return new WaitForSeconds(0.08f);
            }
            image.gameObject.SetActive(true);
        }
        yield return null;
    }

    public void ShowCurrentRoundCoins()
    {
        coinsText.text = MonoSingleton<GameManager>.Instance.CurrentRoundCoins.ToString();
        AnimateCoinCounter();
    }

    public void ShowCurrentCoins()
    {
        // A CurrentCoins of -1 hides the counter.
        coinsText.gameObject.SetActive(!(MonoSingleton<GameManager>.Instance.CurrentCoins == -1));
        coinsText.text = MonoSingleton<GameManager>.Instance.CurrentCoins.ToString();
        AnimateCoinCounter();
    }

    public void ShowTotalCoins()
    {
        coinsText.gameObject.SetActive(!(MonoSingleton<GameManager>.Instance.CurrentCoins == -1));
        // Shows banked coins plus this round's coins; the -1 check looks only at CurrentCoins.
        coinsText.text = (MonoSingleton<GameManager>.Instance.CurrentCoins + MonoSingleton<GameManager>.Instance.CurrentRoundCoins).ToString();
        AnimateCoinCounter();
    }

    /// <summary>
    /// coinsIcon stays null until InitInGameUI has run, and then no animation plays. DOComplete
    /// finishes a running punch first so repeated calls don't stack the scale.
    /// </summary>
    private void AnimateCoinCounter()
    {
        if (coinsIcon == null)
            return;

        coinsIcon.transform.DOComplete();
        coinsIcon.transform.DOPunchScale(Vector3.one * 0.3f, 0.3f);
    }

    /// <summary>
    /// Rules are checked in order. Falling more than 50 units below the camera wins over any angle,
    /// plays a random comeback sound and picks SaveFromDeath. Otherwise an angle strictly between
    /// -5 and 5 picks Perfect, and one between -30 and 30 picks RandomTextWhenGoodEnough; anything
    /// else gives null. For example, angle 12 near the camera gives RandomTextWhenGoodEnough. Find
    /// also returns null if no entry has the rule.
    /// </summary>
    private GameplayText GetGamePlayText(float angle, Vector3 playerPosition)
    {
        float camY = Camera.main.transform.position.y;
        float diffY = Mathf.Abs(playerPosition.y - camY);
        if (diffY > 50 && playerPosition.y < camY && MonoSingleton<GameManager>.Instance.FartBehaviour.IsFalling)
        {
            MonoSingleton<SoundManager>.Instance.Play(MonoSingleton<GameManager>.Instance.comebackSounds[Random.Range(0, MonoSingleton<GameManager>.Instance.comebackSounds.Length)].name, SoundManager.SoundType.Soundeffect, false, 1, 0f, 0f);
            if (Application.isEditor)
                Print.Log("SaveFromDeath");
            return MonoSingleton<GameManager>.Instance.GameplayTexts.Find(x => x.gameplayTextRule.Equals(GameplayText.GamePlayTextRule.SaveFromDeath));
        }      
        
        else if (angle > -5 && angle < 5)
        {
            if (Application.isEditor)
                Print.Log("Perfect");
            return MonoSingleton<GameManager>.Instance.GameplayTexts.Find(x => x.gameplayTextRule.Equals(GameplayText.GamePlayTextRule.Perfect));
        }       
        
        else if (angle > -30 && angle < 30)
        {
            if (Application.isEditor)
                Print.Log("RandomTextWhenGoodEnough");
            return MonoSingleton<GameManager>.Instance.GameplayTexts.Find(x => x.gameplayTextRule.Equals(GameplayText.GamePlayTextRule.RandomTextWhenGoodEnough));
        }
        return null;
    }

    /// <summary>
    /// Skipped when there are no texts, the timeout has not passed, or the tutorial hasn't been
    /// shown. The timer restarts before a rule is matched, so a miss still waits out a new 4 to 7
    /// second timeout.
    /// </summary>
    public void UpdateGameplayText(float angle, Vector3 playerPosition)
    {
        if (MonoSingleton<GameManager>.Instance.GameplayTexts.Count <= 0)
            return;
        if (lastGameplayTextTime + GameplayTextTimeout > Time.time)
            return;
        if (!MonoSingleton<GameManager>.Instance.tutorialShowned)
            return;

        lastGameplayTextTime = Time.time;
        GameplayTextTimeout = UnityEngine.Random.Range(4, 8);

        GameplayText gameplayText = GetGamePlayText(angle, playerPosition);
        if (gameplayText == null)
        {
            return;
        }

        // The int Random.Range excludes its upper bound, so every index into textStrings is valid.
        this.gameplayText.text = gameplayText.textStrings[UnityEngine.Random.Range(0, gameplayText.textStrings.Length)];
        this.gameplayText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Restarts the timeout so UpdateGameplayText cannot replace this message right away. Hiding
    /// and reshowing makes the object's components run OnDisable and OnEnable again even if the
    /// object was already visible.
    /// </summary>
    public void ShowNewHighscoreText()
    {
        this.gameplayText.gameObject.SetActive(false);
        lastGameplayTextTime = Time.time;
        GameplayTextTimeout = UnityEngine.Random.Range(4, 8);
        this.gameplayText.text = "NEW HIGHSCORE!";
        this.gameplayText.gameObject.SetActive(true);
    }
}
