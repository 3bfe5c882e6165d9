/*
 * Static helpers for board picking and UI fitting. One casts a ray from the camera and reports the
 * first collider under a screen point on the given layers; the other computes a uniform scale
 * factor that fits one size inside another.
 */
using ObsaVia.FiveChess.Game.MainLoop;
using UnityEngine;

namespace ObsaVia.FiveChess.Logic
{
    public class FiveChessBaseFunction
    {
        /// <summary>
        /// 从相机向屏幕点发射射线 返回命中的物体
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="inputScreenPoint"></param>
        /// <param name="hitObj"></param>
        /// <param name="layerMask"></param>
        /// <param name="distance">射线距离 为0时使用默认距离</param>
        public static bool CameraRaycast(Camera camera, Vector3 inputScreenPoint, out GameObject hitObj, LayerMask layerMask, int distance = 0)
        {
            Vector3 worldPoint = Vector3.zero;
            hitObj = null;
            // A null camera reports no hit, with hitObj already set to null.
            if (camera == null)
            {
                return false;
            }

            Ray ray = camera.ScreenPointToRay(inputScreenPoint);

            float rayDistance = distance;
            if (distance == 0)
            {
                rayDistance = MainLoopConfig.RaycastDistance;
            }

            // Only colliders on layers included in layerMask can be hit; on a hit, the collider's
            // GameObject is returned.
            if (Physics.Raycast(ray, out RaycastHit hit, rayDistance, layerMask.value))
            {
                hitObj = hit.collider.gameObject;
                worldPoint = hit.point;
                return true;
            }
            else
            {
                hitObj = null;
                worldPoint = Vector3.zero;
                return false;
            }
        }

        /// <summary>
        /// 获取原始对象和目标对象之间的差值 便于切换大小形状
        /// </summary>
        /// <param name="sourceSize">原始背景须融入的对象 例如画布</param>
        /// <param name="destSize">被背景融入 会被覆盖的对象 例如图片对象 包裹图片的容器父类 只要尺寸末端一致 均可</param>
        /// <returns></returns>
        public static float GetScale(Vector3 sourceSize, Vector3 destSize)
        {
            float scale_x = destSize.x / sourceSize.x;
            float scale_y = destSize.y / sourceSize.y;

            // Takes the smaller ratio so both axes fit. For example, source (200, 100) and dest
            // (100, 100) give 0.5 and 1.0, so the result is 0.5. A zero source component makes the
            // float division give infinity or NaN.
            float scale = scale_x < scale_y ? scale_x : scale_y;
            return scale;
        }

    }

    public class ChessDataType
    {
        /// <summary>
        /// UI资源加载
        /// </summary>
        public const string ChessResource = "resource";
    }
}
