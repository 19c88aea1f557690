/*
 * Pause dialog: showing it pauses the game and hiding it resumes it. Continue and Close both call
 * UnPauseGame(true), while Quit ends the run through GameOver(true).
 */
using UnityEngine;
using UnityEngine.UI;

using QuadaTix.Framework;

public class PauseView : View
{
    [SerializeField]
    private Button ContinueButton;
    [SerializeField]
    private Button CloseButton;
    [SerializeField]
    private Button QuitButton;

    /// <summary>
    /// Listeners are added in Start, so the buttons react only after the view has been enabled
    /// once.
    /// </summary>
    private void Start()
    {
        ContinueButton.onClick.AddListener(UnPauseGame);
        CloseButton.onClick.AddListener(UnPauseGame);
        QuitButton.onClick.AddListener(BackToMenu);
    }

    private void UnPauseGame()
    {
        MonoSingleton<GameManager>.Instance.UnPauseGame(true);
    }

    private void BackToMenu()
    {
        MonoSingleton<GameManager>.Instance.GameOver(true);
    }

    public override void onShow()
    {
        MonoSingleton<GameManager>.Instance.PauseGame();
    }

    public override void onHide()
    {
        MonoSingleton<GameManager>.Instance.UnPauseGame(false);
    }

    public override void onRefresh()
    {
    }
}
