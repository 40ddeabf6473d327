// Small replacement for the core of the PathCreation package, not the package: a smooth curve through
// waypoints, sampled into a vertex path that can be walked by distance. Own code, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathCreation
{
    public enum PathSpace { xyz }

    public enum EndOfPathInstruction { Loop, Reverse, Stop }

    /// <summary>A curve through every point (cubic segments with Catmull-Rom handles), back to the first when closed.</summary>
    public class BezierPath
    {
        readonly Vector3[] anchors;
        readonly bool isClosed;

        public BezierPath(IEnumerable<Transform> points, bool isClosed, PathSpace space)
        {
            anchors = points.Select(p => p.position).ToArray();
            this.isClosed = isClosed;
        }

        internal BezierPath(params Vector3[] anchors) => this.anchors = anchors;

        internal int NumSegments => isClosed ? anchors.Length : anchors.Length - 1;

        Vector3 Anchor(int i) => isClosed ? anchors[(i + anchors.Length) % anchors.Length] : anchors[Math.Clamp(i, 0, anchors.Length - 1)];

        internal Vector3 Evaluate(int segment, float t)
        {
            Vector3 p0 = Anchor(segment), p3 = Anchor(segment + 1);
            Vector3 p1 = p0 + (p3 - Anchor(segment - 1)) / 6, p2 = p3 - (Anchor(segment + 2) - p0) / 6;
            float u = 1 - t;
            return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
        }
    }

    /// <summary>The curve sampled into vertices in world space, with the distance along the path at each.</summary>
    public class VertexPath
    {
        const int SamplesPerSegment = 20;
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> distances = new List<float>();
        public readonly float length;

        internal VertexPath(BezierPath bezier, Transform space)
        {
            for (int s = 0; s < bezier.NumSegments; s++)
                for (int k = s == 0 ? 0 : 1; k <= SamplesPerSegment; k++)
                {
                    Vector3 p = space.position + space.rotation * bezier.Evaluate(s, k / (float)SamplesPerSegment);
                    length += points.Count == 0 ? 0 : (p - points[points.Count - 1]).magnitude;
                    points.Add(p);
                    distances.Add(length);
                }
        }

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Locate(dst, endOfPathInstruction, out float t);
            return Vector3.Lerp(points[i], points[i + 1], t);
        }

        /// <summary>Faces along the path, with no roll.</summary>
        public Quaternion GetRotationAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Locate(dst, endOfPathInstruction, out _);
            Vector3 d = (points[i + 1] - points[i]).normalized;
            return Quaternion.Euler(-MathF.Asin(d.y) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            float best = float.MaxValue, bestDst = 0;
            for (int i = 0; i + 1 < points.Count; i++)
            {
                Vector3 seg = points[i + 1] - points[i];
                float segLength = seg.magnitude;
                float t = segLength > 0 ? Mathf.Clamp(Vector3.Dot(worldPoint - points[i], seg) / (segLength * segLength), 0, 1) : 0;
                float gap = (points[i] + seg * t - worldPoint).magnitude;
                if (gap < best) { best = gap; bestDst = distances[i] + segLength * t; }
            }
            return bestDst;
        }

        /// <summary>Maps a distance past either end back onto the path, then finds its segment.</summary>
        int Locate(float dst, EndOfPathInstruction end, out float t)
        {
            if (end == EndOfPathInstruction.Loop) dst = (dst % length + length) % length;
            else if (end == EndOfPathInstruction.Reverse)
            {
                dst = (dst % (2 * length) + 2 * length) % (2 * length);
                if (dst > length) dst = 2 * length - dst;
            }
            else dst = Mathf.Clamp(dst, 0, length);
            int i = 0;
            while (i < points.Count - 2 && distances[i + 1] < dst) i++;
            float span = distances[i + 1] - distances[i];
            t = span > 0 ? (dst - distances[i]) / span : 0;
            return i;
        }
    }

    public class PathCreator : MonoBehaviour
    {
        public event Action pathUpdated;
        // A new creator holds a short open path, as one added in the editor does.
        [SerializeField] BezierPath bezier = new BezierPath(Vector3.zero, new Vector3(2, 0, 1), new Vector3(4, 0, 0));

        /// <summary>Setting it rebuilds the path and raises pathUpdated.</summary>
        public BezierPath bezierPath
        {
            get => bezier;
            set { bezier = value; pathUpdated?.Invoke(); }
        }

        /// <summary>The path in world space, placed by this object's transform.</summary>
        public VertexPath path => new VertexPath(bezier, transform);
    }
}
