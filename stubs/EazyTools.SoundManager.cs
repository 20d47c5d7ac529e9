// Stand-in for the EazyTools sound manager package (EazyTools.SoundManager): there is no audio
// device here, so it prints what it plays, and stopping the music has nothing to stop.
using System;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public static class SoundManager
    {
        public static void PlayMusic(AudioClip clip, float volume, bool loop, bool persist) => Console.WriteLine("music: " + clip?.name);

        public static void PlaySound(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);

        public static void StopAllMusic() { }
    }
}
