/*
 * Base for pickups that run ItemLogic when an object tagged Player enters their trigger; a shared
 * static event lets FireReactivate switch every live item and its collider back on at once.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour
{
    public delegate void Reactivate();
    public static event Reactivate OnReactivate;

    // Read by Stop when it is hit.
    [SerializeField]
    protected AudioClip[] sounds;
    protected bool soundPlayed;
    protected float lastTimeSoundPlayed;

    public static void FireReactivate()
    {
        if (OnReactivate != null)
            OnReactivate();
    }

    void Awake()
    {
        // Joining in Awake and leaving in OnDestroy keeps destroyed items out of the static event.
        OnReactivate += ReactivateLogic;
    }

    void OnDestroy()
    {
        OnReactivate -= ReactivateLogic;
    }

    void ReactivateLogic()
    {
        gameObject.SetActive(true);
        GetComponent<Collider2D>().enabled = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
            ItemLogic(other);
    }

    protected abstract void ItemLogic(Collider2D collision);
}
