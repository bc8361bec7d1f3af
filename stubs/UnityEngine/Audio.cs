// Part of a plain stand-in for the Unity engine: an audio source that keeps time but makes no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, dopplerLevel = 1;
        public bool loop;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float start;

        public bool isPlaying => playing && clip != null && (loop || Time.time - start < clip.length);

        public void Play()
        {
            playing = clip != null;
            start = Time.time;
        }

        public void Stop() => playing = false;
    }
}
