/*
 * Holds a background's start and tile prefabs, tile height, gradient tint, table sprite and coin
 * price.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundConfig : ScriptableObject
{
    public GameObject StartPrefab;
    public List<GameObject> Prefabs;
    public float Height;
    public Color GradientColor;
    public Sprite Table;
    public int Price;
}
