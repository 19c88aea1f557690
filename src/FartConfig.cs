/*
 * Asset for one selectable variant: impulse sizes, gravity weight, ammo, repeat rate, particle
 * prefab, sounds and unlock price, all read by FartBehaviour.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "NewFartConfig",menuName = "FartConfig")]
public class FartConfig : ScriptableObject
{
    public bool UnlockedAtStart;
    public string FartName = string.Empty;
    public float UpForce = 20f;
    public float RotationForce = 10f;
    public float ShootingForce = 100f;
    [Space]
    public int Weight;
    [Space]
    public int Energy;
    [Space]
    public float FireRate = 0.5f;
    public float EffectLength = 0.5f;
    [Space]
    public GameObject FartParticleEffectObj;
    public Sprite Icon;
    [Space]
    public int Price;
    public bool VideoADS;
    public int VideoCounter;

    [Space] public AudioClip[] sounds;
}
