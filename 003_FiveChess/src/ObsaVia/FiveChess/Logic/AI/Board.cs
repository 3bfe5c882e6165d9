using System.Collections.Generic;
using System.Linq;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// The AI's board in computer coordinates: board[x][y] holds 0, Role.Com or Role.Hum. Every
    /// stone put or taken back also goes through Zobrist, so Zobrist.Code always matches the board.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// A point, x at [0] and y at [1]; role is the side whose stone it became.
        /// </summary>
        public class Item : List<int>
        {
            internal int role;
        }

        public List<List<int>> board;

        /// <summary>
        /// The stones in the order they were placed.
        /// </summary>
        public List<Item> allSteps = new List<Item>();

        readonly Stack<Item> backwardSteps = new Stack<Item>();

        internal int size;

        /// <summary>
        /// Starts a game on a size x size board, empty when data is null, otherwise holding a copy
        /// of data's stones.
        /// </summary>
        public void Init(int size, List<List<int>> data)
        {
            this.size = size;
            board = Array.Create(size, size);
            allSteps.Clear();
            backwardSteps.Clear();
            Zobrist.Init(size);
            if (data == null)
            {
                return;
            }
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    if (data[x][y] != 0)
                    {
                        Put(new Item { x, y }, data[x][y]);
                    }
                }
            }
        }

        public void Put(Item item, int role)
        {
            Place(item[0], item[1], role);
            item.role = role;
            allSteps.Add(item);
            backwardSteps.Clear();
        }

        internal void Place(int x, int y, int role)
        {
            board[x][y] = role;
            Zobrist.Go(x, y, role, size);
        }

        internal void Take(int x, int y)
        {
            Zobrist.Go(x, y, board[x][y], size);
            board[x][y] = 0;
        }

        /// <summary>
        /// Takes back the last two stones, the computer's reply and the player's move before it,
        /// and returns them; nothing is taken back while fewer than two stones stand.
        /// </summary>
        public List<Item> Backward()
        {
            List<Item> result = new List<Item>();
            if (allSteps.Count < 2)
            {
                return result;
            }
            for (int i = 0; i < 2; i++)
            {
                Item last = allSteps[allSteps.Count - 1];
                allSteps.RemoveAt(allSteps.Count - 1);
                Take(last[0], last[1]);
                backwardSteps.Push(last);
                result.Add(last);
            }
            return result;
        }

        /// <summary>
        /// Puts back the two stones the last Backward took.
        /// </summary>
        public void Forward()
        {
            if (backwardSteps.Count < 2)
            {
                return;
            }
            for (int i = 0; i < 2; i++)
            {
                Item item = backwardSteps.Pop();
                Place(item[0], item[1], item.role);
                allSteps.Add(item);
            }
        }

        /// <summary>
        /// True when no empty point is left.
        /// </summary>
        public bool CheckAllPlace()
        {
            return board.All(row => row.All(v => v != 0));
        }

        public List<int[]> GetAllNotEmptyBoard(int role)
        {
            List<int[]> result = new List<int[]>();
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    if (board[x][y] == role)
                    {
                        result.Add(new[] { x, y });
                    }
                }
            }
            return result;
        }

        public bool CanPlace(int x, int y)
        {
            return x >= 0 && y >= 0 && x < size && y < size && board[x][y] == 0;
        }
    }
}
