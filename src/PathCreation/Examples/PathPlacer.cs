/*
 * Rebuilds prefab copies along the path whenever PathUpdated fires, in edit mode too: the holder's
 * old children are destroyed, then one oriented instance is placed every spacing units from
 * distance zero up to the path length.
 */
using UnityEngine;

namespace PathCreation.Examples {
    [ExecuteInEditMode]
    public class PathPlacer : PathSceneTool {
        public float spacing = 3;
        public GameObject prefab;
        public GameObject holder;

        const float minSpacing = .1f;

        void Generate()
        {
            if (pathCreator != null && prefab != null && holder != null)
            {
                DestroyObjects();

                VertexPath path = pathCreator.path;
                // Clamping keeps a zero or negative spacing from looping forever, e.g. spacing 0
                // becomes 0.1.
                spacing = Mathf.Max(minSpacing, spacing);
                float dst = 0;

                // E.g. length 10 with spacing 3 places copies at 0, 3, 6 and 9.
                while (dst < path.length)
                {
                    Vector3 point = path.GetPointAtDistance(dst);
                    Quaternion rot = path.GetRotationAtDistance(dst);
                    Instantiate(prefab, point, rot, holder.transform);
                    dst += spacing;
                }
            }
        }

        private void DestroyObjects()
        {
            int numChildren = holder.transform.childCount;
            // Walks from the last child so each removal never shifts an index still to be visited.
            for (int i = numChildren - 1; i >= 0; i--)
            {
                DestroyImmediate(holder.transform.GetChild(i).gameObject, false);
            }
        }

        protected override void PathUpdated()
        {
            if (pathCreator != null)
            {
                Generate();
            }
        }
    }
}
