// Stand-in for Unity: plays sounds and music by writing them to the log.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool loop { get; set; }

        public void Play()
        {
            if (!IsActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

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

        /// <summary>
        /// Empty here, unlike Unity, which stops the playing clip.
        /// </summary>
        public void Stop()
        {
        }

        public void Pause()
        {
        }
    }
}
