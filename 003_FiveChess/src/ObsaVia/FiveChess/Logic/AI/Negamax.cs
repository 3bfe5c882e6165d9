/*
 * Chooses the computer's move. DeepAll asks Gen for up to ten candidate points. It returns a
 * winning point at once, then tries VcxCalculate for a forced win, and otherwise scores each
 * candidate with Place, an alpha-beta negamax Search and Take. Gen, Search and VcxCalculate all
 * work on the same Board, so each Place must be undone by a Take before control returns.
 * Candidates are ranked by PointScore, the DirectionScore of an empty point summed over
 * Win.Directions. Positions at the search horizon are scored by Evaluate, which scores runs of
 * stones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// The computer's search: a forced win by continuous fours first (VcxCalculate), then negamax
    /// with alpha-beta pruning over the most promising points near the stones, scoring the board by
    /// its lines of stones (fives, open and closed fours, threes and twos).
    /// </summary>
    public class Negamax
    {
        /// <summary>
        /// Five is 100 times Four. The others step down by ten, except that Two equals
        /// BlockedThree.
        /// </summary>
        internal const int Five = 10000000;
        internal const int Four = 100000;
        internal const int BlockedFour = 10000;
        internal const int Three = 1000;
        internal const int BlockedThree = 100;
        internal const int Two = 100;
        internal const int BlockedTwo = 10;
        internal const int One = 1;

        /// <summary>
        /// Ten points at the root and seven below bound the search to 10 × 7^(depth-1) leaves, so
        /// depth 4 gives 3430.
        /// </summary>
        const int RootCandidates = 10;
        const int Candidates = 7;

        /// <summary>
        /// Returns role's move as a new Item. Every stone the search places is taken back, so the
        /// board and its Zobrist code are restored.
        /// </summary>
        public Board.Item DeepAll(int role, int depth, Board board)
        {
            List<int[]> candidates = Gen(board, role, RootCandidates, out bool win);
            if (candidates.Count == 0)
            {
                // Gen returns nothing only when no empty point lies near a stone, that is, a full
                // board.
                return new Board.Item { board.size / 2, board.size / 2 };
            }
            // Gen ranks its best point first, so this stands when the search is skipped: a winning
            // point or a lone candidate.
            int[] best = candidates[0];
            if (!win)
            {
                Board.Item forced = VcxCalculate.Vcf(role, board);
                if (forced != null)
                {
                    return forced;
                }
            }
            if (!win && candidates.Count > 1)
            {
                // -int.MaxValue is used because negating int.MinValue overflows back to itself.
                int alpha = -int.MaxValue;
                foreach (int[] c in candidates)
                {
                    board.Place(c[0], c[1], role);
                    // The opponent's best score, negated, is ours. Passing -alpha as its beta lets
                    // it stop once its reply is already worse for us than our best so far.
                    int value = -Search(board, Role.Reverse(role), depth - 1, -int.MaxValue, -alpha);
                    board.Take(c[0], c[1]);
                    // The comparison is strict, so on a tie the earlier, better-ranked candidate
                    // stays.
                    if (value > alpha)
                    {
                        alpha = value;
                        best = c;
                    }
                }
            }
            return new Board.Item { best[0], best[1] };
        }

        static int Search(Board board, int role, int depth, int alpha, int beta)
        {
            // The score is taken from the side to move's view, as negamax needs.
            if (depth <= 0)
            {
                return Evaluate(board, role);
            }
            List<int[]> candidates = Gen(board, role, Candidates, out bool win);
            if (win)
            {
                // Adding depth ranks nearer wins higher: a five found with 3 plies left scores
                // Five+3, one found with 1 left scores Five+1.
                return Five + depth;
            }
            if (candidates.Count == 0)
            {
                // Reached only on a full board, which scores as a draw.
                return 0;
            }
            int best = -int.MaxValue;
            foreach (int[] c in candidates)
            {
                board.Place(c[0], c[1], role);
                int value = -Search(board, Role.Reverse(role), depth - 1, -beta, -alpha);
                board.Take(c[0], c[1]);
                // best is the value returned; alpha only narrows the window handed down.
                best = Math.Max(best, value);
                alpha = Math.Max(alpha, value);
                // This position is already worth at least beta to us, so the parent, which has a
                // better option, won't choose it.
                if (alpha >= beta)
                {
                    break;
                }
            }
            return best;
        }

        /// <summary>
        /// The points worth trying for role, best first: the winning point alone when there is one
        /// (win is then true), otherwise the points that stop the opponent's five when it has one,
        /// otherwise the empty points within two of a stone ranked by what they make for either side.
        /// </summary>
        internal static List<int[]> Gen(Board board, int role, int limit, out bool win)
        {
            win = false;
            int opp = Role.Reverse(role);
            List<(int[] point, int score)> ranked = new List<(int[], int)>();
            List<int[]> blocks = new List<int[]>();
            foreach (int[] p in Near(board))
            {
                // attack is what role makes here; defend is what the opponent would make here, and
                // so what a stone here denies it.
                int attack = PointScore(board.board, p[0], p[1], role);
                if (attack >= Five)
                {
                    win = true;
                    return new List<int[]> { p };
                }
                int defend = PointScore(board.board, p[0], p[1], opp);
                if (defend >= Five)
                {
                    // Every point that stops an opponent five is kept. With two or more, blocking
                    // one leaves the other.
                    blocks.Add(p);
                }
                // The stronger side counts double: attack 1000 with defend 100 gives 2100, and so
                // does the reverse.
                ranked.Add((p, Math.Max(attack, defend) * 2 + Math.Min(attack, defend)));
            }
            if (blocks.Count > 0)
            {
                // These are returned unranked and not cut to limit, since any other move loses to
                // the five.
                return blocks;
            }
            // OrderByDescending is stable, so equal scores keep scan order, x then y.
            return ranked.OrderByDescending(r => r.score).Take(limit).Select(r => r.point).ToList();
        }

        /// <summary>
        /// Empty points within two of a stone; the centre on an empty board.
        /// </summary>
        internal static IEnumerable<int[]> Near(Board board)
        {
            int size = board.size;
            // This becomes true on any stone, so the centre is offered only on an empty board.
            bool any = false;
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    if (board.board[x][y] != 0)
                    {
                        any = true;
                        continue;
                    }
                    bool near = false;
                    // Scans the 5×5 window clipped to the board edges and stops at the first
                    // stone.
                    for (int i = Math.Max(0, x - 2); i <= Math.Min(size - 1, x + 2) && !near; i++)
                    {
                        for (int j = Math.Max(0, y - 2); j <= Math.Min(size - 1, y + 2) && !near; j++)
                        {
                            near = board.board[i][j] != 0;
                        }
                    }
                    if (near)
                    {
                        yield return new[] { x, y };
                    }
                }
            }
            if (!any)
            {
                // On an empty 15×15 board this is (7, 7).
                yield return new[] { size / 2, size / 2 };
            }
        }

        /// <summary>
        /// What a stone of role at the empty point (x, y) would make, summed over the four
        /// directions; two fours, or a four and an open three, count as an open four.
        /// </summary>
        internal static int PointScore(List<List<int>> b, int x, int y, int role)
        {
            int total = 0;
            int fours = 0;
            int threes = 0;
            foreach (int[] d in Win.Directions)
            {
                int s = DirectionScore(b, x, y, d[0], d[1], role);
                if (s >= Five)
                {
                    return Five;
                }
                // Scores from BlockedFour up count as fours. Scores from Three to just below
                // BlockedFour count as open threes; BlockedThree does not.
                if (s >= BlockedFour)
                {
                    fours++;
                }
                else if (s >= Three)
                {
                    threes++;
                }
                total += s;
            }
            // Two fours, or a four with an open three, can't both be blocked, so they are worth an
            // open four; two open threes are worth a blocked four.
            if (fours >= 2 || (fours >= 1 && threes >= 1))
            {
                total += Four;
            }
            else if (threes >= 2)
            {
                total += BlockedFour;
            }
            return total;
        }

        /// <summary>
        /// Scores the line through empty (x, y) along (dx, dy) as if role stood there. count is the
        /// unbroken run including the point. Per side, open means the next cell is empty, beyond
        /// counts role's stones just past that one gap, and beyondOpen means the cell after them is
        /// empty.
        /// </summary>
        static int DirectionScore(List<List<int>> b, int x, int y, int dx, int dy, int role)
        {
            int count = 1;
            // Index 0 is the +d side and 1 is the -d side.
            Span<bool> open = stackalloc bool[2];
            Span<int> beyond = stackalloc int[2];
            Span<bool> beyondOpen = stackalloc bool[2];
            for (int s = 0; s < 2; s++)
            {
                int sign = s == 0 ? 1 : -1;
                int i = 1;
                while (At(b, x + sign * i * dx, y + sign * i * dy) == role)
                {
                    count++;
                    i++;
                }
                // An opponent stone or the edge closes this side, and its gap fields stay false
                // and 0.
                if (At(b, x + sign * i * dx, y + sign * i * dy) != 0)
                {
                    continue;
                }
                open[s] = true;
                int j = i + 1;
                while (At(b, x + sign * j * dx, y + sign * j * dy) == role)
                {
                    beyond[s]++;
                    j++;
                }
                beyondOpen[s] = beyond[s] > 0 && At(b, x + sign * j * dx, y + sign * j * dy) == 0;
            }
            if (count >= 5)
            {
                return Five;
            }
            int gapFours = 0;
            int score = 0;
            for (int s = 0; s < 2; s++)
            {
                // One gap that makes five when filled: for X X _ X X, count 2 plus beyond 2 is a
                // four.
                if (open[s] && beyond[s] > 0 && count + beyond[s] >= 4)
                {
                    gapFours++;
                }
                else if (open[s] && beyond[s] > 0 && count + beyond[s] == 3)
                {
                    // A split three such as X _ X X is open only when its far end and the other
                    // side are both empty.
                    score = Math.Max(score, beyondOpen[s] && open[1 - s] ? Three : BlockedThree);
                }
            }
            int opens = (open[0] ? 1 : 0) + (open[1] ? 1 : 0);
            if (count == 4)
            {
                score = Math.Max(score, opens == 2 ? Four : opens == 1 ? BlockedFour : 0);
            }
            if (gapFours > 0)
            {
                // Gaps on both sides, as in X _ X X X _ X seen from the middle, give two fives,
                // scored as an open four.
                score = Math.Max(score, gapFours >= 2 ? Four : BlockedFour);
            }
            if (count == 3 && opens > 0)
            {
                score = Math.Max(score, opens == 2 ? Three : BlockedThree);
            }
            if (count == 2 && opens > 0)
            {
                score = Math.Max(score, opens == 2 ? Two : BlockedTwo);
            }
            if (count == 1 && opens == 2)
            {
                score = Math.Max(score, One);
            }
            return score;
        }

        static int At(List<List<int>> b, int x, int y)
        {
            // Off-board cells read -1, equal to no role and not to 0, so the edge blocks like a
            // stone.
            return x < 0 || y < 0 || x >= b.Count || y >= b[x].Count ? -1 : b[x][y];
        }

        /// <summary>
        /// The board's lines for role, the side to move, less the opponent's: every run of stones
        /// scores by its length and open ends.
        /// </summary>
        static int Evaluate(Board board, int role)
        {
            // Indexed by role, 1 and 2; slot 0 is unused.
            int[] totals = new int[3];
            int size = board.size;
            foreach (int[] d in Win.Directions)
            {
                for (int x = 0; x < size; x++)
                {
                    for (int y = 0; y < size; y++)
                    {
                        int r = board.board[x][y];
                        // Only the first stone of a run is scored, so each maximal run counts once
                        // per direction.
                        if (r == 0 || At(board.board, x - d[0], y - d[1]) == r)
                        {
                            continue;
                        }
                        int length = 1;
                        while (At(board.board, x + length * d[0], y + length * d[1]) == r)
                        {
                            length++;
                        }
                        // Only unbroken runs are seen here; split threes and fours are not.
                        int opens = (At(board.board, x - d[0], y - d[1]) == 0 ? 1 : 0) + (At(board.board, x + length * d[0], y + length * d[1]) == 0 ? 1 : 0);
                        totals[r] += RunScore(length, opens);
                    }
                }
            }
            return totals[role] - totals[Role.Reverse(role)];
        }

        static int RunScore(int length, int opens)
        {
            if (length >= 5)
            {
                return Five;
            }
            if (opens == 0)
            {
                return 0;
            }
            switch (length)
            {
                case 4:
                    return opens == 2 ? Four : BlockedFour;
                case 3:
                    return opens == 2 ? Three : BlockedThree;
                case 2:
                    return opens == 2 ? Two : BlockedTwo;
                default:
                    // Only single stones reach this case, and they score One only when open at
                    // both ends.
                    return opens == 2 ? One : 0;
            }
        }
    }
}
