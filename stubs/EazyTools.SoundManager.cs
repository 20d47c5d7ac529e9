// Stand-in for the EazyTools sound manager package (EazyTools.SoundManager): there is no audio
// device here, so it prints what it plays.
using System;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public static class SoundManager
    {
        static AudioClip music;

        public static void PlayMusic(AudioClip clip, float volume, bool loop, bool persist)
        {
            music = clip;
            Console.WriteLine("music: " + clip?.name);
        }

        public static void PlaySound(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);

        public static void StopAllMusic()
        {
            if (music != null)
                Console.WriteLine("music stopped: " + music.name);
            music = null;
        }
    }
}
