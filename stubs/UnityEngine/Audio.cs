// Stand-in for UnityEngine.AudioSource: keeps its clip and whether it plays, and prints the sounds that play.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool _playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void Play()
        {
            // isPlaying then stays true until Stop, unlike Unity, where an unlooped clip's end
            // clears it.
            _playing = true;
            Engine.Log("music " + (clip == null ? "(none)" : clip.name));
        }

        public void Stop()
        {
            if (_playing)
                Engine.Log("music stopped");
            _playing = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Engine.Log("sound " + (clip == null ? "(none)" : clip.name));
        }
    }
}
