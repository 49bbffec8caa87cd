// A plain stand-in for the Unity engine's audio, not the engine: no sound is made. A source only
// keeps its settings and whether it is playing, with only the members that src/ and the example call.
namespace UnityEngine
{
    /// <summary>A blank placeholder clip with a name.</summary>
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public int priority { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>A playing source starts again from the beginning; a paused one goes on from where it was.</summary>
        public void Play()
        {
            if (isPlaying) { time = 0; }
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }
    }
}
