/*
 * Records which music is playing, or null once stopped, and logs each change; no sound is played.
 */
using UnityEngine;

namespace SolneDex.Bubble.Audio
{
public enum MusicType { GamePlay }

public class AudioManager : Singleton<AudioManager>
{
    public MusicType? m_playing;

    public void PlayMusic(MusicType type) { m_playing = type; Debug.Log("music " + type); }
    public void StopMusic() { m_playing = null; Debug.Log("music stopped"); }
}
}
