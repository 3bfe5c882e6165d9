/*
 * Forwards Unity mouse enter and exit events on this object's collider to OnMouseAction, passing
 * true on enter and false on exit. Events only pass once a one-second delay, started in Awake, has
 * run out.
 */
using System;
using System.Collections;
using ObsaVia.FiveChess.Logic;
using UnityEngine;

namespace ObsaVia.FiveChess.Game.MainLoop
{
    public class ChessMouseAnimHandler : MonoBehaviour
    {
        private bool _isPlay = false;

        public Action<bool> OnMouseAction;

        private void Awake()
        {
            StartCoroutine(SetPlayStatus());
        }

        private void OnMouseEnter()
        {
            OnAction(true);
        }

        private void OnMouseExit()
        {
            OnAction(false);
        }

        private void OnAction(bool isEnter)
        {
            if (_isPlay) OnMouseAction?.Invoke(isEnter);
        }

        /// <summary>
        /// Runs as a coroutine started in Awake. Until it sets _isPlay, OnAction drops every event,
        /// so hovers during the first second are ignored.
        /// </summary>
        private IEnumerator SetPlayStatus()
        {
            yield return new WaitForSeconds(1);

            _isPlay = true;
        }
    }
}
