/*
 * Screen offering to double a finished run's coins: the double button starts the doubled reward
 * through GameManager, the other ends the game, and showing the screen stops the background music.
 */
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class DoubleCoinsView : View
{
    public Text NormalCounter;
    public Text DoubledCounter;

    [SerializeField]
    private Button DoubleButton;

    [SerializeField]
    private Button NoButton;

    void Start()
    {
        DoubleButton.onClick.AddListener(() =>
        {
            // Without a loaded video a device build shows NoAds and keeps this screen up.
            if (!Application.isEditor && Renrebex.Game.Main.NativeInterface && MonoSingleton<Config>.Instance.VesselBuild && !Renrebex.Game.Main.NativeInterface.Video.IsRewardedVideoLoaded())
            {
                MonoSingleton<UIManager>.Instance.Switch(Layer.NoAds, UIAction.Show);
                return;
            }
            MonoSingleton<GameManager>.Instance.ShowDoubleCoins();
        });

        // Declining goes straight to GameManager.GameOver with no doubling.
        NoButton.onClick.AddListener(() => MonoSingleton<GameManager>.Instance.GameOver());
    }

    public override void onShow()
    {
        StartCoroutine(StopBgm());
    }

    /// <summary>
    /// UIManager still calls these; nothing needs undoing here.
    /// </summary>
    public override void onHide()
    {
    }

    public override void onRefresh()
    {
    }
}
