/*
 * Plays short effects from a fixed pool of AudioSources and looping effects from a second pool,
 * looking up clips by their asset name. One-shot effects take sources in round-robin order, so
 * when the pool is full a new sound cuts off the oldest. Looped effects prefer an idle source and
 * are not started again if the same clip is already looping. Static methods route to the scene
 * instance and do nothing, or return null or false, when it is missing. Toggling flips the volume
 * between zero and the first source's starting volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundFXManager : MonoBehaviour {

    [System.Serializable]
    public class AudioInformation {
        public string name;
        public AudioClip  audioClip;
    }

    public List<AudioSource> audioSources;
    public List<AudioSource> loopedAudioSources;
    public List<AudioClip> audios;

    Dictionary<string, AudioClip> audioDictionary;
    /// <summary>
    /// Next one-shot source to use; wraps at audioSources.Count.
    /// </summary>
    int index;
    int loopedIndex;
    float initialVolume;
    float initialVolumeLooped;
    
    static SoundFXManager _instance;
    static SoundFXManager Instance {
        get {
            if(_instance == null) {
                _instance = (SoundFXManager)FindObjectOfType(typeof(SoundFXManager));
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
        index = loopedIndex = 0;

        if(audioSources.Count > 0) {
            // The first source's volume becomes the "on" level for every source in the pool when
            // toggling.
            initialVolume = audioSources[0].volume;
        }

        if(loopedAudioSources.Count > 0) {
            initialVolumeLooped = loopedAudioSources[0].volume;
        }

        // Initialize audios dictionary.
        audioDictionary = new Dictionary<string, AudioClip>();
        foreach(AudioClip a in audios) {
            // Add throws if two clips share a name.
            audioDictionary.Add(a.name, a);
        }
    }
    
    void OnDestroy() {
    }

    // Sound utils.
    public static bool IsOn() {
        if(Instance == null) return false;
        bool isOn = true;
        foreach(AudioSource audioSource in Instance.audioSources) {
            // True only if every one-shot source has nonzero volume; an empty pool counts as on.
            // Looped sources are not checked.
            isOn = isOn && (audioSource.volume != 0);
        }
        return isOn;
    }

    public static void ToggleOnOff() {
        if(Instance == null) return;
        foreach(AudioSource audioSource in Instance.audioSources) {
            // Subtracting flips the volume: with initial 0.8, a source at 0.8 goes to 0 and then
            // back to 0.8.
            audioSource.volume = Instance.initialVolume - audioSource.volume;
        }
        foreach(AudioSource audioSource in Instance.loopedAudioSources) {
            audioSource.volume = Instance.initialVolumeLooped - audioSource.volume;
        }
    }

    AudioSource _Play(string fx, ulong delay = 0) {
        // Returns null for an unknown effect or an empty pool, since index 0 is not below a Count
        // of 0.
        if(audioDictionary == null || !audioDictionary.ContainsKey(fx) || audioSources == null || index >= audioSources.Count) return null;
        audioSources[index].clip = audioDictionary[fx];
        audioSources[index].time = 0;
        // AudioSource.Play(ulong) counts the delay in samples, not seconds.
        audioSources[index].Play(delay);
        
        AudioSource a = audioSources[index];

        // With 3 sources, index runs 0, 1, 2, 0, so the fourth call reuses the first source even
        // if it is still playing.
        index = (index + 1) % audioSources.Count;

        return a;
    }
    
    // Looped audios.
    void _PlayContinuous(string fx) {
        if (!audioDictionary.ContainsKey(fx)) return;
        
        foreach (AudioSource a in loopedAudioSources) {
            if (a.isPlaying && a.clip == audioDictionary[fx]) return;
        }

        for (int i = 0; i < loopedAudioSources.Count; i++) {
            // Steps past busy sources at most Count times. If all are busy, it ends back at the
            // starting index and that source is reused. Example with 3 sources, loopedIndex 1, and
            // sources 1 and 2 playing: the scan stops at 0.
            if (loopedAudioSources[loopedIndex].isPlaying) loopedIndex = ((loopedIndex + 1) % loopedAudioSources.Count);
            else break;
        }

        loopedAudioSources[loopedIndex].clip = audioDictionary[fx];
        loopedAudioSources[loopedIndex].Play();

        loopedIndex = ((loopedIndex + 1) % loopedAudioSources.Count);
    }

    void _StopContinuous(string fx) {
        if (!audioDictionary.ContainsKey(fx)) return;
        
        foreach (AudioSource a in loopedAudioSources) {
            if (a.isPlaying && a.clip == audioDictionary[fx]) a.Stop();
        }
    }
    
    void _Stop(string fx) {
        if (!audioDictionary.ContainsKey(fx)) return;
        
        foreach (AudioSource a in audioSources) {
            if (a.isPlaying && a.clip == audioDictionary[fx]) a.Stop();
        }
    }

    void _StopAll() {
        foreach (AudioSource a in audioSources) {
            // Null entries in either list are skipped here, unlike in the other methods.
            if (a != null && a.isPlaying) a.Stop();
        }
        
        foreach (AudioSource a in loopedAudioSources) {
            if (a != null && a.isPlaying) a.Stop();
        }
    }

    // Statics.
    public static AudioSource Play(string fx, ulong delay = 0) {
        if(Instance == null) return null;
        return Instance._Play(fx, delay);
    }

    public static void PlayContinuous(string fx) {
        if(Instance == null) return;
        Instance._PlayContinuous(fx);
    }

    public static void StopContinuous(string fx) {
        if(Instance == null) return;
        Instance._StopContinuous(fx);
    }

    public static void Stop(string fx) {
        if(Instance == null) return;
        Instance._Stop(fx);
    }

    public static void StopAll() {
        if(Instance == null) return;
        Instance._StopAll();
    }
}
