// Stand-in for Unity's physics: plain trigger overlaps, raycasts against terrains (straight down) and the roads of the road stand-in.
// Not Unity: no forces are simulated.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        // World position, rotation and size (the world scale), read once a physics step (Read).
        internal Vector3 place, size; internal Quaternion turn;
        internal void Read() { place = transform.position; turn = transform.rotation; size = Abs(transform.lossyScale); }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        // World volume: a sphere of 0.5 x the largest world scale, or a box of the world scale turned by the world rotation
        // (a sphere is tested in the box's own frame, two boxes by their bounds as turned, as Unity's Collider.bounds).
        internal Bounds Turned => new Bounds(place, Abs(turn * new Vector3(size.x, 0, 0)) + Abs(turn * new Vector3(0, size.y, 0)) + Abs(turn * new Vector3(0, 0, size.z)));
        internal virtual bool Overlaps(Collider o)
        {
            var a = Turned; var b = o.Turned;
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }
        // Turned any way, a box stays within half its diagonal (< its largest side) of its place.
        internal float Reach => Math.Max(size.x, Math.Max(size.y, size.z));
    }

    public class SphereCollider : Collider
    {
        internal float WorldRadius => 0.5f * Reach;
        internal override bool Overlaps(Collider o)
        {
            if (o is SphereCollider s) return Vector3.Distance(place, s.place) <= WorldRadius + s.WorldRadius;
            var p = Quaternion.Inverse(o.turn) * (place - o.place);
            var b = new Bounds(Vector3.zero, o.size); var q = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
            return Vector3.Distance(p, q) <= WorldRadius;
        }
    }

    public class BoxCollider : Collider
    {
        internal override bool Overlaps(Collider o) => o is SphereCollider ? o.Overlaps(this) : base.Overlaps(o);
    }

    // No mesh here: these answer rays only (terrains, roads), not trigger overlaps.
    public class MeshCollider : Collider { }
    public class TerrainCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static readonly HashSet<Tuple<Collider, Collider>> inside = new HashSet<Tuple<Collider, Collider>>();
        internal static void Reset() => inside.Clear();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            var all = RaycastAll(ray.origin, ray.direction, maxDistance);
            hit = all.OrderBy(h => h.distance).FirstOrDefault();
            return all.Length > 0;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var d = direction.normalized; var hits = new List<RaycastHit>();
            // Terrains answer the rays the game casts, straight down (or up): the surface height under the origin.
            foreach (var t in Terrain.activeTerrains)
            {
                var col = t.GetComponent<Collider>();
                if (col == null || t.terrainData == null || Math.Abs(d.y) <= 0.9999f) continue;
                float h = t.HeightAt(origin.x, origin.z), dist = Math.Abs(h - origin.y);
                if (!float.IsNaN(h) && (h - origin.y) * d.y >= 0 && dist <= maxDistance) hits.Add(new RaycastHit { point = origin + d * dist, distance = dist, collider = col });
            }
            // The roads the road stand-in (EasyRoads3Dv3) built answer for themselves.
            foreach (var r in EasyRoads3Dv3.ERRoadNetwork.Raycast(origin, d, maxDistance))
                hits.Add(new RaycastHit { point = r.point, distance = r.distance, collider = r.road.GetComponent<Collider>() ?? r.road.AddComponent<MeshCollider>() });
            return hits.ToArray();
        }

        // After each FixedUpdate: OnTriggerEnter/Exit for pairs where one collider is a trigger and one side has a Rigidbody.
        internal static void Step()
        {
            var cols = Loop.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => !(c is TerrainCollider) && !(c is MeshCollider)).ToList();
            const float cell = 50;
            var grid = new Dictionary<long, List<Collider>>();
            Func<float, int> k = v => (int)Math.Floor(v / cell);
            foreach (var c in cols)
            {
                c.Read();
                var p = c.place; float r = c.Reach;
                for (int x = k(p.x - r); x <= k(p.x + r); x++) for (int z = k(p.z - r); z <= k(p.z + r); z++)
                {
                    long key = ((long)x << 32) ^ (uint)z;
                    if (!grid.TryGetValue(key, out var l)) grid[key] = l = new List<Collider>();
                    l.Add(c);
                }
            }
            var now = new HashSet<Tuple<Collider, Collider>>();
            var body = cols.Distinct().ToDictionary(c => c, c => c.attachedRigidbody);
            // Only pairs with a side whose scripts take the messages are looked for (thousands of script-less waypoints).
            Func<GameObject, bool> listens = g => g.components.OfType<MonoBehaviour>().Any(m => Messages.Find(m.GetType(), "OnTriggerEnter") != null || Messages.Find(m.GetType(), "OnTriggerExit") != null);
            foreach (var a in body.Keys.Where(c => listens(c.gameObject) || (body[c] != null && listens(body[c].gameObject))))
            {
                var p = a.place; float r = a.Reach;
                for (int x = k(p.x - r); x <= k(p.x + r); x++) for (int z = k(p.z - r); z <= k(p.z + r); z++)
                foreach (var b in grid.TryGetValue(((long)x << 32) ^ (uint)z, out var l) ? l : new List<Collider>())
                {
                    if (!(a.isTrigger || b.isTrigger) || ReferenceEquals(b.gameObject, a.gameObject) || (body[a] == null && body[b] == null) || !a.Overlaps(b)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? Tuple.Create(a, b) : Tuple.Create(b, a));
                }
            }
            foreach (var pair in now.Where(p => !inside.Contains(p)).ToList()) Fire("OnTriggerEnter", pair);
            foreach (var pair in inside.Where(p => !now.Contains(p)).ToList()) if (pair.Item1 && pair.Item2) Fire("OnTriggerExit", pair);
            inside.Clear(); inside.UnionWith(now);
        }
        static void Fire(string message, Tuple<Collider, Collider> pair)
        {
            foreach (var (self, other) in new[] { (pair.Item1, pair.Item2), (pair.Item2, pair.Item1) })
            {
                if (!self || !other) continue;
                Messages.SendToObject(self.gameObject, message, other);
                var rb = self.attachedRigidbody;
                if (rb != null && rb.gameObject != self.gameObject) Messages.SendToObject(rb.gameObject, message, other);
            }
        }
    }
}
