/*
 * Keeps one persistent music player across scene loads and plays a random track with volume fades.
 * Any later copy destroys itself on Awake, and only one fade runs at a time because each call
 * stops the previous coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
    public class MusicManager : MonoBehaviour
    {
        public List<AudioClip> tracks;
        private AudioSource _audioSource;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);

            _audioSource = GetComponent<AudioSource>();

            if (Game.Music == null)
            {
                Game.Set.Music = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void PlayMusic()
        {
            if (tracks.Count > 0)
            {
                int rand = Random.Range(0, tracks.Count);
                AudioClip clip = tracks[rand];

                _audioSource.clip = clip;
                _audioSource.loop = true;
                // Starting at zero lets the fade ramp in to 0.7 over 2.5 seconds.
                _audioSource.volume = 0.0f;
                StopAllCoroutines();
                StartCoroutine(FadeSound(0.7f, 2.5f));
            }
        }

        public void StopMusic()
        {
            StopAllCoroutines();
            StartCoroutine(FadeSound(0.0f, 1.5f));
        }

        public bool IsMusicPlaying()
        {
            return _audioSource.isPlaying;
        }

        /// <summary>
        /// Mathf.Lerp clamps its factor at 1, so once the duration has passed the volume equals the
        /// target exactly and the loop ends; for a 1.5 second fade down from 0.7, the halfway point
        /// gives 0.35. Reaching zero stops playback.
        /// </summary>
        IEnumerator FadeSound(float targetVolume, float seconds)
        {
            if (_audioSource)
            {
                float vol = _audioSource.volume;
                float startTime = Time.time;
                float endTime = Time.time + seconds;

                if (!_audioSource.isPlaying)
                {
                    _audioSource.Play();
                }

                while (true)
                {
                    _audioSource.volume = Mathf.Lerp(vol, targetVolume, ((Time.time - startTime) / (endTime - startTime)));

                    if (_audioSource.volume.Equals(targetVolume))
                    {
                        break;
                    }

                    yield return new WaitForSeconds(0.0f);
                }

                if (targetVolume.Equals(0))
                {
                    _audioSource.Stop();
                }
            }
        }
    }
}
