/*
 * Collecting an energy item plays its animation, adds energyAmount to the player's ammo capped at
 * the selected config's Energy, and refreshes the bullet UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuadaTix.Framework;

public class Energy : Item
{

    [SerializeField]
    int energyAmount = 0;
	protected override void ItemLogic(Collider2D collision)
	{
		GetComponent<Animator>().Play("EnergyCollect");
		RectTransform target = MonoSingleton<GameManager>.Instance.IngameView.bulletcontainer.parent.GetChild(0).GetComponent<RectTransform>();
		MonoSingleton<GameManager>.Instance.StartCoroutine(FlyTo(transform, target));

		// Disabling the collider stops further triggers, so the energy is added once.
		GetComponent<Collider2D>().enabled = false;
	}

	protected IEnumerator FlyTo(Transform startTransform, RectTransform targetTransform)
	{

		// Clamped to 0..Energy, e.g. 8 ammo plus 5 with Energy 10 gives 10.
		MonoSingleton<GameManager>.Instance.FartBehaviour.currentAmmoCount =
			Mathf.Clamp(MonoSingleton<GameManager>.Instance.FartBehaviour.currentAmmoCount + energyAmount, 0,
				MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig.Energy);
		MonoSingleton<GameManager>.Instance.UpdateInGameUIBullets();
		yield return null;
		
	}
}
