/*
 * Places the search engine behind a facade that translates coordinates. The UI works in logic
 * coordinates, Board and Negamax work in computer coordinates, and the public methods convert
 * between the two with ConverterToComputerPosition and ConverterToLogicPosition. Init must run
 * first: it rebuilds the board and searcher and, when the computer moves first, seeds the board
 * from an Open26 opening and returns that stone's logic position. After that, Turn records each
 * human move and Begin chooses and plays the computer's reply. Backward, Forward, CanPlay and
 * CheckLink read or change the same board instance.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    ///  Ai接口 与解耦
    /// </summary>
    public class Ai
    {
        /// <summary>
        /// The single board state that every method shares. Init replaces it and the Negamax
        /// searcher with fresh instances; these initialisers only keep the fields non-null before
        /// Init runs.
        /// </summary>
        private Board board = new Board();
        private Negamax negamax = new Negamax();

        /// <summary>
        /// 初始化 放下接手中的棋子的那个点 结果转换为 开局点位放置棋子
        /// </summary>
        /// <param name="comGoFirst"></param>
        /// <param name="boardSize"></param>
        /// <returns></returns>
        public int[] Init(bool comGoFirst, int boardSize = 15)
        {
            board = new Board();
            negamax = new Negamax();
            VcxCalculate.Init();

            if (comGoFirst == true)
            {
                if (Config.Opening)
                {
                    // The board is seeded with the opening's Data, and the position item.x, item.y
                    // is converted to logic coordinates and returned so the UI can place that
                    // stone.
                    var item = Open26.Init(boardSize, -1);
                    board.Init(boardSize, item.Data);
                    return ConverterToLogicPosition(item.x, item.y);

                }
                else
                {
                    var item = Open26.Init(boardSize, -1);
                    board.Init(boardSize, item.Data);

                    return ConverterToLogicPosition(item.x, item.y);
                }
            }
            else
            {
                // When the human moves first the board starts empty and Init returns null, so
                // callers must null-check the result.
                board.Init(boardSize, null);
            }
            return null;
        }

        /// <summary>
        /// Ai开始 [转换到逻辑坐标]
        /// </summary>
        /// <returns></returns>
        public int[] Begin()
        {
            Board.Item item = null;

            // The opening book is consulted only when more than one stone is already on the board;
            // with zero or one stone the search runs directly.
            if (board.allSteps.Count > 1) // 最后一手不走开局库
            {
                item = Opening.Match(board);
            }
            if (null == item)
            {
                // Runs a Negamax search for Role.Com to Config.SearchDeep when the opening book
                // gives no match.
                item = negamax.DeepAll(Role.Com, Config.SearchDeep, board);
            }

            // The chosen move is written to the board before returning, so later calls to Turn,
            // Backward and CheckLink see it.
            board.Put(item, Role.Com);

            //棋面放子
            return ConverterToLogicPosition(item[0], item[1]);
        }

        /// <summary>
        /// Ai相应 [计算机坐标每次传入向后置入]
        /// </summary>
        /// <param name="x">逻辑坐标系放下棋子的值</param>
        /// <param name="y"></param>
        public void Turn(int x, int y)
        {
            // Only records the human stone; no search happens here, and Begin must be called to
            // get the reply.
            var comPosition = ConverterToComputerPosition(x, y);
            Set(comPosition[0], comPosition[1], Role.Hum);
        }

        /// <summary>
        /// Ai放置
        /// [放置棋子置入数据]
        /// </summary>
        /// <param name="x">计算机坐标的值</param>
        /// <param name="y"></param>
        /// <param name="r"></param>
        private void Set(int x, int y, int r)
        {
            Board.Item item = new Board.Item()
            {
                x,
                y
            };
            board.Put(
                item
                , r
                );
        }

        /// <summary>
        /// Ai后退
        /// [返回撤销的棋子]
        /// [计算机坐标]
        /// </summary>
        /// <returns></returns>
        public List<int[]> Backward()
        {
            // Board.Backward returns the undone stones in computer coordinates; each is converted
            // into a new array, so the caller receives logic coordinates.
            var result = board.Backward();

            List<int[]> reversely_result = new List<int[]>();
            foreach (var item in result)
            {
                reversely_result.Add(ConverterToLogicPosition(item[0], item[1]));
            }
            return reversely_result;
        }

        /// <summary>
        /// Ai前进
        /// </summary>
        public void Forward()
        {
            board.Forward();
        }

        /// <summary>
        /// Ai检测棋盘
        /// 棋盘是否已满
        /// </summary>
        /// <returns>是否已满</returns>
        public bool CheckAllPlace()
        {
            return board.CheckAllPlace();
        }

        /// <summary>
        /// Ai 获取所有空位于
        /// [用在开局演示中]
        /// </summary>
        /// <returns></returns>
        public List<int[]> GetAllNotEmptyBoard(int role)
        {

            // Converts in place: the arrays returned by the board are overwritten with logic
            // coordinates instead of being copied.
            var result = board.GetAllNotEmptyBoard(role);
            foreach (var item in result)
            {
                var logicPosition = ConverterToLogicPosition(item[0], item[1]);
                item[0] = logicPosition[0];
                item[1] = logicPosition[1];
            }
            return result;
        }

        /// <summary>
        /// Ai 是否可以落子
        /// </summary>
        /// <param name="x">逻辑坐标</param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool CanPlay(int x, int y)
        {
            var computerPosition = ConverterToComputerPosition(x, y);

            // The check runs on the board in computer coordinates after converting the UI
            // position.
            return board.CanPlace(computerPosition[0], computerPosition[1]);

        }

        /// <summary>
        /// 整列数字数组
        /// 按照从小到大排列 
        /// </summary>
        private List<int[]> OrderX(List<int[]> data)
        {
            var temp = new List<int>();
            foreach (var item in data)
            {
                temp.Add(item[0]);
            }

            var result = data.OrderBy(n => n[1]);
            return null;
        }

        /// <summary>
        /// 检测到连线的棋
        /// [计算机坐标系转换到逻辑坐标系]
        /// [出参转换到逻辑坐标系]
        /// </summary>
        /// <param name="role"></param>
        /// <param name="chess"></param>
        /// <param name="direction"></param>
        /// <param name="crossPosList">连线的棋落子列表</param>
        /// <returns></returns>
        public Win.Data CheckLink(int role, int[] chess, out int direction, out List<int[]> crossPosList)
        {
            // The stone arrives in logic coordinates and is converted before Win.IsWin inspects
            // the raw board grid.
            var computerPosition = ConverterToComputerPosition(chess[0], chess[1]);

            var item = new Board.Item()
            {
                computerPosition[0],
                computerPosition[1]
            };

            var result = Win.IsWin(this.board.board, item, role, out direction, out List<int[]> result_crossPosList);

            //坐标转换
            var resultCurrentLogicPosition = ConverterToLogicPosition(result.CurrentPosition[0], result.CurrentPosition[1]);
            // The result's CurrentPosition is replaced with a new item in logic coordinates, so
            // callers never see computer coordinates.
            result.CurrentPosition = new Board.Item()
            {
                resultCurrentLogicPosition[0],
                resultCurrentLogicPosition[1]
            };
            List<int[]> logic_result_crossPosList = new List<int[]>();
            foreach (var item_crossPosition in result_crossPosList)
            {
                logic_result_crossPosList.Add(ConverterToLogicPosition(item_crossPosition[0], item_crossPosition[1]));
            }
            // Direction codes come from Win.IsWin. Code 1 sorts the winning line by logic x, codes
            // 2 to 4 sort it by logic y, and any other code yields an empty list.
            switch (direction)
            {
                case 1:
                    crossPosList = logic_result_crossPosList.OrderBy(n => n[0]).ToList();
                    break;
                case 2:
                    crossPosList = logic_result_crossPosList.OrderBy(n => n[1]).ToList();
                    break;
                case 3:
                    crossPosList = logic_result_crossPosList.OrderBy(n => n[1]).ToList();
                    break;
                case 4:
                    crossPosList = logic_result_crossPosList.OrderBy(n => n[1]).ToList();
                    break;
                default:
                    crossPosList = new List<int[]>();
                    break;
            }
            return result;
        }

        /// <summary>
        /// 转换为Ai算法的计算机坐标值
        /// </summary>
        /// <param name="x">逻辑坐标值</param>
        /// <param name="y"></param>
        /// <returns>计算机坐标 x,y</returns>
        public static int[] ConverterToComputerPosition(int x, int y)
        {
            // Works with indices 0..14: computer x = |logic y - 14| and computer y = logic x, so
            // logic (3, 0) becomes computer (14, 3).
            int ComputerX = Math.Abs(y - 14);
            int ComputerY = x;

            return new int[] { ComputerX, ComputerY };
        }

        /// <summary>
        /// 转换为界面逻辑坐标值
        /// </summary>
        /// <param name="x">Ai计算机坐标值</param>
        /// <param name="y"></param>
        /// <returns>逻辑坐标 x,y</returns>
        public static int[] ConverterToLogicPosition(int x, int y)
        {
            // Inverse of ConverterToComputerPosition for indices 0..14. Computer (14, 3) gives
            // logic (3, 0), so converting one way and back returns the original point.
            int LogicX = y;
            int LogicY = Math.Abs(x - 14);

            return new int[] { LogicX, LogicY };
        }
    }
}
