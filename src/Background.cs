/*
 * Pairs one background's config with whether the player has unlocked it.
 */
using System;

[Serializable]
public class Background
{
    public BackgroundConfig BackgroundConfig;
    public bool Unlocked;
}
