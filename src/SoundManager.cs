/*
 * Plays named clips from AudioList, each on a new child object named "Audio: " plus the name with
 * its own AudioSource, under separate music and sound-effect switches. Music objects are kept in a
 * list so turning music off destroys them; non-looping sounds destroy themselves once the delay
 * and the clip's length have passed.
 */
using System.Collections.Generic;
using UnityEngine;
using QuadaTix.Framework;

public class SoundManager : MonoSingleton<SoundManager>
{
    public enum SoundType
    {
        Music,
        Soundeffect
    }

    public List<AudioClip> AudioList = new List<AudioClip>();
    public List<string> BgMusic = new List<string>();
    public bool AllowMusic = true;
    public bool AllowSoundeffect = true;

    List<GameObject> music = new List<GameObject>();

    public void EnableDisableSound(SoundType type, bool on)
    {
        if (type == SoundType.Soundeffect)
        {
            AllowSoundeffect = on;
            return;
        }

        AllowMusic = on;
        // Turning music back on starts nothing; the caller must play the track again.
        if (on)
            return;
        foreach (GameObject go in music)
        {
            if (go)
                Destroy(go);
        }
        music.Clear();
    }

    public void Play(string name, SoundType type = SoundType.Soundeffect, bool loop = false, float volume = 1f, float delay = 0f, float pitchVariation = 0f)
    {
        if (type == SoundType.Music ? !AllowMusic : !AllowSoundeffect)
            return;

        // name must match a clip in AudioList, since a non-looping play reads the clip's length.
        AudioClip clip = AudioList.Find(x => x.name == name);

        GameObject go = new GameObject("Audio: " + name);
        go.transform.SetParent(transform);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        // With pitchVariation 0.1 the pitch lands between 0.9 and 1.1.
        source.pitch = 1f + UnityEngine.Random.Range(-pitchVariation, pitchVariation);
        if (delay > 0f)
            source.PlayDelayed(delay);
        else
            source.Play();

        if (type == SoundType.Music)
            music.Add(go);
        if (!loop)
            Destroy(go, clip.length + delay);
    }
}
