/*
 * CrossPoint tags each spawned cross object with grid indices that BoardBehaviour.ResetBoard
 * assigns; CrossPos is a plain pair of grid coordinates.
 */
using UnityEngine;

namespace ObsaVia.FiveChess.Logic
{
    /// <summary>
    /// 十字交叉点
    /// </summary>
    public class CrossPoint : MonoBehaviour
    {
        public int GridX { get; set; }
        public int GridY { get; set; }

    }

    public class CrossPos
    {
        public int X = 0;
        public int Y = 0;

        public CrossPos(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
