/*
 * Base for UI screens that UIManager drives through onShow, onHide and onRefresh, with coroutine
 * helpers for background music. Tracks are named in SoundManager.BgMusic, and a playing track is
 * found as the SoundManager child named "Audio: " plus its name; stopping one destroys that
 * object.
 */
using System.Collections;
using UnityEngine;

namespace QuadaTix.Framework
{
    public abstract class View : MonoBehaviour
    {
        public abstract void onShow();
        public abstract void onHide();
        public abstract void onRefresh();

        // Music starts a frame late, after a StopBgm of the same switch has taken effect.
        protected IEnumerator PlayMainBgm()
        {
            yield return null;
            PlayBgm(0);
        }

        protected IEnumerator PlayGameBgm()
        {
            yield return null;
            PlayBgm(1);
        }

        protected IEnumerator StopBgm()
        {
            foreach (string music in MonoSingleton<SoundManager>.Instance.BgMusic)
                StopMusic(music);
            yield break;
        }

        static void PlayBgm(int index)
        {
            SoundManager soundManager = MonoSingleton<SoundManager>.Instance;
            // An index past the list uses the last track: with two tracks, index 1 and index 5
            // both pick the second.
            string name = soundManager.BgMusic[Mathf.Min(index, soundManager.BgMusic.Count - 1)];
            foreach (string music in soundManager.BgMusic)
                if (music != name)
                    StopMusic(music);
            // A track already playing is left running rather than restarted.
            if (!soundManager.transform.Find("Audio: " + name))
                soundManager.Play(name, SoundManager.SoundType.Music, true, 1f);
        }

        static void StopMusic(string name)
        {
            Transform music = MonoSingleton<SoundManager>.Instance.transform.Find("Audio: " + name);
            if (music)
                Destroy(music.gameObject);
        }
    }
}
