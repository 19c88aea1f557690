/*
 * Collecting this item switches GameManager into super energy mode and plays the energy collect
 * animation.
 */
using UnityEngine;
using QuadaTix.Framework;

public class SuperEnergy : Item {

	protected override void ItemLogic(Collider2D collision)
	{
		MonoSingleton<GameManager>.Instance.SuperEnergyModeOn = true;
		GetComponent<Animator>().Play("EnergyCollect");
	}
}
