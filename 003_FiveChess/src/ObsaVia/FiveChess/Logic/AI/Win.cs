using System.Collections.Generic;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// Finds the longest line of one side's stones through a point. Directions, in computer
    /// coordinates: 1 vertical (y changes), 2 horizontal (x changes), 3 and 4 the diagonals.
    /// </summary>
    public static class Win
    {
        public class Data
        {
            public int LinkCount;
            public Board.Item CurrentPosition;
        }

        internal static readonly int[][] Directions = { new[] { 0, 1 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 1, -1 } };

        /// <summary>
        /// LinkCount is the length of role's longest line through item, counting item itself;
        /// direction and crossPosList give that line (the first direction wins a tie).
        /// </summary>
        public static Data IsWin(List<List<int>> board, Board.Item item, int role, out int direction, out List<int[]> crossPosList)
        {
            Data data = new Data { CurrentPosition = item };
            direction = 0;
            crossPosList = new List<int[]>();
            for (int d = 0; d < Directions.Length; d++)
            {
                List<int[]> line = Line(board, item[0], item[1], Directions[d][0], Directions[d][1], role);
                if (line.Count > data.LinkCount)
                {
                    data.LinkCount = line.Count;
                    direction = d + 1;
                    crossPosList = line;
                }
            }
            return data;
        }

        static List<int[]> Line(List<List<int>> board, int x, int y, int dx, int dy, int role)
        {
            List<int[]> line = new List<int[]> { new[] { x, y } };
            foreach (int sign in new[] { 1, -1 })
            {
                for (int i = 1; ; i++)
                {
                    int nx = x + sign * i * dx;
                    int ny = y + sign * i * dy;
                    if (nx < 0 || ny < 0 || nx >= board.Count || ny >= board[nx].Count || board[nx][ny] != role)
                    {
                        break;
                    }
                    line.Add(new[] { nx, ny });
                }
            }
            return line;
        }
    }
}
