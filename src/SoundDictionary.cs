/*
 * Caches audio clips loaded from Resources by path, behind one component that is found in the
 * scene or created on first use. The static constructor makes that instance exist and survive
 * scene loads before any lookup runs. Get sends every request through it, so each clip is read
 * from Resources only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundDictionary : MonoBehaviour {
    private static SoundDictionary _instance;

    private static bool initialized;
    static SoundDictionary() {
        Instance.Init();
    }
    private static SoundDictionary Instance {
        get {
            if (_instance == null) {
                // An existing component in the scene is reused before a new GameObject is made.
                _instance = (SoundDictionary)FindObjectOfType(typeof(SoundDictionary));
                if (_instance == null) {
                    _instance = new GameObject("SoundDictionary").AddComponent<SoundDictionary>();
                }
            }
            return _instance;
        }
    }
    private void Init() {
        if (initialized == true)
            return;

        initialized = true;
        DontDestroyOnLoad(this);
    }
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    public AudioClip GetClip(string key) {
        if (clips.ContainsKey(key))
            return clips[key];

        var clip = Resources.Load<AudioClip>(key);
        if (clip != null) {
            // Only clips that were found are stored, so a missing path returns null and is
            // searched again on every call.
            clips.Add(key, clip);
        }
        return clip;
    }
    public static AudioClip Get(string key) {
        return Instance.GetClip(key);

    }
}
