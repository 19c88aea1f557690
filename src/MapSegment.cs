/*
 * Handles one spawned map segment. At runtime it destroys itself once the game height passes its
 * top plus 50, and it decrements the spawner's active count. In the editor, its gizmo callback
 * measures the children's grid extent into Segment and draws guide lines. ResetAllPrefabs rebuilds
 * a transform's children: each known item type is replaced by the matching prefab from Config and
 * anything else is cloned, then the originals are deleted and the copies reparented.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuadaTix.Framework;

[Serializable]
public class MapSegment : MonoBehaviour
{
    Transform thisTransform;

    public Segment Segment;
    /// <summary>
    /// Scratch list reused by ResetAllPrefabs and cleared at the start of each call.
    /// </summary>
    List<GameObject> newChilds = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;
    }

    void Update()
    {
        var currentHeight = MonoSingleton<GameManager>.Instance.CurrentHeight;

        // The limit is the start row plus Height plus a margin of 50, e.g. start 100 and height 20
        // give 170.
        if (currentHeight > Segment.StartGridPosition.y + Segment.Height + 50)
        {
            MapSpawner.CurrentMapSegmentActiveSpawned--;
            Destroy(gameObject);
        }
    }

    private void OnDrawGizmosSelected()
    {

        // In edit mode the segment is snapped to its parent's origin; in play mode the method does
        // nothing.
        if (!Application.isPlaying)
        {
            transform.localPosition = Vector3.zero;
        }
        else
        {
            return;
        }
        // Bounds start at 0..5, so the reported width is at least 5. minY is replaced by the first
        // child's row.
        int minX = 0, maxX = 5, minY = 0, maxY = 5;
        for (int i = 0; i < transform.childCount; i++)
        {
            Vector3Int position = FindObjectOfType<GameManager>().GetGridPosition(transform.GetChild(i).position);
            if (i == 0)
            {
                minY = position.y;
            }
            if (position.x < minX)
                minX = position.x;
            else if (position.x > maxX)
                maxX = position.x;
            if (position.y < minY)
                minY = position.y;
            else if (position.y > maxY)
                maxY = position.y;
        }

        Segment.Width = (maxX - minX);
        // minY cancels out, so this equals maxY + 1: children at rows 2..7 give 7 - 2 + 2 + 1 = 8.
        Segment.Height = (maxY - minY) + minY + 1;
        if (!Segment.SegmentPrefab)
        {
            Segment.SegmentPrefab = gameObject;
        }

        var cellSize = FindObjectOfType<Grid>().cellSize;

        var segmentPosition = transform.position;
        Debug.DrawLine(segmentPosition + new Vector3(-50, 0, 0), segmentPosition + new Vector3(50, 0, 0));

        // The green line marks the top of the highest row and the red line sits VerticalPadding
        // rows above it. Both are measured from world y 0 and centred on x 0.
        var topPosition = new Vector3(0, (maxY + 1) * cellSize.y);
        Debug.DrawLine(topPosition + new Vector3(-50, 0, 0), topPosition + new Vector3(50, 0, 0), Color.green);

        var paddingPosition = new Vector3(0, (maxY + Segment.VerticalPadding + 1) * cellSize.y, 0);
        Debug.DrawLine(paddingPosition + new Vector3(-50, 0, 0), paddingPosition + new Vector3(50, 0, 0), Color.red);

    }

    public void ResetAllPrefabs(Transform transform)
    {
        newChilds.Clear();

        int length = transform.childCount;
        GameObject newChild = null;
        for (int i = 0; i < length; i++)
        {
            var child = transform.GetChild(i);
            var item = child.GetComponent<Item>();
            // Children without an Item component get a null type, log a warning and fall through
            // to the plain clone branch.
            var type = item != null ? item.GetType() : null;
            if (type == null)
                DebugPrint.PrintWarning("No Item script on this item -> " + child.name);
            if (type == typeof(Coin))
            {
                newChild = Instantiate(FindObjectOfType<Config>().CoinPrefab, child.position, child.rotation);
            }
            else if (type == typeof(Boost))
            {
                newChild = Instantiate(FindObjectOfType<Config>().BoostPrefab, child.position, child.rotation);
            }
            else if (type == typeof(Energy))
            {
                newChild = Instantiate(FindObjectOfType<Config>().EnergyPrefab, child.position, child.rotation);
            }
            else if (type == typeof(Magnet))
            {
                newChild = Instantiate(FindObjectOfType<Config>().MagnetPrefab, child.position, child.rotation);
            }
            else if (type == typeof(SuperEnergy))
            {
                newChild = Instantiate(FindObjectOfType<Config>().SuperEnergyPrefab, child.position, child.rotation);
            }
            else if (type == typeof(Stop))
            {
                newChild = Instantiate(FindObjectOfType<Config>().StopBlockPrefab, child.position, child.rotation);
            }
            else
            {
                newChild = Instantiate(child.gameObject, child.position, child.rotation);
            }

            newChilds.Add(newChild);
            
        }
        // Destroy original prefabs 
        for(int i = length - 1; i >= 0; i--)
        {
            // Iterates backwards because each DestroyImmediate removes the child at once and
            // shifts the later indices.
            DestroyImmediate(transform.GetChild(i).gameObject);
        }

        foreach (var child in newChilds)
        {
            // Copies were created at the root and are only reparented here; SetParent keeps their
            // world positions.
            child.transform.SetParent(transform);
        }
    }

    public void ResetAndReplacePrefabs()
    {
      

    }
}
