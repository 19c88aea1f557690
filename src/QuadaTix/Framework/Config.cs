/*
 * Scene-wide settings reached through MonoSingleton<Config>: the VesselBuild switch, colors,
 * sounds and the prefabs for pickups and blocks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaTix.Framework
{
    public class Config : MonoSingleton<Config>
    {
        public bool VesselBuild;
        public List<AudioClip> EmptySounds;
        public Color FullColor, MediumColor, LowColor, SuperEnergyColor;
        public GameObject CoinPrefab, BoostPrefab, EnergyPrefab, MagnetPrefab, SuperEnergyPrefab, StopBlockPrefab;
    }
}
