using UnityEngine;

/// <summary>
/// Plays the game's sounds: effects by name or clip, and looping music. Kept across scenes; a
/// second one (from a reloaded scene) removes itself. With none in the run the statics do nothing.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Every clip the scripts ask for by name (the clip's name).
    /// </summary>
    public AudioClip[] Clips;

    static SoundManager instance;
    AudioSource music;
    AudioSource sfx;
    AudioSource drag;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        sfx = gameObject.AddComponent<AudioSource>();
        drag = gameObject.AddComponent<AudioSource>();
    }

    AudioClip Find(string clipName)
    {
        if (Clips != null)
        {
            foreach (AudioClip clip in Clips)
            {
                if (clip != null && clip.name == clipName)
                    return clip;
            }
        }
        Debug.LogWarning("SoundManager: no clip named " + clipName);
        return null;
    }

    public static void PlaySfx(string clipName) { PlaySfx(clipName, 1f); }
    public static void PlaySfx(string clipName, float volume)
    {
        if (instance != null)
            Play(instance.Find(clipName), volume);
    }
    public static void PlaySfx(AudioClip clip) { Play(clip, 1f); }
    public static void PlaySfxClip(AudioClip clip) { Play(clip, 1f); }

    /// <summary>
    /// Called every drag frame, on a source of its own: starts the clip only when it is not
    /// already playing, and StopSfxNow stops it.
    /// </summary>
    public static void PlaySfxInDrag(AudioClip clip)
    {
        if (instance != null && clip != null && !(instance.drag.isPlaying && instance.drag.clip == clip))
        {
            instance.drag.clip = clip;
            instance.drag.Play();
        }
    }

    static void Play(AudioClip clip, float volume)
    {
        if (instance == null || clip == null)
            return;
        instance.sfx.clip = clip;
        instance.sfx.volume = volume;
        instance.sfx.Play();
    }

    public static void StopSfx()
    {
        if (instance != null)
            instance.sfx.Stop();
    }
    public static void StopSfxNow()
    {
        if (instance != null)
            instance.drag.Stop();
    }

    /// <summary>
    /// Loops the named music; music already playing that clip goes on uninterrupted.
    /// </summary>
    public static void PlayMusic(string clipName)
    {
        if (instance == null)
            return;
        AudioClip clip = instance.Find(clipName);
        if (clip == null || (instance.music.isPlaying && instance.music.clip == clip))
            return;
        instance.music.clip = clip;
        instance.music.Play();
    }
}
