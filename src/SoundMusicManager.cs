/*
 * Plays one music track at a time on a single AudioSource, choosing clips by asset name. Play
 * ignores a request for the track already marked active, and Stop clears that mark so the same
 * track can be started again. Awake does not register the instance, so Instance finds it through
 * FindObjectOfType on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundMusicManager : MonoBehaviour {

    public AudioSource audioSource;

    // Your sound clips.
    public List<AudioClip> unityProjectAudioClips;

    Dictionary<string, AudioClip> musicDictionary = new Dictionary<string, AudioClip>();
    float initialVolume;
    /// <summary>
    /// Placeholder meaning no track is active; _Stop writes the same value back.
    /// </summary>
    string activeMusic = "??????????";
    List<string> playList;
        
    static SoundMusicManager _instance;
    static SoundMusicManager Instance {
        get {
            if(_instance == null) {
                _instance = (SoundMusicManager)FindObjectOfType(typeof(SoundMusicManager));
            }
            return _instance;
        }
    }

    void Awake() {
        initialVolume = audioSource.volume;
        
        // Initialize music dictionary.
        musicDictionary = new Dictionary<string, AudioClip>();
        foreach(AudioClip a in unityProjectAudioClips) {
            musicDictionary.Add(a.name, a);
        }
    }
    
    void OnDestroy() {
    }

    // Sound utils.
    public static bool IsOn() {
        if(Instance == null) return false;
        return (Instance.audioSource.volume != 0);
    }

    public static void ToggleOnOff() {
        if(Instance == null) return;
        // Same flip as for sound effects: with initial 0.5, a volume of 0.5 becomes 0 and 0
        // becomes 0.5.
        Instance.audioSource.volume = Instance.initialVolume - Instance.audioSource.volume;
    }

    void _Play(string name, bool loop = true, ulong delay = 0) {
        // Compares against the last requested name, not the playback state, so a non-looping track
        // that has ended is still treated as active.
        if(activeMusic == name) return;
        activeMusic = name;
        audioSource.loop = loop;
        audioSource.Stop();
        // An unknown name still stops the current track and becomes the active name, leaving
        // silence.
        if(musicDictionary.ContainsKey(activeMusic)) {
            audioSource.clip = musicDictionary[activeMusic];
            audioSource.Play(delay);
        }
    }

    void _Stop() {
        audioSource.Stop();
        activeMusic = "??????????";
    }

    public static void Play(string music, bool loop = true, ulong delay = 0) {
        if(Instance == null) return;
        Instance._Play(music, loop, delay);
    }

    public static void Stop() {
        if(Instance == null) return;
        Instance._Stop();
    }

    public static AudioClip GetAudioClip(string name) {
        if(Instance == null) return null;
        if(Instance.musicDictionary.ContainsKey(name)) return Instance.musicDictionary[name];
        return null;
    }
    

    public static bool IsPlaying() {
        if(Instance == null) return false;
        return Instance.audioSource.isPlaying;
    }
}
