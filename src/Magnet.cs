/*
 * Collecting a magnet switches GameManager into magnet mode and plays the magnet collect
 * animation.
 */
using UnityEngine;
using QuadaTix.Framework;

public class Magnet : Item {

	protected override void ItemLogic(Collider2D collision)
	{
		MonoSingleton<GameManager>.Instance.MagnetModeOn = true;
		GetComponent<Animator>().Play("MagnetCollect");
	}
}
