/*
 * Lazily builds one shared GameObject that carries this behaviour and an AudioSource, then plays
 * single non-looping clips through that source and can pause the clip in progress. Each play
 * replaces the previous clip.
 */
using UnityEngine;
namespace ObsaVia.FiveChess.Game.Audio
{
    public class AiAudioBehaviour : MonoBehaviour
    {
        private static AiAudioBehaviour _instance;
        private static GameObject _insGo;
        private static AudioSource _soundSource;
        /// <summary>
        /// Returns the cached instance while Unity still reports it alive; otherwise it creates a
        /// fresh GameObject and source and stores both statically.
        /// </summary>
        public static AiAudioBehaviour Instance()
        {
            if (_instance != null) return _instance;
            _insGo = new GameObject("AiAudioBehaviour");
            _instance = _insGo.AddComponent<AiAudioBehaviour>();
            _soundSource = _insGo.AddComponent<AudioSource>();
            return _instance;
        }
        public float PlayAudio(AudioClip clip)
        {
            // A null clip returns -1 instead of a length, so callers can tell nothing played.
            if (clip == null) return -1;
            _soundSource.clip = clip;
            _soundSource.minDistance = float.MaxValue;
            _soundSource.maxDistance = float.MaxValue;
            _soundSource.loop = false;
            _soundSource.rolloffMode = AudioRolloffMode.Linear;
            _soundSource.transform.position = this.transform.position;
            _soundSource.Play();
            // Gives the clip length in seconds, e.g. 2.5 for a 2.5 s clip.
            return _soundSource.clip.length;
        }

        public void PauseAudio()
        {
            if (_soundSource != null && _soundSource.clip!=null)
            {
                _soundSource.Pause();
            }
        }
    }
}
