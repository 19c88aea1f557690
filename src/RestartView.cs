/*
 * Restart prompt that shows the Highscore layer and stops the music while visible. Both of its
 * buttons end the run through GameOver(true).
 */
using UnityEngine;
using UnityEngine.UI;

using QuadaTix.Framework;

public class RestartView : View
{
    [SerializeField]
    private Button NoButton;
    [SerializeField]
    private Button HomeButton;

    private void Start()
    {
        NoButton.onClick.AddListener(BackToMenu);
        HomeButton.onClick.AddListener(BackToMenu);
    }

    private void BackToMenu()
    {
        MonoSingleton<GameManager>.Instance.GameOver(true);
    }

    public override void onShow()
    {
        MonoSingleton<UIManager>.Instance.Switch(Layer.Highscore, UIAction.Show);
        StartCoroutine(StopBgm());
    }

    /// <summary>
    /// Removes the Highscore layer that onShow brought up.
    /// </summary>
    public override void onHide()
    {
        MonoSingleton<UIManager>.Instance.Switch(Layer.Highscore, UIAction.Hide);
    }

    public override void onRefresh()
    {
    }
}
