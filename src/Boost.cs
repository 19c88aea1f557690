/*
 * Launches the player once per boost item along the item's own up direction, and can break a
 * linked stop block.
 */
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class Boost : Item {


    [SerializeField]
    Stop stopBlock;



    [SerializeField] float forceStrength = 100f;


    bool forceApplied;
	Vector3 launchDirection;
    void Start()
    {
        forceApplied = false;
        // Cached at Start, so rotating the boost afterwards does not change the launch direction.
        launchDirection = transform.rotation * Vector3.up;
    }

    protected override void ItemLogic(Collider2D collision)
    {
        if (forceApplied)
            return;

        forceApplied = true;

        var playerRigidbody = MonoSingleton<GameManager>.Instance.FartBehaviour.GetComponent<Rigidbody2D>();
        // Velocity is cleared so the impulse alone sets the motion. The impulse uses the larger of
        // forceStrength and the prior upward speed, e.g. an upward speed of 130 with forceStrength
        // 100 gives an impulse of 130.
        float upwardSpeed = playerRigidbody.velocity.y;
        playerRigidbody.velocity = Vector2.zero;

        playerRigidbody.AddForce(launchDirection * Mathf.Max(forceStrength, upwardSpeed), ForceMode2D.Impulse);
		MonoSingleton<GameManager>.Instance.FartBehaviour.ShowStrokes();
        if (stopBlock)
            stopBlock.DisableStopBlock();

    }

}
