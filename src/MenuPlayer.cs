/*
 * Menu character that plays the selected fart: it fires the Animator's Fart trigger, plays a
 * random clip of the selected FartConfig by name through SoundManager and spawns its particle
 * effect under EffectContainer, which ClearEffects empties.
 */
using UnityEngine;
using QuadaTix.Framework;

public class MenuPlayer : MonoSingleton<MenuPlayer>
{
    public Transform EffectContainer;

    public void Fart()
    {
        FartConfig config = MonoSingleton<GameManager>.Instance.FartBehaviour.SelectedFartConfig;
        GetComponent<Animator>().SetTrigger("Fart");
        MonoSingleton<SoundManager>.Instance.Play(config.sounds[UnityEngine.Random.Range(0, config.sounds.Length)].name);
        Instantiate(config.FartParticleEffectObj, EffectContainer);
    }

    public void ClearEffects()
    {
        for (int i = 0; i < EffectContainer.childCount; i++)
            Destroy(EffectContainer.GetChild(i).gameObject);
    }

    public void TriggerEatAnimation()
    {
        GetComponent<Animator>().SetTrigger("Eat");
    }
}
