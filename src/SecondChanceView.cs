/*
 * Second-chance offer view with a heart that empties over GameManager.SecondChanceDuration.
 * Accepting stops the countdown and grants the second chance directly in the editor or non-Vessel
 * builds; otherwise it calls ShowSecondChance. Declining, or letting the heart empty, clears the
 * behaviour flags and calls Die.
 */
using System.Collections;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class SecondChanceView : View
{
    [SerializeField] 
    private Button YesButton;

    [SerializeField] 
    private Button NoButton;

    [SerializeField]
    private Image heartFill;

    // Start is called before the first frame update
    void Start()
    {
        YesButton.onClick.AddListener(SecondChance);

        NoButton.onClick.AddListener(BackToMenu);
    }

    void SecondChance()
    {
        StopAllCoroutines();
        
        // Watch Video
        if (Application.isEditor || !MonoSingleton<Config>.Instance.VesselBuild)
            MonoSingleton<GameManager>.Instance.SecondChance();

        else
            MonoSingleton<GameManager>.Instance.ShowSecondChance();
    }

    void BackToMenu()
    {
        StopAllCoroutines();
        
        MonoSingleton<GameManager>.Instance.FartBehaviour.SecondChance = false;
        MonoSingleton<GameManager>.Instance.FartBehaviour.Dead = false;
        MonoSingleton<GameManager>.Instance.Die();
    }

    public override void onShow()
    {
        // Evaluating the animator at once applies its first pose before the first frame is shown.
        GetComponentInChildren<Animator>().Update(0);

        heartFill.fillAmount = 1f;
        
        // A duration of 0 starts no countdown, so the offer stays until a button is pressed.
        if (MonoSingleton<GameManager>.Instance.SecondChanceDuration != 0)
            StartCoroutine(HeartCountdown(MonoSingleton<GameManager>.Instance.SecondChanceDuration));
        
        StartCoroutine(StopBgm());
    }

    IEnumerator HeartCountdown(float duration)
    {
        var elapsedTime = 0f;
        
        while (elapsedTime <= duration)
        {
            elapsedTime += Time.deltaTime;
            
            // Example: with duration 4, after 1 second the fill is 0.75; the loop exits once
            // elapsed time exceeds the duration.
            heartFill.fillAmount = 1f- elapsedTime/duration;
            
            yield return new WaitForEndOfFrame();
        }
        
        BackToMenu();

        yield return null;
    }

    public override void onHide()
    {
        // Stopping coroutines keeps a hidden view's countdown from calling BackToMenu.
        StopAllCoroutines();
    }

    public override void onRefresh()
    {
        
    }
}
