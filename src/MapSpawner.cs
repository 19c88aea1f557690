/*
 * Spawns random map segments in an endless column above the player: Update keeps calling Spawn
 * until the next free row is LookAhead rows past GameManager's CurrentHeight, and Reset starts
 * over at StartRow.
 */
using System.Collections.Generic;
using UnityEngine;
using QuadaTix.Framework;

public class MapSpawner : MonoBehaviour
{
    public List<Segment> Segments;
    public static int CurrentMapSegmentActiveSpawned;
    public int StartRow = 5;
    public int LookAhead = 60;

    int nextRow;

    void Awake()
    {
        nextRow = StartRow;
    }

    void Update()
    {
        while (nextRow < MonoSingleton<GameManager>.Instance.CurrentHeight + LookAhead)
            Spawn();
    }

    void Spawn()
    {
        // Segments must hold at least one entry, since Range(0, 0) gives index 0.
        Segment segment = Segments[UnityEngine.Random.Range(0, Segments.Count)];
        Vector3Int gridPosition = new Vector3Int(0, nextRow, 0);
        GameObject go = Instantiate(segment.SegmentPrefab, MonoSingleton<GameManager>.Instance.GetGridWorldPosition(gridPosition), Quaternion.identity, transform);
        // A fresh copy per instance, so each MapSegment keeps its own StartGridPosition without
        // changing the shared list entry.
        go.GetComponent<MapSegment>().Segment = new Segment
        {
            SegmentPrefab = segment.SegmentPrefab,
            Width = segment.Width,
            Height = segment.Height,
            VerticalPadding = segment.VerticalPadding,
            StartGridPosition = gridPosition
        };
        // A segment of height 10 with padding 2 placed at row 5 moves nextRow to 17.
        nextRow += segment.Height + segment.VerticalPadding;
        CurrentMapSegmentActiveSpawned++;
    }

    public void Reset()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while the loop
        // walks the children.
        for (int i = 0; i < transform.childCount; i++)
            Destroy(transform.GetChild(i).gameObject);
        CurrentMapSegmentActiveSpawned = 0;
        nextRow = StartRow;
    }
}
