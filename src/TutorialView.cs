/*
 * Tutorial overlay that slows the player's body while shown and restores it when hidden. onShow
 * counts showings, marks the tutorial as shown after showTutorialForNTimes, snapshots the
 * Rigidbody2D gravity and velocities, and from the second showing on eases them toward near zero.
 * onHide restores the snapshot and the animator speed. InhibitClick is cleared half a second after
 * showing, and the hand image is visible only while it is false. Reset clears the counter and the
 * stored shown flag.
 */
using System.Collections;
using QuadaTix.Framework;
using UnityEngine;

public class TutorialView : View
{
    [SerializeField] private int showTutorialForNTimes = 3;

    public int TutorialCounter;

    private bool inhibitClick;

    public bool InhibitClick
    {
        get => inhibitClick;
        set
        {
            inhibitClick = value;
            handImage.SetActive(!value);
        }
    }

    [HideInInspector]
    public float LastTutorialVisible;

    [SerializeField]
    private GameObject handImage;

    Vector2 previousVelocity;
    float previousAngularVelocity;
    float previousGravity;

    private bool waitForInhibit;

    public GameObject Container;

    public override void onHide()
    {
        StopAllCoroutines();
        // Cleared because StopAllCoroutines may cut InhibitClickDelay off while it waits, which
        // would leave the flag set and make the next delay return at once.
        waitForInhibit = false;
        MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.isKinematic = false;
        MonoSingleton<GameManager>.Instance.FartBehaviour.anim.speed = 1f;
        MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.gravityScale = previousGravity;
        MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.velocity = previousVelocity;
        MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.angularVelocity = previousAngularVelocity;
        LastTutorialVisible = Time.time;
    }

    public override void onShow()
    {
        TutorialCounter++;

        // After few times not show tutorial
        if (TutorialCounter >= showTutorialForNTimes)
            MonoSingleton<GameManager>.Instance.SetTutorialAsShowned();
        
        DisableInhibitClickDelay();

        previousGravity = MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.gravityScale;
        previousVelocity = MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.velocity;
        previousAngularVelocity = MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.angularVelocity;

        // The first showing runs at normal speed.
        if (TutorialCounter > 1)
            StartCoroutine(SlowDownTime());
    }

    public void Reset()
    {
        StopAllCoroutines();

        waitForInhibit = false;

        InhibitClick = false;

        MonoSingleton<GameManager>.Instance.tutorialShowned = false;

        // Also removes the stored flag, keyed by product name, so the shown state is cleared from
        // PlayerPrefs too.
        PlayerPrefs.DeleteKey(Application.productName + "_TutorialShowned");

        TutorialCounter = 0;
    }

    IEnumerator SlowDownTime()
    {
        var time = 1.6f;

        var multi = 1f;

        while (time > 0.6f)
        {
            time -= Time.deltaTime;

            // time falls from 1.6 to 0.6 over about one second, so the multiplier falls from about
            // 0.2 to 0.075. It scales the snapshot values, not the current ones.
            multi = time * 0.125f;

            MonoSingleton<GameManager>.Instance.FartBehaviour.anim.speed = multi;

            MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.gravityScale = multi;

            MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.velocity = previousVelocity * multi;

            MonoSingleton<GameManager>.Instance.FartBehaviour.Rigidbody2D.angularVelocity = previousAngularVelocity * multi;

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    public override void onRefresh()
    {
        
    }

    #region Manage input click

    public void DisableInhibitClickDelay()
    {
        StartCoroutine(InhibitClickDelay());
    }

    IEnumerator InhibitClickDelay()
    {
        // Only one delay runs at a time; a second call while one is waiting does nothing.
        if (waitForInhibit)
            yield break;

        waitForInhibit = true;

        yield return new WaitForSeconds(0.5f);

        // Clicks are re-enabled only if the Container child is still active.
        if (transform.Find("Container").gameObject.activeSelf)
            InhibitClick = false;

        waitForInhibit = false;

        yield return null;
    }
    
    #endregion Manage input click
}
