/*
 * A map piece's prefab, size and vertical padding in grid rows, and its start cell.
 */
using System;
using UnityEngine;

[Serializable]
public class Segment
{
    public GameObject SegmentPrefab;
    public int Width;
    public int Height;
    public int VerticalPadding;
    public Vector3Int StartGridPosition;
}
