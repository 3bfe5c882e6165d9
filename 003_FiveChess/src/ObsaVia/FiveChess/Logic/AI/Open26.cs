using System.Collections.Generic;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// The computer's opening when it moves first: its first stone at the centre.
    /// </summary>
    public class Open26
    {
        public int x;
        public int y;

        /// <summary>
        /// The board holding that stone.
        /// </summary>
        public List<List<int>> Data;

        /// <summary>
        /// index chooses among the numbered openings; the game asks for -1, the lone centre stone,
        /// which is the only opening this build lays.
        /// </summary>
        public static Open26 Init(int size, int index)
        {
            Open26 open = new Open26 { x = size / 2, y = size / 2, Data = Array.Create(size, size) };
            open.Data[open.x][open.y] = Role.Com;
            return open;
        }
    }
}
