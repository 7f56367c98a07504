/*
 * Plays sound effects and looping music through two AudioSources, loading clips from Resources
 * under Sounds/ and caching them by name. Sound effects are muted by a flag and can be delayed by
 * a coroutine; music is muted on its source instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex.Idle
{
    public class SfxEngine : MonoGod
    {
        [SerializeField] private AudioSource soundSource;
        [SerializeField] private AudioSource musicSource;

        private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Checked when PlaySfx is called, not when a delayed clip fires, so muting after
        /// scheduling still lets it play.
        /// </summary>
        private bool soundOn = true;

        public void SetSoundState(bool on)
        {
            soundOn = on;
        }

        public void SetMusicState(bool on)
        {
            // Muting keeps the track running silently, so unmuting resumes at its current
            // position.
            musicSource.mute = !on;
        }

        public bool ExistSfx(string clipName)
        {
            return GetClip(clipName) != null;
        }

        public void PlaySfx(string clipName, float delay)
        {
            if (!soundOn)
            {
                return;
            }

            // Zero or negative delay plays at once.
            if (delay > 0f)
            {
                StartCoroutine(PlayAfterDelay(clipName, delay));
            }
            else
            {
                soundSource.PlayOneShot(GetClip(clipName));
            }
        }

        public void PlaySfx(string clipName, int variant, float delay)
        {
            // Builds names as name_variant, e.g. hit with 2 becomes hit_2.
            PlaySfx(clipName + "_" + variant, delay);
        }

        public void PlayMusic(string track)
        {
            musicSource.clip = GetClip(track);
            musicSource.loop = true;
            musicSource.Play();
        }

        public void PauseMusic()
        {
            musicSource.Pause();
        }

        private IEnumerator PlayAfterDelay(string clipName, float delay)
        {
            yield return new WaitForSeconds(delay);
            soundSource.PlayOneShot(GetClip(clipName));
        }

        private AudioClip GetClip(string clipName)
        {
            if (!clips.TryGetValue(clipName, out var clip))
            {
                clip = Resources.Load<AudioClip>("Sounds/" + clipName);
                // Misses are cached as null too, so an absent clip is looked up in Resources only
                // once.
                clips[clipName] = clip;
            }

            return clip;
        }
    }
}
