/*
 * Lazily creates one shared GameObject with this behaviour and an AudioSource, used to play single
 * non-looping sound effects and to pause them.
 */
using UnityEngine;
namespace ObsaVia.FiveChess.Game.Audio
{
    public class EffectAudioBehaviour : MonoBehaviour
    {
        private static EffectAudioBehaviour _instance;
        private static GameObject _insGo;
        private static AudioSource _soundSource;
        /// <summary>
        /// Reuses the cached instance, or builds the GameObject and source on first use or after
        /// Unity destroyed it.
        /// </summary>
        public static EffectAudioBehaviour Instance()
        {
            if (_instance != null) return _instance;
            _insGo = new GameObject("EffectAudio");
            _instance = _insGo.AddComponent<EffectAudioBehaviour>();
            _soundSource = _insGo.AddComponent<AudioSource>();
            return _instance;
        }
        public float PlayAudio(AudioClip clip)
        {
            if (clip == null) return -1;
            _soundSource.clip = clip;
           // Huge min and max distances with linear rolloff keep the effect at full volume
           // regardless of listener position.
           _soundSource.minDistance = float.MaxValue;
            _soundSource.maxDistance = float.MaxValue;
            _soundSource.loop = false;
            _soundSource.rolloffMode = AudioRolloffMode.Linear;
            _soundSource.transform.position = this.transform.position;
            _soundSource.Play();
            // Returns the length in seconds; a null clip returned -1 earlier.
            return _soundSource.clip.length;
        }

        public void PauseAudio()
        {
            if (_soundSource != null && _soundSource.clip != null)
            {
                _soundSource.Pause();
            }
        }
    }
}
