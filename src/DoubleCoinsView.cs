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
        DoubleButton.onClick.AddListener(() => MonoSingleton<GameManager>.Instance.ShowDoubleCoins());

        NoButton.onClick.AddListener(() => MonoSingleton<GameManager>.Instance.GameOver());
    }

    public override void onShow()
    {
        StartCoroutine(StopBgm());
    }

    public override void onHide()
    {
    }

    public override void onRefresh()
    {
    }
}
