// Stand-in for the Unity engine's audio. Nothing is heard: a source knows what it plays and for how
// long, and every sound it starts is recorded in Played (what the start's log and tests read).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip name started on any source, in order.</summary>
        public static readonly List<string> Played = new List<string>();

        float playStart = float.NegativeInfinity;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; }

        public bool isPlaying => clip != null && playStart > float.NegativeInfinity && (loop || Time.unscaledTime - playStart < clip.length);

        public void Play()
        {
            if (clip == null)
                return;
            playStart = Time.unscaledTime;
            Played.Add(clip.name);
        }

        public void Stop() => playStart = float.NegativeInfinity;

        public void Pause() => Stop();
    }
}
