/*
 * Serializable pairing of a FartConfig with whether it is unlocked.
 */
using System;

[Serializable]
public class Fart
{
    public FartConfig FartConfig;
    public bool Unlocked;
}
