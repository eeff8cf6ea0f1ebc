/*
 * Plays music, sound effects and voice lines through pools of AudioSource components added to this
 * object. Clips are loaded from Resources under an Audio folder and cached by path. Music is
 * organised in numbered tracks, each mapped to one source. Switching a track fades the old source
 * out and the new one in over two seconds, and PlayMusicList brings the set of playing tracks in
 * line with a music list. The Instance getter creates the pools and caches on first access, so the
 * other members need Instance to have been read first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Audio : MonoBehaviour
{

    /// <summary>
    /// Filled only by Stop, with every AudioSource in the scene.
    /// </summary>
    private AudioSource[] audioSources;
    /// <summary>
    /// The source playing on each music track. A track that has been faded out keeps its key with a
    /// null value.
    /// </summary>
    private Dictionary<int, AudioSource> dictMusicAudioSources;
    private List<AudioSource> musicList;
    private List<AudioSource> sfxList;
    private List<AudioSource> voiceList;
    /// <summary>
    /// Loaded clips by full Resources path. A path that failed to load stays cached as null.
    /// </summary>
    private Dictionary<string, AudioClip> audioList;
    private bool paused;
    private static Audio _me;

    public static Audio Instance
    {
        get
        {
            if (_me == null) {
                _me = FindObjectOfType<Audio>();
                _me.audioList = new Dictionary<string, AudioClip>();
                _me.musicList = new List<AudioSource>();
                _me.sfxList = new List<AudioSource>();
                _me.voiceList = new List<AudioSource>();
                _me.dictMusicAudioSources = new Dictionary<int, AudioSource>();
                _me.AddAudioListener();
            }
            return _me;
        }
    }

    // Init Methods
    
    private void AddAudioListener()
    {
        // Adds a listener only when the scene has none, then applies the master volume if the
        // config is available.
        if (FindObjectOfType(typeof(AudioListener)) == null) {
            gameObject.AddComponent<AudioListener>();    
        }
        if (ConfigGlobals.Instance == null) {
            return;
        }
        AudioListener.volume = ConfigGlobals.Instance.GetConfig("masterVolume").f;
    }

    // Get Methods

    public AudioClip GetAudioClip(string name, string prePath = "", string postPath = "")
    {
        AudioClip clip = null;
        // A non-empty prefix gets a separator, and postPath gets one only if it lacks a trailing
        // slash. Example: name "door" with postPath "SFXs/ui/" gives "Audio/SFXs/ui/door".
        if (prePath != string.Empty) {
            prePath = prePath + "/";
        }

        if (postPath != string.Empty && postPath.Substring(postPath.Length - 1, 1) != "/") {
            postPath = postPath + "/";
        }

        string path = prePath + "Audio/" + postPath + name;

        audioList.TryGetValue(path, out clip);

        // On a miss the clip is loaded and cached. Because AddAudio skips keys that already exist,
        // a path that once loaded as null keeps returning null.
        if (clip == null) {
            AddAudio(path);
            audioList.TryGetValue(path, out clip);
        }

        return clip;
    }

    private void AddAudio(string path)
    {
        if (!audioList.ContainsKey(path)) {
            audioList.Add(path, Resources.Load<AudioClip>(path));
        }
    }

    private void AddAudioSource(List<AudioSource> list)
    {
        list.Add(gameObject.AddComponent<AudioSource>());
    }

    private AudioSource GetAudioSource(List<AudioSource> list)
    {
        // A null list yields null.
        if (list == null) {
            return null;
        }
        // Reuses the first pooled source that isn't playing, or else adds a new AudioSource to
        // this object. The pool therefore grows to the largest number of sounds heard at once.
        if (list.Count != 0) {
            foreach (AudioSource source in list) {
                if (!source.isPlaying) {
                    return source;
                }
            }
        }
        AddAudioSource(list);
        return list.Last();
    }

    // Core Methods

    private void UpdateMusicVolume()
    {
        if (musicList == null) {
            return;
        }
        foreach (var source in musicList) {
            source.volume = ConfigGlobals.Instance.GetConfig("musicVolume").f;
        }
    }

    public void FadeMusic(int track = -1)
    {
        // Track -1 fades every music track over two seconds and starts a new map. Any other number
        // fades just that track and clears its slot.
        if (track == -1) {
            foreach (AudioSource source in dictMusicAudioSources.Values) {
                StartCoroutine(AudioFader.FadeOut(source, 2));
            }
            dictMusicAudioSources = new Dictionary<int, AudioSource>();
        } else {
            if (!dictMusicAudioSources.ContainsKey(track)) {
                return;
            }
            StartCoroutine(AudioFader.FadeOut(dictMusicAudioSources[track], 2));
            dictMusicAudioSources[track] = null;
        }
    }

    public AudioSource PlayMusic(string name, int track, string postPath = "", string prePath = "", bool once = false)
    {
        if (ConfigGlobals.Instance == null) {
            return null;
        }

        // Check existing music
        if (dictMusicAudioSources.ContainsKey(track) && dictMusicAudioSources[track] != null && dictMusicAudioSources[track].clip != null && dictMusicAudioSources[track].clip.name == name) {
            return null;
        }

        FadeMusic(track);

        // Example: postPath "town" becomes "town/", giving the clip path
        // "Audio/Music/town/<name>". An empty postPath gives "Audio/Music/<name>".
        if (postPath != string.Empty) {
            postPath = postPath + "/";
        }

        AudioSource source = GetAudioSource(musicList);
        // The source is registered for the track even when the clip fails to load. In that case it
        // stays silent and is still returned.
        dictMusicAudioSources[track] = source;

        source.loop = true;
        AudioClip clip = GetAudioClip(name, prePath, "Music/" + postPath);
        if (clip != null) {
            source.clip = clip;
            // PlayOneShot ignores the loop flag, so with once set the clip plays a single time.
            if (!once) {
                source.Play();
            } else {
                source.PlayOneShot(clip);
            }
            // Ramps the new source up to the configured music volume over two seconds.
            StartCoroutine(AudioFader.FadeIn(source, ConfigGlobals.Instance.GetConfig("musicVolume").f, 2));
        }
        return source;
    }

    public void PlayMusicList(string id)
    {
        if (string.IsNullOrEmpty(id)) {
            return;
        }
        if (!MusicDataGlobals.dict.ContainsKey(id) || MusicDataGlobals.dict[id] == null) {
            return;
        }
        List<MusicData> musicDataList = MusicDataGlobals.dict[id];

        // Determine if previous track is in current track list
        CheckPreviousMusicList(musicDataList);

        // Tracks still playing the same clip are kept by PlayMusic, and the others cross-fade to
        // their new clip.
        foreach (var musicData in musicDataList) {
            PlayMusic(musicData.name, musicData.track);
        }
    }

    /// <summary>
    /// Fades every occupied track number that the new list doesn't use. Example: with tracks 0 and
    /// 1 playing, a list holding only track 0 fades track 1.
    /// </summary>
    private void CheckPreviousMusicList(List<MusicData> musicDataList)
    {
        List<int> fadeTrackList = new List<int>();
        foreach (var source in dictMusicAudioSources) {
            int track = source.Key;
            AudioSource audioSource = source.Value;
            if (audioSource == null) {
                continue;
            }

            bool found = false;
            foreach (var musicData in musicDataList) {
                if (musicData.track == track) {
                    found = true;
                    break;
                }
            }
            if (!found) {
                fadeTrackList.Add(track);
            }
        }
        // Fading happens after the loop because FadeMusic writes into dictMusicAudioSources, which
        // must not change while it is being enumerated.
        foreach (var track in fadeTrackList) {
            FadeMusic(track);
        }
    }

    public AudioSource PlayVO(string name, string postPath = "", string prePath = "", float amplifier = 1, float pan = 0)
    {
        return PlayAudio(name, postPath, prePath, voiceList, ConfigGlobals.Instance.GetConfig("voiceVolume").f, "VOs", amplifier, pan);
    }

    public AudioSource PlaySFX(string name, string postPath = "", string prePath = "", float amplifier = 1, float pan = 0)
    {
        return PlayAudio(name, postPath, prePath, sfxList, ConfigGlobals.Instance.GetConfig("sfxVolume").f, "SFXs", amplifier, pan);
    }

    /// <summary>
    /// Plays a clip once on a free pooled source at the category volume times amplifier, panned by
    /// pan. Example: SFX volume 0.8 with amplifier 0.5 gives 0.4, and amplifiers above 1 are capped
    /// at 1. The path is Audio, then the folder, postPath and name; PlayVO("line", "intro") loads
    /// "Audio/VOs/intro/line".
    /// </summary>
    private AudioSource PlayAudio(string name, string postPath = "", string prePath = "", List<AudioSource> listToUse = null, float volume = 0, string folder = "", float amplifier = 1, float pan = 0)
    {
        if (postPath != string.Empty) {
            postPath = postPath + "/";
        }

        AudioSource source = GetAudioSource(listToUse);
        if (amplifier > 1) {
            amplifier = 1;
        }

        source.volume = volume * amplifier;
        source.panStereo = pan;

        AudioClip clip = GetAudioClip(name, prePath, folder + "/" + postPath);
        if (clip != null) {
            // A missing clip leaves the source set up but silent, and it is still returned.
            source.PlayOneShot(clip);
        }

        return source;
    }

    private void Stop()
    {
        // Stops every AudioSource in the scene, not only this object's pools.
        audioSources = FindObjectsOfType<AudioSource>();
        if (audioSources != null && audioSources.Length > 0) {
            foreach (var audioSource in audioSources) {
                audioSource.Stop();
            }
        }
    }

    public void Pause()
    {
        // Each call toggles the pause. Pausing stops effects and voices outright but only pauses
        // music. Resuming sets music back to the configured volume and unpauses it; stopped
        // effects and voices don't come back.
        paused = !paused;
        if (paused) {
            foreach (var audioSource in sfxList) {
                audioSource.Stop();
            }
            foreach (var audioSource in voiceList) {
                audioSource.Stop();
            }
            foreach (var audioSource in musicList) {
                audioSource.Pause();
            }
        } else {
            foreach (var audioSource in musicList) {
                audioSource.volume = ConfigGlobals.Instance.GetConfig("musicVolume").f;
                audioSource.UnPause();
            }
        }
    }

}
