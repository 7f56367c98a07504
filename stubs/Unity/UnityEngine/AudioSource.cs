// Stand-in for Unity: plays sounds and music by writing them to the log.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return playing && IsActiveAndEnabled; }
        }

        public void Play()
        {
            if (!IsActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            playing = loop;
            if (!Object.IsNull(clip) && !mute)
            {
                EngineLog.Line((loop ? "[music] " : "[sound] ") + clip.name);
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (Object.IsNull(clip))
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }

            if (IsActiveAndEnabled && !mute)
            {
                EngineLog.Line("[sound] " + clip.name);
            }
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }
    }
}
