// Stand-in for the EasyRoads3D v3 asset (road network builder). No mesh is made: a road is a GameObject
// with the road's name, tag, layer and a MeshCollider, and a flat strip roadWidth wide along its points. Once the network
// is built, its roads answer rays (Physics.Raycast / RaycastAll hand on to ERRoadNetwork.Raycast).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    public class ERRoadType
    {
        public float roadWidth;
        public Material roadMaterial;
        public int layer;
        public string tag;
    }

    public class ERRoad
    {
        internal readonly GameObject gameObject;
        internal readonly Vector3[] points;
        internal readonly float width;
        internal float raise;

        internal ERRoad(string name, ERRoadType type, Vector3[] points)
        {
            gameObject = new GameObject(name) { tag = type.tag, layer = type.layer };
            gameObject.AddComponent<MeshCollider>();
            this.points = (Vector3[])points.Clone();
            width = type.roadWidth;
        }

        // Nearest hit of the ray on the strip: each segment is a flat quad, level across the road.
        internal bool Raycast(Vector3 o, Vector3 d, float maxDistance, out Vector3 point, out float distance)
        {
            point = default; distance = float.MaxValue;
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 p = points[i - 1], q = points[i];
                double ax = q.x - p.x, ay = q.y - p.y, az = q.z - p.z, lat = Math.Sqrt(ax * ax + az * az);
                if (lat < 1e-6) continue;
                double lx = az / lat, lz = -ax / lat;                                  // horizontal, across the road
                double nx = ay * lz, ny = az * lx - ax * lz, nz = -ay * lx;              // normal = along x across
                double den = d.x * nx + d.y * ny + d.z * nz;
                if (Math.Abs(den) < 1e-9) continue;
                double t = ((p.x - o.x) * nx + (p.y + raise - o.y) * ny + (p.z - o.z) * nz) / den;
                if (t < 0 || t > maxDistance || t >= distance) continue;
                double hx = o.x + d.x * t - p.x, hy = o.y + d.y * t - p.y - raise, hz = o.z + d.z * t - p.z;
                double along = (hx * ax + hy * ay + hz * az) / (ax * ax + ay * ay + az * az);
                if (along < 0 || along > 1 || Math.Abs(hx * lx + hz * lz) > width / 2) continue;
                distance = (float)t;
                point = new Vector3((float)(o.x + d.x * t), (float)(o.y + d.y * t), (float)(o.z + d.z * t));
            }
            return distance != float.MaxValue;
        }
    }

    public class ERRoadNetwork
    {
        static readonly List<ERRoad> built = new List<ERRoad>();
        readonly List<ERRoad> roads = new List<ERRoad>();
        float raiseOffset;

        public ERRoad CreateRoad(string name, ERRoadType roadType, Vector3[] markers)
        {
            var road = new ERRoad(name, roadType, markers);
            roads.Add(road);
            return road;
        }

        public void SetRaiseOffset(float raise) => raiseOffset = raise;

        public void BuildRoadNetwork()
        {
            built.RemoveAll(r => !r.gameObject);
            foreach (var road in roads)
            {
                road.raise = raiseOffset;
                if (!built.Contains(road)) built.Add(road);
            }
        }

        // For Physics: the built roads (not destroyed) the ray meets within maxDistance, one hit each.
        internal static List<(GameObject road, Vector3 point, float distance)> Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<(GameObject, Vector3, float)>();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (len == 0) return hits;
            var d = new Vector3(direction.x / len, direction.y / len, direction.z / len);
            built.RemoveAll(r => !r.gameObject);
            foreach (var road in built)
                if (road.gameObject.activeInHierarchy && road.Raycast(origin, d, maxDistance, out var point, out var distance))
                    hits.Add((road.gameObject, point, distance));
            return hits;
        }
    }
}
