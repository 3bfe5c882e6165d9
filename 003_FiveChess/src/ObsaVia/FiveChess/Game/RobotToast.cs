/*
 * Shows the computer opponent's reactions as a text bubble, a voiced clip and a brow animation,
 * chosen by toast type from the feedback config. Init must supply the UI objects before any toast
 * runs. Each public method records its type in _curToastType and plays through PlayNormal, Play
 * and CloseAiToast. Because _curToastType is shared, a newer toast stops an older one from hiding
 * the bubble and ends a running TurnPlayer chain. TurnPlayer escalates through short, long and
 * repeated tired reminders while the player's turn lasts, subtracting recorded clip lengths so
 * each reminder lands near its configured time after the turn began.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObsaVia.FiveChess.Logic;
using ObsaVia.FiveChess.Game.Model;
using UnityEngine;
using UnityEngine.UI;
using ObsaVia.FiveChess.Game.MainLoop;

namespace ObsaVia.FiveChess.Game
{
    public class RobotToast
    {
        /// <summary>
        /// Clamped clip length per toast type, written by CloseAiToast. TurnPlayer clears it at
        /// each turn and reads the TurnPlayer entry, which holds the length of the last clip played
        /// under that type.
        /// </summary>
        private static readonly Dictionary<AiToastType,float> AudiosLength = new Dictionary<AiToastType, float>();

        /// <summary>
        /// Type of the most recent toast; it is shared so that a newer toast can stop older ones
        /// from hiding the bubble or going on with reminders.
        /// </summary>
        private static AiToastType _curToastType;
        
        private static Text _textAiToast;

        private static Transform _tAiToast;
        
        private static AnimationController _aniBrow;

        /// <summary>
        /// Turn counter: each TurnPlayer call increments it and remembers the new value, and that
        /// call's reminders stop once a later call moves it on. Init and Reset start it at
        /// Int32.MinValue.
        /// </summary>
        private static int _playerTurn;

        /// <summary>
        /// Looks up the feedback entry by the enum member's name and returns null when there is no
        /// entry or the entry is switched off, which callers treat as no toast.
        /// </summary>
        private static FeedbackModel GetConfig(AiToastType toastType)
        {
            var name = Enum.GetName(typeof(AiToastType), toastType);
            if (string.IsNullOrEmpty(name)) return null;
            EbConfigTool.assetConfigModel.aiData.feedback.TryGetValue(name, out var model);
            if (null == model || !model.isOpen) return null;
            return model;
        }

        /// <summary>
        /// The audio variant follows the chosen tip: index 0, 1 or 2 gives sound1, sound2 or
        /// sound3, and any higher index falls back to sound1.
        /// </summary>
        private static string GetAudioName(FeedbackModel model,int rnd)
        {
            var n = rnd > 2 ? 1 : rnd + 1;
            return $"{model.name}sound{n}";
        }

        private static void SetAudiosLength(AiToastType type,float length)
        {
            if (AudiosLength.ContainsKey(type))
            {
                AudiosLength[type] = length;
            }
            else
            {
                AudiosLength.Add(type,length);
            }
        }

        /// <summary>
        /// Returns zero for a type with no recorded clip, so subtracting it from a wait leaves the
        /// wait whole.
        /// </summary>
        private static float GetAudiosLength(AiToastType type)
        {
            return AudiosLength.ContainsKey(type) ? AudiosLength[type] : 0;
        }

        /// <summary>
        /// Voice length is clamped to 1..5 s and recorded, so TurnPlayer can
        /// subtract it from its reminder waits.
        /// </summary>
        private static IEnumerator CloseAiToast(AiToastType type,float length)
        {
            if (length < 1)
                length = 1;
            else if (length > 5) length = 5f;
            SetAudiosLength(type, length);
            yield return new WaitForSeconds(length);
            // Another toast has started meanwhile, so its bubble and animation are left in place.
            if (_curToastType != type) yield break;
            _textAiToast.text = "";
            _tAiToast.gameObject.SetActive(false);
            _aniBrow.Stop();
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// Shows a random tip and plays the audio variant at the same index; length stays at 3 s
        /// unless PlayAiAudio reports one. The brow animation is chosen from the model's name, and
        /// the bubble stays up for the clamped length before CloseAiToast hides it.
        /// </summary>
        private static IEnumerator Play(FeedbackModel toastData, AiToastType type)
        {
            float length = 3f;
            if (toastData != null)
            { 
                var rnd = 0;
                if (null != toastData.tips && toastData.tips.Count > 0)
                {
                    rnd = new System.Random().Next(toastData.tips.Count);
                    var tips = toastData.tips[rnd];
                    if (!string.IsNullOrEmpty(tips))
                    {
                        _textAiToast.text = tips;
                        _tAiToast.gameObject.SetActive(true);
                    }
                }
                var audio = GetAudioName(toastData, rnd);
                if (!string.IsNullOrEmpty(audio))
                    MainLoopResource.PlayAiAudio(audio, out length);
            }
            var aiType = (AiToastType) Enum.Parse(typeof(AiToastType), toastData.name);
            _aniBrow.PlayBrow(aiType);
            yield return CloseAiToast(type, length);
        }

        /// <summary>
        /// Uses _curToastType, which every public caller sets just before calling.
        /// </summary>
        private static IEnumerator PlayNormal(AiToastType type)
        {
            var toastData = GetConfig(_curToastType);
            if (null != toastData)
            {
                yield return Play(toastData, type);
            }
        }

        public static void Init(Text textAiToast, Transform tAiToast,AnimationController aniBrow)
        {
            _textAiToast = textAiToast;
            _tAiToast = tAiToast;
            _aniBrow = aniBrow;
            _playerTurn = Int32.MinValue;
        }

        public static void Reset()
        {
            _playerTurn = Int32.MinValue;
        }

        public static IEnumerator Start()
        {
            _curToastType = AiToastType.Start;
            yield return PlayNormal(AiToastType.Start);
        }

        /// <summary>
        /// Each wait subtracts the configured time already spent and the last recorded clip. For
        /// example, a ShortTime of 8 s after a 3 s turn clip waits 5 s, and a LongTime of 20 s
        /// after a 2 s short reminder waits 20 - 8 - 2 = 10 s. A wait that comes out at zero or
        /// less becomes 0.5 s for the short and repeated reminders, but skips the long reminder or
        /// the whole tired phase.
        /// </summary>
        public static IEnumerator TurnPlayer()
        {
            AudiosLength.Clear();
            _curToastType = AiToastType.TurnPlayer;
            _playerTurn++;
            var turn = _playerTurn;
            yield return PlayNormal(AiToastType.TurnPlayer);
            float wait;
            var shortTime = GetConfig(AiToastType.ShortTime);
            var shortWaitTime = 0f;
            if (null != shortTime)
            {
                shortWaitTime = shortTime.waitTime;
                wait = shortTime.waitTime - GetAudiosLength(AiToastType.TurnPlayer);
                if (wait <= 0) wait = 0.5f;
                yield return new WaitForSeconds(wait);
                if (CheckTurnPlayer(turn)) yield break;
                yield return Play(shortTime,AiToastType.TurnPlayer);
            }
            var longTime = GetConfig(AiToastType.LongTime);
            var longWaitTime = 0f;
            if (null != longTime)
            {
                longWaitTime = longTime.waitTime;
                wait = longTime.waitTime - shortWaitTime - GetAudiosLength(AiToastType.TurnPlayer);
                if (wait > 0)
                {
                    yield return new WaitForSeconds(wait);
                    if (CheckTurnPlayer(turn)) yield break;
                    yield return Play(longTime, AiToastType.TurnPlayer);
                }
            }
            var tiredTime = GetConfig(AiToastType.Tired);
            if (null == tiredTime) yield break;
            var tiredIntervalTime = tiredTime.intervalTime;
            // Tired timing counts from the later of the two earlier waits, so it still works when
            // only one of them is configured.
            longWaitTime = longWaitTime > shortWaitTime ? longWaitTime : shortWaitTime;
            wait = tiredTime.waitTime - longWaitTime - GetAudiosLength(AiToastType.TurnPlayer);
            if (wait > 0)
            {
                yield return new WaitForSeconds(wait);
                if (CheckTurnPlayer(turn)) yield break;
                yield return Play(tiredTime, AiToastType.TurnPlayer);
                // Repeats the tired toast every intervalTime, less the last clip's length, until
                // the turn ends.
                while (true)
                {
                    wait = tiredIntervalTime - GetAudiosLength(AiToastType.TurnPlayer);
                    if (wait <= 0) wait = 0.5f;
                    yield return new WaitForSeconds(wait);
                    if (CheckTurnPlayer(turn)) yield break;
                    yield return Play(tiredTime, AiToastType.TurnPlayer);
                }
            }
        }

        /// <summary>
        /// True once another toast type has taken over or a newer turn has begun, which ends this
        /// reminder chain.
        /// </summary>
        private static bool CheckTurnPlayer(int turn)
        {
            return _curToastType != AiToastType.TurnPlayer || turn != _playerTurn;
        }

        public static IEnumerator TurnAi()
        {
            _curToastType = AiToastType.TurnAI;
            yield return PlayNormal(AiToastType.TurnAI);
        }

        public static IEnumerator Three()
        {
            _curToastType = AiToastType.Three;
            yield return PlayNormal(AiToastType.Three);
        }

        public static IEnumerator Four()
        {
            _curToastType = AiToastType.Four;
            yield return PlayNormal(AiToastType.Four);
        }
        
        public static IEnumerator ThreePlayer()
        {
            _curToastType = AiToastType.ThreePlayer;
            yield return PlayNormal(AiToastType.ThreePlayer);
        }

        public static IEnumerator FourPlayer()
        {
            _curToastType = AiToastType.FourPlayer;
            yield return PlayNormal(AiToastType.FourPlayer);
        }

        public static IEnumerator Back()
        {
            // PlayerUndo raises RetractCount before this runs, so the first undo of a game plays
            // Back and later ones play BackMany.
            if (MainLoopConfig.RetractCount < 2)
            {
                _curToastType = AiToastType.Back;
                yield return PlayNormal(AiToastType.Back);
            }
            else
            {
                _curToastType = AiToastType.BackMany;
                yield return PlayNormal(AiToastType.BackMany);
            }
        }

        public static IEnumerator GiveUp()
        {
            _curToastType = AiToastType.GiveUp;
            yield return PlayNormal(AiToastType.GiveUp);
        }
        
        /// <summary>
        /// Not an enumerator: it runs on the MainLoopBehaviour singleton, so callers cannot wait
        /// for it.
        /// </summary>
        public static void Uncertain()
        {
            _curToastType = AiToastType.Uncertain;
            MainLoopBehaviour.Instance().StartCoroutine(PlayNormal(AiToastType.Uncertain));
        }

        public static IEnumerator Victory()
        {
            _curToastType = AiToastType.Victory;
            yield return PlayNormal(AiToastType.Victory);
        }

        public static IEnumerator Failure()
        {
            _curToastType = AiToastType.Failure;
            yield return PlayNormal(AiToastType.Failure);
        }

        public static IEnumerator Dogfall()
        {
            _curToastType = AiToastType.Dogfall;
            yield return PlayNormal(AiToastType.Dogfall);
        }

    }
}
