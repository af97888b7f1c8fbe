using System;
using System.Collections.Generic;

/// <summary>
/// One entry of the AudioManager's sound table: the key callers play it by, its clips (Resources
/// paths under Sounds/), how the next clip is picked and how playback loops.
/// </summary>
[Serializable]
public class SoundItem
{
    public string key;
    public bool isMusic;
    public List<string> clips = new List<string>();
    public SoundPickSubItemMode pickMode;
    public SoundLoopMode loopMode;
}
