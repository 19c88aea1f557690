using UnityEngine;
using QuadaTix.Framework;

public static class PlayerSafeArea
{
    public static float Distance = 30f;

    public static void RemoveUnwantedElements(Vector3 position)
    {
        // Segments live under the spawner; only active Stop blocks are found.
        foreach (Stop stop in MonoSingleton<GameManager>.Instance.MapSpawner.GetComponentsInChildren<Stop>())
        {
            if (Vector3.Distance(stop.transform.position, position) < Distance)
                stop.gameObject.SetActive(false);
        }
    }
}
