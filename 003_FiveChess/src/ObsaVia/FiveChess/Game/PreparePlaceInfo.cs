/*
 * Holds the player's pending move: the chosen cross, its colour, and the preview piece, which
 * MainLoopBehaviour sets to null once the move is confirmed.
 */
using ObsaVia.FiveChess.Logic;
using UnityEngine;

namespace ObsaVia.FiveChess.Game
{
    public class PreparePlaceInfo
    {
        public CrossPoint Point { get; set; }

        public bool IsBlack { get; set; }

        //预选棋子
        public GameObject Chess { get; set; }

        public PreparePlaceInfo(CrossPoint crossPoint,bool isBlack,GameObject newChess)
        {
            Point = crossPoint;
            IsBlack = isBlack;
            Chess = newChess;
        }
    }
}
