/*
 * A lazily created singleton component that lays out the board's clickable cross points as
 * children of its own GameObject. InitBoard stores the grid size, spacing and board object, and
 * ResetBoard must follow it. ResetBoard destroys earlier children, instantiates one cross prefab
 * per grid cell centred on this transform, aligns itself with the board's forward direction, and
 * registers each point in a map keyed by grid indices. GetCross then turns grid indices back into
 * the spawned CrossPoint.
 */
using ObsaVia.FiveChess.Game.MainLoop;
using System.Collections.Generic;
using UnityEngine;

namespace ObsaVia.FiveChess.Logic
{
    /// <summary>
    /// 棋盘
    /// </summary>
    public class BoardBehaviour : MonoBehaviour
    {

        public int XCrossCount = 0;

        public int YCrossCount = 0;
        /// <summary>
        /// 每个十字交叉点的大小
        /// </summary>
        public float CrossSize = 0;


        private static BoardBehaviour _instance;

        public GameObject BoardObj;

        private Dictionary<int, CrossPoint> _crossMap = new Dictionary<int, CrossPoint>();

        /// <summary>
        /// The first call creates a GameObject that survives scene loads; later calls return the
        /// same component.
        /// </summary>
        public static BoardBehaviour Instance()
        {
            if (null == _instance)
            {
                GameObject go = new GameObject("BoardBehaviour");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<BoardBehaviour>();
            }
            return _instance;
        }

        /// <summary>
        /// 初始化设置棋盘 十字交叉点的数量
        /// </summary>
        /// <param name="xLength"></param>
        /// <param name="yLength"></param>
        /// <param name="crossSize"></param>
        public void InitBoard(int xLength, int yLength, float crossSize, GameObject boardObj)
        {
            //设置 交叉点的数量
            XCrossCount = xLength;
            YCrossCount = yLength;
            CrossSize = crossSize;

            // The board object is moved to the world origin; ResetBoard lays the crosses out
            // around this component's own transform.
            boardObj.transform.position = Vector3.zero;
            BoardObj = boardObj;
        }

        public void ResetBoard()
        {
            if (BoardObj != null)
            {
            }

            #region 铺十字交叉点

            foreach (Transform child in this.gameObject.transform)
            {
                // Destroy is deferred to the end of the frame, so the old children still exist
                // while new crosses are added in the same call.
                Destroy(child.gameObject);
            }

            GameObject cross = Resources.Load<GameObject>("Prefabs/CrossPrefab");
            // _crossMap is cleared only further down, so this early return, and the one for a null
            // BoardObj, leave its previous entries in place.
            if (cross == null)
                return;

            #region 计算 棋盘的前后左后坐标

            if (BoardObj == null)
                return;

            var bounds = EdTransBoundsMgr.Instance.GetBounds(BoardObj.transform);
            var vecs = EdTransBoundsMgr.Instance.GetCenterVecs(bounds);
            #endregion

            this.transform.forward = BoardObj.transform.forward;

            _crossMap.Clear();
            // These offsets centre the grid. With 15 crosses and CrossSize 1, startX is -7 and the
            // crosses run from x=-7 to x=7.
            float startX = -CrossSize * (XCrossCount - 1) / 2;
            float startZ = -CrossSize * (YCrossCount - 1) / 2;
            bool first = false;
            float crossHalfSizeY = 0;
            for (int i = 0; i < XCrossCount; i++)
            {
                for (int j = 0; j < YCrossCount; j++)
                {
                    GameObject crossInstance = GameObject.Instantiate(cross);
                    crossInstance.layer = LayerMask.NameToLayer(MainLoopConfig.CrossLayerName);
                    crossInstance.transform.SetParent(this.gameObject.transform);
                    crossInstance.transform.localEulerAngles = Vector3.zero;
                    crossInstance.transform.localScale = new Vector3(CrossSize, CrossSize, CrossSize);

                    if (!first)
                    {
                        first = true;
                        // The prefab's half height is measured once, from the first instance, and
                        // reused to sink every cross by that amount.
                        crossHalfSizeY = EdTransBoundsMgr.Instance.GetBounds(crossInstance.transform).size.y / 2;
                    }

                    #region 设置XZ轴坐标

                    Vector3 localPosition = crossInstance.transform.localPosition;
                    localPosition.x = startX + i * CrossSize; //如果需要间隔
                    localPosition.z = startZ + j * CrossSize; //如果需要间隔
                    localPosition.y = -crossHalfSizeY;
                    crossInstance.transform.localPosition = localPosition;

                    #endregion

                    #region 设置坐标绑定

                    CrossPoint point = crossInstance.AddComponent<CrossPoint>();
                    point.GridX = i;
                    point.GridY = j;

                    // Dictionary.Add throws on a duplicate key; keys stay unique here because the
                    // map was cleared and each (i, j) pair occurs once.
                    _crossMap.Add(MakeKey(i, j), point);

                    #endregion
                }
            }
            #endregion
        }
        
        private static int MakeKey(int x, int y)
        {
            // Packs the indices into one key that stays unique while y is below 10000; for example
            // (2, 5) maps to 20005.
            return x * 10000 + y;
        }

        public CrossPoint GetCross(int gridX, int gridY)
        {
            // Returns null for indices outside the grid built by the last ResetBoard.
            if( _crossMap.TryGetValue(MakeKey(gridX, gridY), out var cross) )
            {
                return cross;
            }
            return null;
        }
    }
}
