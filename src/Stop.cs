/*
 * A breakable block. On physical contact it moves the player to the colliding object's pose, plays
 * a random hit sound at most once per 0.3 seconds, and then breaks. After 0.1 seconds it spawns a
 * particle effect and deactivates itself. Boost also calls DisableStopBlock to break a linked
 * block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using QuadaTix.Framework;

public class Stop : Item
{

	[SerializeField]
	GameObject breakBlockParticle;
	protected override void ItemLogic(Collider2D collision)
	{
		
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
        MonoSingleton<GameManager>.Instance.FartBehaviour.transform.position = collision.transform.position;
        MonoSingleton<GameManager>.Instance.FartBehaviour.transform.rotation = collision.transform.rotation;

        // soundPlayed is cleared once 0.3 s have passed since the last sound, e.g. a sound at 2.0
        // s blocks another until after 2.3 s.
        if(lastTimeSoundPlayed + 0.3f < Time.time)
        {
            soundPlayed = false;
        }
        if(sounds != null && sounds.Length > 0 && !soundPlayed)
        {
            lastTimeSoundPlayed = Time.time;
            string soundName = sounds[UnityEngine.Random.Range(0, sounds.Length)].name;

            MonoSingleton<SoundManager>.Instance.Play(soundName, SoundManager.SoundType.Soundeffect);
            soundPlayed = true;
        }
		
		DisableStopBlock();

	}

    public void DisableStopBlock()
    {
		StartCoroutine(Disable());
	}

	IEnumerator Disable()
	{
		yield return new WaitForSeconds(.1f);
		Instantiate(breakBlockParticle, transform.position, Quaternion.identity);
		// One frame passes after the particle spawn before the block is hidden.
		yield return null;
		gameObject.SetActive(false);

	}


}
