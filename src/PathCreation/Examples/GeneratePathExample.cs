/*
 * At startup, builds a Bezier path through the waypoints and hands it to the required PathCreator;
 * an empty waypoint array leaves that path untouched.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    [RequireComponent(typeof(PathCreator))]
    public class GeneratePathExample : MonoBehaviour
    {
        public Transform[] waypoints;
        public bool closedLoop = true;

        void Start()
        {
            if (waypoints.Length > 0)
            {
                BezierPath bezierPath = new BezierPath(waypoints, closedLoop, PathSpace.xyz);
                GetComponent<PathCreator>().bezierPath = bezierPath;
            }
        }
    }
}
