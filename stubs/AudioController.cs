// Stand-in for the audio toolkit's AudioController: keeps the set of what plays; no sound is made.
using System.Collections.Generic;

public static class AudioController
{
    public static readonly SortedSet<string> playing = new SortedSet<string>();
    public static void Play(string name) => playing.Add(name);
    public static void PlayMusic(string name) => playing.Add(name);
    public static void Stop(string name, float fadeOut = 0) => playing.Remove(name);
    public static bool IsPlaying(string name) => playing.Contains(name);
}
