using UnityEngine;

namespace Talmeria.Up {
    /// <summary>
    /// Plays sound effects through an AudioSource on its own object.
    /// </summary>
    public class Sound : Singleton<Sound> {
        public void PlayOnce(AudioClip clip, float volume) {
            AudioSource source = GetComponent<AudioSource>();
            if (null == source) {
                source = gameObject.AddComponent<AudioSource>();
            }
            source.PlayOneShot(clip, volume);
        }
    }
}           // end of namespace
