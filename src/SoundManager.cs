/*
 * Static front for the sound library: each key gets a folder prefix, "SoundTracks/" or
 * "SoundEffects/", and is resolved through SoundDictionary's cache before it is played.
 */
using EazyTools.SoundManager;
using UnityEngine;

public class SoundManager
{
    public static void PlayMusic(string key) {
        EazyTools.SoundManager.SoundManager.PlayMusic(SoundDictionary.Get("SoundTracks/" + key), 1, true, true);
    }

    public static void PlaySound(string key) {
        EazyTools.SoundManager.SoundManager.PlaySound(SoundDictionary.Get("SoundEffects/" + key));

    }
    public static void Stop() {
        EazyTools.SoundManager.SoundManager.StopAllMusic();

    }
}
