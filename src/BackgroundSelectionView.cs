/*
 * Lists every background from UnlocksManager as a button that shows its lock, its price and
 * whether it is selected. Clicking a locked background buys it with coins; clicking an unlocked
 * one only selects it. Init creates the buttons and names each after its config, and ReloadList
 * later looks them up by that name. Init must therefore run before onShow, onRefresh or a click
 * calls ReloadList, or its Find calls return null.
 */
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class BackgroundSelectionView : View
{
    [SerializeField]
    private GameObject buttonPrefab;

    [SerializeField]
    private Transform buttonContainer;

    public void Init()
    {
        foreach (Background background in MonoSingleton<UnlocksManager>.Instance.Backgrounds)
        {
            // The button takes the config's name so that ReloadList can find it under
            // buttonContainer with Find.
            GameObject button = Instantiate(buttonPrefab, buttonContainer);
            button.name = background.BackgroundConfig.name;
            button.transform.Find("Name").GetComponent<Text>().text = background.BackgroundConfig.name;
            button.GetComponent<Button>().onClick.AddListener(() => OnClick(background));
        }
        ReloadList();
    }

    /// <summary>
    /// Only the call from Init keeps apply true and pushes the selected config to
    /// BackgroundSpawner. Every other call passes false, because it either follows a click that has
    /// already set the spawner or needs no change.
    /// </summary>
    public void ReloadList(bool apply = true)
    {
        string selected = MonoSingleton<GameManager>.Instance.GetSelectedBackground();
        foreach (Background background in MonoSingleton<UnlocksManager>.Instance.Backgrounds)
        {
            Transform button = buttonContainer.Find(background.BackgroundConfig.name);
            bool isSelected = background.BackgroundConfig.name == selected;
            // The lock icon and the price label are shown only while the background is still
            // locked.
            button.Find("Lock").gameObject.SetActive(!background.Unlocked);
            Text price = button.Find("Price").GetComponent<Text>();
            price.text = background.BackgroundConfig.Price.ToString();
            price.gameObject.SetActive(!background.Unlocked);
            button.Find("Selected").gameObject.SetActive(isSelected);
            if (apply && isSelected)
                MonoSingleton<BackgroundSpawner>.Instance.CurrentBackground = background.BackgroundConfig;
        }
    }

    void OnClick(Background background)
    {
        GameManager gameManager = MonoSingleton<GameManager>.Instance;
        if (!background.Unlocked)
        {
            // When there are too few coins, only the NotEnoughCoins dialog is shown and nothing is
            // unlocked or saved. For example, a price of 100 with 60 coins opens the dialog.
            if (gameManager.CurrentCoins < background.BackgroundConfig.Price)
            {
                MonoSingleton<UIManager>.Instance.Switch(Layer.NotEnoughCoins, UIAction.Show);
                return;
            }
            // Unlocked before the coins change, so the menu notification sees the new state.
            MonoSingleton<UnlocksManager>.Instance.SetUnlocked(background.BackgroundConfig);
            // The price is deducted and the user state is saved, so the purchase is persisted
            // before the selection is saved.
            gameManager.SetCurrentCoins(gameManager.CurrentCoins - background.BackgroundConfig.Price, true);
            GameUserData.SaveUserState(true);
        }
        // An already unlocked background reaches this step directly, so selecting it costs
        // nothing.
        gameManager.SaveSelectedBackground(background.BackgroundConfig.name);
        MonoSingleton<BackgroundSpawner>.Instance.CurrentBackground = background.BackgroundConfig;
        ReloadList(false);
    }

    public void Close()
    {
        MonoSingleton<UIManager>.Instance.Switch(Layer.BackgroundSelection, UIAction.Hide);
    }

    public override void onShow()
    {
        ReloadList(false);
    }

    public override void onHide()
    {
    }

    public override void onRefresh()
    {
        ReloadList(false);
    }
}
