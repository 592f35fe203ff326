/*
 * Computes an axis-aligned box, in a root transform's local space, that encloses the mesh bounds
 * of a transform and its descendants. The public overload seeds a min/max pair with extreme
 * values. A recursive walker maps the eight corners of each shared mesh's local bounds into root
 * space and widens the pair. An ignore set can prune subtrees.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MoreGames
{
    public class Helper
    {
        #region RendererBounds

        /// <summary>
        /// These are sign multipliers for a box's eight corners. Scaling the extents by each one
        /// gives a corner's offset from the center.
        /// </summary>
        private static readonly Vector3[] boxExtents = new[]
            {
                new Vector3(-1, -1, -1),
                new Vector3(1, -1, -1),
                new Vector3(-1, 1, -1),
                new Vector3(1, 1, -1),
                new Vector3(-1, -1, 1),
                new Vector3(1, -1, 1),
                new Vector3(-1, 1, 1),
                new Vector3(1, 1, 1)
            };

        /// <summary>
        /// minMax is shared and updated in place across the recursion. Index 0 holds the running
        /// minimum and index 1 the running maximum.
        /// </summary>
        private static void GetRendererBoundsInChildren(
            Matrix4x4 rootWorldToLocal, Vector3[] minMax,
            HashSet<Transform> ignoreItems, Transform t,
            bool includeAllChildren)
        {
            if (ignoreItems.Contains(t))
                return; // ignore this item and children...

            var meshFilter = t.GetComponent<MeshFilter>();
            if (meshFilter != null && meshFilter.sharedMesh != null)
            {
                var bounds = meshFilter.sharedMesh.bounds;
                // Maps mesh-local points first to world space, then into the root's local space.
                var m = rootWorldToLocal*t.localToWorldMatrix;

                for (int k = 0; k < 8; k++)
                {
                    // For example, center (0,0,0), extents (1,2,3) and k=3 give the corner
                    // (1,2,-3).
                    Vector3 point = bounds.center + Vector3.Scale(bounds.extents, boxExtents[k]);
                    Vector3 p = m.MultiplyPoint(point);
                    minMax[0] = Vector3.Min(minMax[0], p);
                    minMax[1] = Vector3.Max(minMax[1], p);
                }
            }

            for (int i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);

                // When includeAllChildren is false, a child with a collider is skipped together
                // with its whole subtree.
                if (!includeAllChildren && child.collider != null)
                    continue;

                GetRendererBoundsInChildren(rootWorldToLocal, minMax, ignoreItems, child, includeAllChildren);
            }
        }

        private static Bounds GetRendererBoundsInChildren(Transform root, HashSet<Transform> ignoreItems, Transform transform, bool includeAllChildren)
        {
            Vector3 maxV = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 minV = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            // Any real point replaces these extreme seeds on its first comparison.
            Vector3[] minMax = new[] { minV, maxV };

            GetRendererBoundsInChildren(
                root.worldToLocalMatrix, minMax,
                ignoreItems, transform, includeAllChildren);

            Bounds bounds = new Bounds();
            // If no mesh was found, the seeds are unchanged and a default Bounds with zero size is
            // returned.
            if (minMax[0] != minV && minMax[1] != maxV)
                bounds.SetMinMax(minMax[0], minMax[1]);

            return bounds;
        }

        /// <summary>
        /// Root sets the coordinate space and transform is where the walk starts. Nothing is
        /// ignored and every child is included.
        /// </summary>
        public static Bounds GetRendererBoundsInChildren(Transform root, Transform transform)
        {
            HashSet<Transform> ignoreItems = new HashSet<Transform>();
            return GetRendererBoundsInChildren(root, ignoreItems, transform, true);
        }

        #endregion
    }
}
