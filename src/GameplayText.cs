/*
 * Serializable pairing of a gameplay text rule with the strings that can be shown for it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameplayText
{
    public enum GamePlayTextRule
    {
        Perfect,
        SaveFromDeath,
        RandomTextWhenGoodEnough,
    }
    public GamePlayTextRule gameplayTextRule;
    public string[] textStrings;
}
