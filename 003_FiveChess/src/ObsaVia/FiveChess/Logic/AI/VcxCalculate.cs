using System.Collections.Generic;
using System.Linq;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// Searches for a forced win by continuous fours: every move of the attacker threatens five, the
    /// defender must block it, until the attacker makes five or threatens it twice at once.
    /// Positions already found to hold no such win are remembered until Init.
    /// </summary>
    public static class VcxCalculate
    {
        const int MaxDepth = 14;
        static readonly HashSet<long> NoWin = new HashSet<long>();

        public static void Init()
        {
            NoWin.Clear();
        }

        /// <summary>
        /// The first move of role's forced win, or null; also null when the opponent can make five
        /// first.
        /// </summary>
        internal static Board.Item Vcf(int role, Board board)
        {
            int[] move = Find(board, role, MaxDepth);
            return move == null ? null : new Board.Item { move[0], move[1] };
        }

        static int[] Find(Board board, int role, int depth)
        {
            int opp = Role.Reverse(role);
            List<int[]> near = Negamax.Near(board).ToList();
            int[] five = near.FirstOrDefault(p => Negamax.PointScore(board.board, p[0], p[1], role) >= Negamax.Five);
            if (five != null)
            {
                return five;
            }
            if (depth == 0 || near.Any(p => Negamax.PointScore(board.board, p[0], p[1], opp) >= Negamax.Five))
            {
                return null;
            }
            long key = ((long)Zobrist.Code << 2) | (long)role;
            if (NoWin.Contains(key))
            {
                return null;
            }
            foreach (int[] p in near)
            {
                board.Place(p[0], p[1], role);
                List<int[]> threats = near.Where(q => board.board[q[0]][q[1]] == 0 && Negamax.PointScore(board.board, q[0], q[1], role) >= Negamax.Five).ToList();
                bool won = threats.Count >= 2;
                if (threats.Count == 1)
                {
                    int[] block = threats[0];
                    board.Place(block[0], block[1], opp);
                    won = Find(board, role, depth - 1) != null;
                    board.Take(block[0], block[1]);
                }
                board.Take(p[0], p[1]);
                if (won)
                {
                    return p;
                }
            }
            NoWin.Add(key);
            return null;
        }
    }
}
