/*
 * Keeps the camera following the player upward and ends the run when the player drops too far
 * below it: Update raises the camera to the player's height, then calls GameManager.Die once the
 * gap exceeds DeathDistance.
 */
using UnityEngine;
using QuadaTix.Framework;

public class CameraMovement : MonoSingleton<CameraMovement>
{
    public bool Active = true;
    public Transform Player;
    public float CameraWidth;
    public float DeathDistance = 60f;

    Vector3 startPosition;
    bool died;

    /// <summary>
    /// For z = -10, a 60 degree field of view and a 1080 by 1920 screen, the width is 2 × 10 × tan
    /// 30° × 0.5625, about 6.5 units.
    /// </summary>
    void Start()
    {
        startPosition = transform.position;
        // Visible width at the gameplay plane (z = 0) unless set in the scene.
        if (CameraWidth == 0f)
            CameraWidth = 2f * Mathf.Abs(startPosition.z) * Mathf.Tan(GetTargetFieldOfView() * Mathf.Deg2Rad / 2f) * Screen.width / Screen.height;
    }

    void Update()
    {
        Vector3 position = transform.position;
        if (Active && Player.position.y > position.y)
            transform.position = new Vector3(position.x, Player.position.y, position.z);

        // Dies once per fall; armed again when the status leaves Game or the player is dead.
        if (Singleton<Events>.Instance.GameplayStatus != GameplayStatus.Game || MonoSingleton<GameManager>.Instance.FartBehaviour.Dead)
            died = false;
        else if (!died && transform.position.y - Player.position.y > DeathDistance)
        {
            // Set before Die so the call happens once, even while the gap stays over the limit on
            // later frames.
            died = true;
            MonoSingleton<GameManager>.Instance.Die();
        }
    }

    public void Reset()
    {
        transform.position = startPosition;
        Active = true;
    }

    public void ResetToPlayer()
    {
        transform.position = new Vector3(transform.position.x, Player.position.y, transform.position.z);
    }

    public float GetTargetFieldOfView()
    {
        return GetComponent<Camera>().fieldOfView;
    }
}
