using System;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// A small opening book: the computer's second stone when its first stone and the player's
    /// reply touch. Null wherever the book has no answer, and negamax searches instead.
    /// </summary>
    public static class Opening
    {
        public static Board.Item Match(Board board)
        {
            if (board.allSteps.Count != 2 || board.allSteps[0].role != Role.Com)
            {
                return null;
            }
            Board.Item com = board.allSteps[0];
            Board.Item hum = board.allSteps[1];
            int dx = hum[0] - com[0];
            int dy = hum[1] - com[1];
            if (Math.Abs(dx) > 1 || Math.Abs(dy) > 1)
            {
                return null;
            }
            // Beside the player's stone and diagonal to our own when it touches straight on; beside
            // both stones when it touches diagonally.
            int x = dx == 0 || dy == 0 ? com[0] + dx + dy : com[0] + dx;
            int y = dx == 0 || dy == 0 ? com[1] + dy + dx : com[1];
            return board.CanPlace(x, y) ? new Board.Item { x, y } : null;
        }
    }
}
