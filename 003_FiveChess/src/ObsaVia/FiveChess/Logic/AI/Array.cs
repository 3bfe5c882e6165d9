/*
 * Builds a zero-filled grid as nested lists: w outer lists, each holding h zeros. It is indexed as
 * result[i][j] with i below w and j below h. A zero or negative count produces empty lists instead
 * of throwing.
 */
using System.Collections.Generic;

namespace ObsaVia.FiveChess.Logic.AI
{
    /// <summary>
    /// 标准数组
    /// </summary>
   public static class Array
    {
        /// <summary>
        /// 创建有size宽 Width高 的数组 初始值为0
        /// </summary>
        /// <param name="w">宽</param>
        /// <param name="h">高</param>
        /// <returns></returns>
        public static List<List<int>> Create(int w, int h)
        {
            List<List<int>> result = new List<List<int>>();
            for (int i = 0; i < w; i++)
            {
                List<int> row = new List<int>();
                for (int j = 0; j < h; j++)
                {
                    row.Add(0);
                }
                result.Add(row);
            }
            return result;
        }
    }
}
