/*
 * Lazily builds one shared GameObject holding this behaviour and a looping AudioSource for
 * background music. The first PlayAudio with a clip configures and starts the source. Later calls
 * swap the clip and volume and restart through ResumeAudio. A null clip pauses instead of playing.
 */
using UnityEngine;
namespace ObsaVia.FiveChess.Game.Audio
{
    public class BackgroundAudioBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Set by the first non-null PlayAudio; until then PauseAudio and ResumeAudio return
        /// without touching the source.
        /// </summary>
        private bool _isAudioSet;
        private static BackgroundAudioBehaviour _instance;
        private static GameObject _insGo;
        private static AudioSource _backMusicSource;
        public static BackgroundAudioBehaviour Instance()
        {
            if (_instance != null) return _instance;
            _insGo = new GameObject("BackgroundAudio");
            _instance = _insGo.AddComponent<BackgroundAudioBehaviour>();
            _backMusicSource = _insGo.AddComponent<AudioSource>();
            _backMusicSource.playOnAwake = false;
            return _instance;
        }
        /// <summary>
        /// v is stored in the volume field first, so both the first-time setup and ResumeAudio
        /// apply it; e.g. PlayAudio(clip, 0.3f) plays at 0.3.
        /// </summary>
        public void PlayAudio(AudioClip clip,float v=1)
        {
            if (clip == null)
            {
                PauseAudio();
                return;
            }
            _backMusicSource.clip = clip;
            this.volume = v;
            // Setup runs once, and the distance, rolloff and loop settings stay on the source for
            // every later clip.
            if (_isAudioSet==false)
            {
                _backMusicSource.minDistance = float.MaxValue;
                _backMusicSource.maxDistance = float.MaxValue;
                _backMusicSource.loop = true;
                _backMusicSource.volume = this.volume;
                _backMusicSource.rolloffMode = AudioRolloffMode.Linear;
                _backMusicSource.transform.position = this.transform.position;
                _isAudioSet = true;
                _backMusicSource.Play();
            }
            else
            {
                this.ResumeAudio();
            }
        }

        public void PauseAudio()
        {
            if (_isAudioSet == false) return;
            if (_backMusicSource != null && _backMusicSource.clip != null)
            {
                _backMusicSource.Pause();
            }
        }

        /// <summary>
        /// Starts at 0.5, but every non-null PlayAudio call overwrites it with v, which defaults to
        /// 1.
        /// </summary>
        private float volume = 0.5f;
        private void ResumeAudio()
        {
            if (_isAudioSet == false) return;
            _backMusicSource.volume = this.volume;
            _backMusicSource.playOnAwake = false;
            _backMusicSource.Play();
        }
    }
}
