// Stand-in for the third-party sound asset SoundManager: music and sounds go to stand-in
// AudioSources at the global volumes; nothing is heard.
using UnityEngine;

public static class SoundManager
{
    public static float globalSoundsVolume = 1;
    public static float globalMusicVolume = 1;
    static AudioSource music;
    static AudioSource sound;

    public static void PlayMusic(AudioClip clip) => Play(ref music, clip, globalMusicVolume);
    public static void PlaySound(AudioClip clip) => Play(ref sound, clip, globalSoundsVolume);

    public static void StopAllMusic()
    {
        if (music)
            music.Stop();
    }

    static void Play(ref AudioSource source, AudioClip clip, float volume)
    {
        if (!source)
            source = new GameObject("SoundManager", typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }
}
