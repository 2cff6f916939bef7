// A plain stand-in for the Unity engine: AudioClip and AudioSource (no audio device; they keep their state).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float position;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get { return playing ? Time.time - startedAt : position; } set { position = value; startedAt = Time.time - value; } }
        // A clip plays for its length (a looping one until stopped).
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && (clip == null || Time.time - startedAt >= clip.length)) { playing = false; position = 0f; }
                return playing;
            }
        }

        public void Play() { playing = clip != null; position = 0f; startedAt = Time.time; }
        public void Stop() { playing = false; position = 0f; }
        public void Pause() { if (isPlaying) { position = Time.time - startedAt; playing = false; } }
        public void UnPause() { if (!playing && clip != null) { playing = true; startedAt = Time.time - position; } }
    }
}
