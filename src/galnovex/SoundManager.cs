/*
 * Plays one-shot sound effects from a persistent object, keeping only the first instance
 * registered with Game.
 */
using UnityEngine;

namespace galnovex
{
    public class SoundManager : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _audioSource;

        /// <summary>
        /// Each call clones the template AudioSource under the same parent so that sounds can
        /// overlap, and destroys the clone after the clip's length; a null clip plays nothing and
        /// returns null.
        /// </summary>
        public AudioSource Play(AudioClip clip, float volume = 1.0f)
        {
            if (clip == null)
            {
                return null;
            }

            AudioSource audio = Instantiate(_audioSource);
            audio.transform.parent = _audioSource.transform.parent;
            audio.clip = clip;
            audio.volume = volume;
            audio.Play();

            Destroy(audio.gameObject, clip.length);

            return audio;
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);

            if (Game.Sound == null)
            {
                Game.Set.Sound = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
