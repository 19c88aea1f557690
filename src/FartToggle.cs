/*
 * Drives one entry in the fart selection list. Init binds a FartConfig, hooks the Toggle and its
 * child Button, and shows the lock state. A static event lets any caller announce an unlock. Every
 * entry that has run Init refreshes its lock, and only the entry whose config matches turns on its
 * effect object.
 */
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class FartToggle : MonoBehaviour
{
    public delegate void FartUnlock(FartConfig fartConfig);
    /// <summary>
    /// Static, so FireFartUnlock reaches every toggle that has subscribed in Init; each removes
    /// itself in OnDestroy.
    /// </summary>
    public static event FartUnlock OnFartUnlock;
    public FartConfig FartConfig;
    public MainView MainView;

    private Toggle toggle;
    private Image image;
    [SerializeField]
    private Image meal;
    [SerializeField]
    private Transform lockTransform;
    [SerializeField]
    private GameObject fxGameObject;
    private Button button;

    public static void FireFartUnlock(FartConfig fartConfig)
    {
        if (OnFartUnlock != null)
            OnFartUnlock(fartConfig);
    }

    /// <summary>
    /// Must run before the entry is used, because toggle, image and button are only fetched here.
    /// The child Button starts non-interactable until the toggle is switched on.
    /// </summary>
    public void Init(FartConfig fartConfig)
    {
        toggle = GetComponent<Toggle>();
        image = GetComponent<Image>();
        this.FartConfig = fartConfig;

        OnFartUnlock += FartUnlockLogic;
        toggle.onValueChanged.AddListener(ValueChanged);
        button = GetComponentInChildren<Button>();
        button.onClick.AddListener(OnClick);
        button.interactable = false;

        meal.sprite = this.FartConfig.Icon;
        UpdateLock();
    }

    private void OnDestroy()
    {
        OnFartUnlock -= FartUnlockLogic;
    }

    /// <summary>
    /// Runs on every subscribed entry for any unlock. All of them refresh their lock and hide their
    /// effect, then only an entry whose config matches the unlocked one shows it again.
    /// </summary>
    private void FartUnlockLogic(FartConfig fartConfig)
    {
        UpdateLock();

        if (fxGameObject == null) return;

        fxGameObject.SetActive(false);
        if (fartConfig == this.FartConfig)
        {
            DebugPrint.Print("unlocked " + fartConfig.name);
            fxGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The play button is only interactable while this entry is on, and turning it on reports the
    /// selection to MainView. UpdateLock runs in both cases and may grey the entry again if it is
    /// locked.
    /// </summary>
    private void ValueChanged(bool value)
    {
        button.interactable = value;
        if (value)
        {
            ColorBlock colorBlock = toggle.colors;
            Color color = colorBlock.normalColor;

            image.color = color;
            SetColor(color);

            MainView.UpdateCurrentSelected(FartConfig);
        }
        UpdateLock();
    }

    /// <summary>
    /// Locked entries show the lock icon and take the Toggle's disabledColor; unlocked ones take
    /// normalColor.
    /// </summary>
    public void UpdateLock()
    {
        bool unlocked = MonoSingleton<GameManager>.Instance.CheckUnlocked(FartConfig);
        if (lockTransform != null)
        {
            lockTransform.gameObject.SetActive(!unlocked);
        }
        if (!unlocked)
        {
            SetColor(toggle.colors.disabledColor);
        }
        else
        {
            ColorBlock colorBlock = toggle.colors;
            Color color = colorBlock.normalColor;

            image.color = color; 
            SetColor(color);
        }
    }

    private void SetColor(Color color)
    {
        image.color = color;
        meal.color = color;
    }

    private void OnClick()
    {
        MonoSingleton<MenuPlayer>.Instance.Fart();
    }
}
