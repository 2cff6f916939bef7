// Stand-in for Sound Manager Pro's SoundManager (an asset-store audio manager), with only the
// members BPRSoundManager calls. There is no audio device: it keeps the song that is playing, its
// volume and fade, the effects (one child object with an AudioSource per effect, named after the
// clip, as the asset does) and the pause state, and calls the song callback when a song ends and
// the CrossOut callback when a fade-out ends. Song time and fades run unscaled, as sound does.
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public delegate void SongCallBack();

    private static SoundManager mInstance;

    /// <summary>
    /// The one SoundManager, made on first use on its own object that survives scene loads.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<SoundManager>();
            }
            return mInstance;
        }
    }

    [HideInInspector]
    public bool isPaused;

    private AudioClip song;
    private bool songLoop;
    private SongCallBack songEnd;
    private float songTime;
    private float crossDuration;
    private float volumeMusic = 1f;
    /// <summary>
    /// 0..1 level of the song: rises over crossDuration when a song starts, falls in a CrossOut.
    /// </summary>
    private float songLevel;
    private bool musicMuted;
    private bool sfxMuted;

    private class Sfx { public AudioSource source; public float delay; public float pausedAt; }
    private readonly List<Sfx> sfx = new List<Sfx>();

    private class Fade { public GameObject target; public float duration; public float time; public float from; public SongCallBack onDone; }
    private readonly List<Fade> fades = new List<Fade>();

    public static AudioClip GetCurrentSong()
    {
        return Instance.song;
    }

    /// <summary>
    /// Forgets the song tracks held, the playing one included, without calling its callback.
    /// </summary>
    public static void ClearMusicTracks()
    {
        Instance.song = null;
        Instance.songEnd = null;
    }

    public static void SetCrossDuration(float duration)
    {
        Instance.crossDuration = duration;
    }

    /// <summary>
    /// Plays clip as the song, fading it in over the cross duration. A song that does not loop
    /// calls onEnd when it has played its length.
    /// </summary>
    public static void Play(AudioClip clip, bool loop, SongCallBack onEnd)
    {
        SoundManager sm = Instance;
        sm.song = clip;
        sm.songLoop = loop;
        sm.songEnd = onEnd;
        sm.songTime = 0f;
        sm.songLevel = sm.crossDuration > 0f ? 0f : 1f;
        Debug.Log("SoundManager: play " + clip.name + (loop ? " (loop)" : "") + (sm.musicMuted ? " (muted)" : ""));
    }

    /// <summary>
    /// Muted music goes on as the song, silently; muted effects are not played at all.
    /// </summary>
    public static void MuteMusic(bool mute)
    {
        Instance.musicMuted = mute;
    }

    public static void MuteSFX(bool mute)
    {
        Instance.sfxMuted = mute;
    }

    public static void SetVolumeMusic(float volume)
    {
        Instance.volumeMusic = volume;
    }

    public static void StopMusicImmediately()
    {
        Instance.song = null;
        Instance.songEnd = null;
    }

    public static void CrossOut(float duration, GameObject target)
    {
        CrossOut(duration, target, null);
    }

    /// <summary>
    /// Fades out what plays on target (the song on the SoundManager's own object, else the effect on
    /// that child) over duration, stops it, then calls onDone.
    /// </summary>
    public static void CrossOut(float duration, GameObject target, SongCallBack onDone)
    {
        Fade fade = new Fade { target = target, duration = duration, onDone = onDone };
        fade.from = target == Instance.gameObject ? Instance.songLevel : target.GetComponent<AudioSource>().volume;
        Instance.fades.Add(fade);
        if (duration <= 0f)
        {
            Instance.Advance(fade, 0f);
        }
    }

    /// <summary>
    /// Plays clip once (or looping) after delay, at volume, on a child object named after the clip.
    /// </summary>
    public static void PlaySFX(AudioClip clip, bool looping, float delay, float volume)
    {
        if (Instance.sfxMuted)
        {
            return;
        }
        GameObject go = new GameObject(clip.name);
        go.transform.parent = Instance.transform;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = looping;
        source.volume = volume;
        if (delay <= 0f)
        {
            source.Play();
        }
        Instance.sfx.Add(new Sfx { source = source, delay = delay });
    }

    public static void StopSFX()
    {
        foreach (Sfx s in Instance.sfx)
        {
            Destroy(s.source.gameObject);
        }
        Instance.sfx.Clear();
    }

    public static void Pause()
    {
        Instance.isPaused = true;
        foreach (Sfx s in Instance.sfx)
        {
            s.pausedAt = s.source.time;
            s.source.Pause();
        }
    }

    public static void UnPause()
    {
        Instance.isPaused = false;
        foreach (Sfx s in Instance.sfx)
        {
            if (s.delay <= 0f)
            {
                s.source.Play();
                s.source.time = s.pausedAt;
            }
        }
    }

    void Update()
    {
        if (isPaused)
        {
            return;
        }
        float dt = Time.unscaledDeltaTime;

        if (song != null)
        {
            songTime += dt;
            songLevel = crossDuration > 0f ? Mathf.Min(1f, songLevel + dt / crossDuration) : 1f;
            if (!songLoop && songTime >= song.length)
            {
                SongCallBack end = songEnd;
                song = null;
                songEnd = null;
                if (end != null)
                {
                    end();
                }
            }
        }

        for (int i = sfx.Count - 1; i >= 0; i--)
        {
            Sfx s = sfx[i];
            if (s.delay > 0f)
            {
                s.delay -= dt;
                if (s.delay <= 0f)
                {
                    s.source.Play();
                }
                continue;
            }
            if (!s.source.isPlaying)
            {
                sfx.RemoveAt(i);
                Destroy(s.source.gameObject);
            }
        }

        for (int i = fades.Count - 1; i >= 0; i--)
        {
            Advance(fades[i], dt);
        }
    }

    /// <summary>
    /// Moves a fade on by dt; at zero it stops what it faded (the song, or the effect, whose object
    /// goes) and calls its callback.
    /// </summary>
    private void Advance(Fade f, float dt)
    {
        f.time += dt;
        float level = f.duration > 0f ? f.from * Mathf.Max(0f, 1f - f.time / f.duration) : 0f;
        bool isSong = f.target == gameObject;
        if (isSong)
        {
            songLevel = level;
        }
        else if (f.target != null)
        {
            f.target.GetComponent<AudioSource>().volume = level;
        }
        if (level > 0f)
        {
            return;
        }
        fades.Remove(f);
        if (isSong)
        {
            song = null;
            songEnd = null;
        }
        else if (f.target != null)
        {
            f.target.GetComponent<AudioSource>().Stop();
            sfx.RemoveAll(s => s.source.gameObject == f.target);
            Destroy(f.target);
        }
        if (f.onDone != null)
        {
            f.onDone();
        }
    }
}
