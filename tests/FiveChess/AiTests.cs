/*
 * Plays the five-in-a-row AI through its Ai facade, and once through Board and Negamax directly,
 * on a 15 by 15 board. Player stones go in with Turn and computer replies come from Begin.
 * CanPlay, CheckLink, Backward and Forward read or change the result. In CheckLink, role 1 is the
 * computer and role 2 the player, as the asserts show.
 */
using System;
using System.Linq;
using ObsaVia.FiveChess.Logic.AI;
using Xunit;

namespace Tests.FiveChess
{
    public class AiTests
    {
        [Fact]
        public void Game_ComputerAnswersEachMoveUntilCheckLinkFindsItsFive()
        {
            // This is a static setting, so this search depth stays for any test that runs after
            // this one in the same process.
            Config.SearchDeep = 4;
            var ai = new Ai();
            Assert.Null(ai.Init(false, 15));
            var random = new Random(7);
            int[] last = null;
            for (int turn = 0; turn < 40; turn++)
            {
                int x, y;
                do
                {
                    // Next(-2, 3) gives -2 to 2, so each player stone lands within two cells of
                    // the last computer stone, or of 7,7 at first. The result is clamped to the
                    // board: 13 + 2 becomes 14.
                    x = Math.Clamp((last?[0] ?? 7) + random.Next(-2, 3), 0, 14);
                    y = Math.Clamp((last?[1] ?? 7) + random.Next(-2, 3), 0, 14);
                } while (!ai.CanPlay(x, y));
                ai.Turn(x, y);
                Assert.False(ai.CanPlay(x, y));
                Assert.True(ai.CheckLink(2, new[] { x, y }, out _, out _).LinkCount < 5);

                last = ai.Begin();
                Assert.False(ai.CanPlay(last[0], last[1]));
                var link = ai.CheckLink(1, last, out int direction, out var line);
                if (link.LinkCount >= 5)
                {
                    Assert.InRange(direction, 1, 4);
                    Assert.Equal(link.LinkCount, line.Count);
                    Assert.Contains(line, p => p.SequenceEqual(last));
                    var computerStones = ai.GetAllNotEmptyBoard(1);
                    Assert.All(line, p => Assert.Contains(computerStones, s => s.SequenceEqual(p)));
                    return;
                }
            }
            Assert.Fail("the computer never made five");
        }

        [Fact]
        public void Backward_TakesBackTheLastPlayerAndComputerStonesAndForwardPutsThemBack()
        {
            var ai = new Ai();
            Assert.Equal(new[] { 7, 7 }, ai.Init(true));
            Assert.False(ai.CanPlay(7, 7));
            ai.Turn(9, 9);
            int[] reply = ai.Begin();

            var taken = ai.Backward();

            Assert.Equal(2, taken.Count);
            Assert.Contains(taken, p => p.SequenceEqual(reply));
            Assert.Contains(taken, p => p.SequenceEqual(new[] { 9, 9 }));
            Assert.True(ai.CanPlay(9, 9) && ai.CanPlay(reply[0], reply[1]));
            // Backward took back the last player stone and the reply together but leaves the
            // opening stone, so a second call has nothing to take.
            Assert.False(ai.CanPlay(7, 7));
            Assert.Empty(ai.Backward());

            ai.Forward();
            Assert.False(ai.CanPlay(9, 9) || ai.CanPlay(reply[0], reply[1]));
        }

        [Fact]
        public void Begin_BlocksThePlayersOpenFour()
        {
            var ai = new Ai();
            ai.Init(false, 15);
            foreach (int x in new[] { 5, 6, 7, 8 })
            {
                ai.Turn(x, 7);
            }

            // The player has four stones from 5 to 8 on row 7, with no reply between them, so the
            // only blocks are the two ends.
            int[] move = ai.Begin();

            Assert.True(move.SequenceEqual(new[] { 4, 7 }) || move.SequenceEqual(new[] { 9, 7 }), string.Join(",", move));
        }

        [Fact]
        public void DeepAll_CompletesItsOwnFiveBeforeBlocking()
        {
            var board = new Board();
            board.Init(15, null);
            for (int i = 0; i < 4; i++)
            {
                board.Put(new Board.Item { 7, 3 + i }, Role.Com);
                board.Put(new Board.Item { 2, 3 + i }, Role.Hum);
            }

            // Both sides have four. Finishing the computer's line at 7,2 or 7,7 wins outright, so
            // that move must take priority over blocking the human line.
            Board.Item move = new Negamax().DeepAll(Role.Com, 4, board);

            Assert.Equal(7, move[0]);
            Assert.Contains(move[1], new[] { 2, 7 });
        }

        [Fact]
        public void CheckLink_GivesTheLineInLogicCoordinatesSortedAlongIt()
        {
            var ai = new Ai();
            ai.Init(false, 15);
            // The stones are placed out of order, so the line's order below shows that CheckLink
            // sorts it along the line.
            foreach (int x in new[] { 6, 2, 4, 3, 5 })
            {
                ai.Turn(x, 5);
            }
            ai.Turn(10, 10);
            ai.Turn(11, 11);

            // Asked from the middle stone, the whole five is still found, direction 1 is the run
            // along x, and CurrentPosition is the queried point.
            var link = ai.CheckLink(2, new[] { 4, 5 }, out int direction, out var line);
            Assert.Equal(5, link.LinkCount);
            Assert.Equal(1, direction);
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, line.Select(p => p[0]));
            Assert.All(line, p => Assert.Equal(5, p[1]));
            Assert.Equal(new[] { 4, 5 }, new[] { link.CurrentPosition[0], link.CurrentPosition[1] });

            var diagonal = ai.CheckLink(2, new[] { 11, 11 }, out int diagonalDirection, out var diagonalLine);
            Assert.Equal(2, diagonal.LinkCount);
            Assert.InRange(diagonalDirection, 3, 4);
            Assert.Equal(new[] { 10, 11 }, diagonalLine.Select(p => p[1]));
        }
    }
}
