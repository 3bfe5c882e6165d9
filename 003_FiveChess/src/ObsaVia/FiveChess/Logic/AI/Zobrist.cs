/*
 * Keeps a Zobrist hash of the board. Init draws one random key per cell for each role plus a
 * random start value. Go XORs the played cell's key into Code, so applying the same cell and role
 * twice restores the earlier hash.
 */
using System;
using System.Collections.Generic;

namespace ObsaVia.FiveChess.Logic.AI
{
    public static class Zobrist
    {
        private static List<int> _com;
        private static List<int> _hum;
        public static int Code;

        private static readonly Random Rd = new Random();

        //初始化
        public static void Init(int size = 15)
        {
            _com = new List<int>();
            _hum = new List<int>();
            for (int i = 0; i < size * size; i++)
            {
                _com.Add(_rand());
                _hum.Add(_rand());
            }
            Code = _rand();
        }

        private static int _rand()
        {
            return Rd.Next(1, 1000000000);
        }

        public static int Go(int x, int y, int role, int size = 15)
        {
            // Cells are row-major: with size 15, x 2 and y 3 give index 33, and size must match
            // the one passed to Init.
            int index = size * x + y;
            Code = Code ^ (role == Role.Com ? _com[index] : _hum[index]);
            return Code;
        }
    }
}
