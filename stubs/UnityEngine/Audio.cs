// Stand-in for the Unity engine: sound sources and clips. Nothing is heard; a source only records that it plays.

namespace UnityEngine
{
    /// <summary>A blank placeholder.</summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>No script uses it; it gives Sound.cs's using directive a namespace to find.</summary>
    public class AudioMixer : Object
    {
    }
}
