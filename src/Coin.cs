/*
 * Counts a collected coin once into the round total, refreshes the in-game coin display and plays
 * the collect animation.
 */
using UnityEngine;
using QuadaTix.Framework;

public class Coin : Item
{
    bool collected;
	protected override void ItemLogic(Collider2D collision)
    {
        if (collected)
            return;
        MonoSingleton<GameManager>.Instance.CurrentRoundCoins++;
        MonoSingleton<GameManager>.Instance.IngameView.ShowCurrentRoundCoins();
        // The flag makes repeated trigger calls return early, so the same coin is not counted
        // twice.
        collected = true;

        GetComponent<Animator>().Play("CoinCollect");
    }
}
