using UnityEngine;

namespace ObsaVia.FiveChess.Logic
{
    public class EdTransBoundsMgr
    {
        static EdTransBoundsMgr _instance;

        public static EdTransBoundsMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EdTransBoundsMgr();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The box around every renderer under trans; a zero box at its position when it has none.
        /// </summary>
        public Bounds GetBounds(Transform trans)
        {
            Renderer[] renderers = trans.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return new Bounds(trans.position, Vector3.zero);
            }
            Bounds bounds = renderers[0].bounds;
            foreach (Renderer r in renderers)
            {
                bounds.Encapsulate(r.bounds);
            }
            return bounds;
        }

        /// <summary>
        /// The centres of the box's four sides: left, right, back and front.
        /// </summary>
        public Vector3[] GetCenterVecs(Bounds bounds)
        {
            Vector3 c = bounds.center;
            Vector3 e = bounds.extents;
            return new[]
            {
                new Vector3(c.x - e.x, c.y, c.z),
                new Vector3(c.x + e.x, c.y, c.z),
                new Vector3(c.x, c.y, c.z - e.z),
                new Vector3(c.x, c.y, c.z + e.z)
            };
        }
    }
}
