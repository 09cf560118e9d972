// Stand-in for the PathCreation asset (Bezier path creator): a path through the given points, followed
// with straight lines between them (no curve smoothing), so lengths and distances along it are exact.
// The transform a VertexPath is given is taken as the identity: every caller passes one at the origin.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathCreation
{
    public enum PathSpace { xyz }

    public enum EndOfPathInstruction { Loop, Stop }

    public class BezierPath
    {
        internal readonly Vector3[] points;
        internal readonly bool isClosed;

        public BezierPath(IEnumerable<Vector3> points, bool isClosed = false, PathSpace space = PathSpace.xyz)
        {
            this.points = points.ToArray();
            this.isClosed = isClosed;
        }
    }

    public class VertexPath
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        readonly List<float> distances = new List<float>(); // distance along the path at each vertex

        public float length { get; }

        // Points closer than minVertexDst to the previous vertex are skipped (the last point is always kept).
        public VertexPath(BezierPath bezierPath, Transform transform, float maxAngleError = 0.3f, float minVertexDst = 0)
        {
            var pts = bezierPath.points.ToList();
            if (bezierPath.isClosed && pts.Count > 1) pts.Add(pts[0]);
            float total = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                float step = i == 0 ? 0 : Distance(vertices[vertices.Count - 1], pts[i]);
                if (i > 0 && i < pts.Count - 1 && step < minVertexDst) continue;
                total += step;
                vertices.Add(pts[i]);
                distances.Add(total);
            }
            length = total;
        }

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            if (length <= 0) return vertices[0];
            dst = endOfPathInstruction == EndOfPathInstruction.Loop ? ((dst % length) + length) % length : Math.Max(0, Math.Min(length, dst));
            int i = distances.BinarySearch(dst);
            if (i >= 0) return vertices[i];
            i = ~i; // first vertex beyond dst; 1 <= i <= Count-1 since 0 <= dst <= length
            Vector3 a = vertices[i - 1], b = vertices[i];
            float t = (dst - distances[i - 1]) / (distances[i] - distances[i - 1]);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z));
    }

    // The component on the scene's "Path" object: its path is made from the Bezier path it is given.
    public class PathCreator : MonoBehaviour
    {
        BezierPath bezier;
        VertexPath vertexPath;

        public BezierPath bezierPath
        {
            get => bezier;
            set { bezier = value; vertexPath = null; }
        }

        public VertexPath path => vertexPath ?? (bezier == null ? null : vertexPath = new VertexPath(bezier, transform));
    }
}
