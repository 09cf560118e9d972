// Stands in for the game's web server: the route and climb files it hands out, made from a few
// inputs in the data folder (Plan: x,z corners in metres, x east and z north; Profile: metre:altitude
// along the plan). From them come the XML the game's XmlSerializer reads (List<Serialize_Parcours>,
// List<Serialize_Climbs>), the 513 x 513 16-bit terrain tiles T_n.raw of 1000 x 1000 m (zipped under
// "<id>/"), the climbs and sprint/climb markers of a race, and a profile picture for the career card.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace GameServer
{
    sealed class Course
    {
        const int Seg = 100;    // metres per segment: one gradient, one Strava waypoint each
        const int Step = 20;    // metres between route waypoints
        const int Hmr = 513;    // heightmap samples per tile side (Generate_Terrain_*: HMR)
        const int YRes = 1000;  // tile height: a sample of 65535 is 1000 m
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public readonly int Id;
        readonly bool climb;
        readonly Dictionary<string, string> kv;
        readonly double[] px, pz, cum, profD, profA;
        readonly double length;

        public Course(int id, string file, bool climb)
        {
            Id = id;
            this.climb = climb;
            kv = GameData.ReadKv(file);
            var plan = Get("Plan", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(',')).ToArray();
            px = plan.Select(p => double.Parse(p[0], Inv)).ToArray();
            pz = plan.Select(p => double.Parse(p[1], Inv)).ToArray();
            cum = new double[px.Length];
            for (int i = 1; i < px.Length; i++) cum[i] = cum[i - 1] + Math.Sqrt(Sq(px[i] - px[i - 1]) + Sq(pz[i] - pz[i - 1]));
            length = cum[cum.Length - 1];
            var prof = Get("Profile", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(':')).ToArray();
            profD = prof.Select(p => double.Parse(p[0], Inv)).ToArray();
            profA = prof.Select(p => double.Parse(p[1], Inv)).ToArray();
        }

        public string Get(string key, string otherwise = "0") => kv.TryGetValue(key, out string v) ? v.Trim() : otherwise;

        static double Sq(double v) => v * v;

        /// <summary>Altitude at a distance along the route (profile points joined by straight lines).</summary>
        double Alt(double d)
        {
            if (d <= profD[0]) return profA[0];
            for (int i = 1; i < profD.Length; i++)
                if (d <= profD[i]) return profA[i - 1] + (profA[i] - profA[i - 1]) * (d - profD[i - 1]) / (profD[i] - profD[i - 1]);
            return profA[profA.Length - 1];
        }

        /// <summary>Ground position (x, z) at a distance along the route.</summary>
        (double x, double z) At(double d)
        {
            int i = 0;
            while (i < cum.Length - 2 && d > cum[i + 1]) i++;
            double t = Math.Max(0, Math.Min(1, (d - cum[i]) / (cum[i + 1] - cum[i])));
            return (px[i] + t * (px[i + 1] - px[i]), pz[i] + t * (pz[i + 1] - pz[i]));
        }

        /// <summary>Distance along the route of the route point nearest to (x, z).</summary>
        double Project(double x, double z)
        {
            double best = double.MaxValue, d = 0;
            for (int i = 0; i + 1 < px.Length; i++)
            {
                double sx = px[i + 1] - px[i], sz = pz[i + 1] - pz[i], len2 = sx * sx + sz * sz;
                double t = Math.Max(0, Math.Min(1, ((x - px[i]) * sx + (z - pz[i]) * sz) / len2));
                double e = Sq(px[i] + t * sx - x) + Sq(pz[i] + t * sz - z);
                if (e < best) { best = e; d = cum[i] + t * Math.Sqrt(len2); }
            }
            return d;
        }

        int Segments => (int)Math.Ceiling(length / Seg);

        double SegEnd(int k) => Math.Min((k + 1) * Seg, length);

        double Slope(int k) => (Alt(SegEnd(k)) - Alt(k * Seg)) / (SegEnd(k) - k * Seg) * 100;

        static int Kind(double slope) => slope < -2 ? 4 : slope < 2 ? 1 : slope < 5 ? 2 : 3;   // 1 flat, 2 rolling, 3 mountain, 4 descent

        /// <summary>Tile corners (multiples of 1000 m) covering the route and 100 m around it.</summary>
        List<(int x, int z)> Tiles()
        {
            var tiles = new List<(int, int)>();
            for (int z = (int)Math.Floor((pz.Min() - 100) / 1000) * 1000; z < pz.Max() + 100; z += 1000)
                for (int x = (int)Math.Floor((px.Min() - 100) / 1000) * 1000; x < px.Max() + 100; x += 1000)
                    tiles.Add((x, z));
            return tiles;
        }

        /// <summary>Row y (z) by column x, little-endian 16-bit: the ground lies at the altitude of the nearest route point.</summary>
        byte[] Tile((int x, int z) t)
        {
            var b = new byte[Hmr * Hmr * 2];
            int i = 0;
            for (int y = 0; y < Hmr; y++)
                for (int x = 0; x < Hmr; x++)
                {
                    double h = Alt(Project(t.x + x * 1000.0 / (Hmr - 1), t.z + y * 1000.0 / (Hmr - 1)));
                    int v = (int)Math.Round(Math.Max(0, Math.Min(1, h / YRes)) * 65535);
                    b[i++] = (byte)v;
                    b[i++] = (byte)(v >> 8);
                }
            return b;
        }

        /// <summary>The .raw of the Races and Climbs folders: the first tile.</summary>
        public byte[] Raw() => Tile(Tiles()[0]);

        /// <summary>Races_MT/<id>.zip: the folder "<id>" with T_1.raw ... T_n.raw, in the order of T_x/T_z.</summary>
        public byte[] Zip()
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    var tiles = Tiles();
                    for (int k = 0; k < tiles.Count; k++)
                        using (var s = zip.CreateEntry(Id + "/T_" + (k + 1) + ".raw", CompressionLevel.Fastest).Open())
                        {
                            byte[] b = Tile(tiles[k]);
                            s.Write(b, 0, b.Length);
                        }
                }
                return ms.ToArray();
            }
        }

        /// <summary>ChargementData_Race: the climbs (runs of segments at 3 % or more): ordre, pourcent, longueur km, en_fin, debut_km, fin_km.</summary>
        public IEnumerable<string[]> Climbs()
        {
            int ordre = 0;
            for (int k = 0; k < Segments; k++)
            {
                if (Slope(k) < 3) continue;
                int start = k;
                while (k + 1 < Segments && Slope(k + 1) >= 3) k++;
                double d0 = start * Seg, d1 = SegEnd(k);
                yield return new[] { (++ordre).ToString(Inv), F((Alt(d1) - Alt(d0)) / (d1 - d0) * 100), F((d1 - d0) / 1000),
                    d1 >= length - Seg ? "1" : "0", F(d0 / 1000), F(d1 / 1000) };
            }
        }

        /// <summary>ChargementData_Race_Ballons: the race's sprint (G) and climb (PD) markers, metres along the route, and their points.</summary>
        public IEnumerable<string[]> Ballons()
        {
            string b = Get("Ballons", "");
            if (b != "") yield return b.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string F(double v) => Math.Round(v, 2).ToString(Inv);

        public byte[] Xml()
        {
            string type = climb ? "Serialize_Climbs" : "Serialize_Parcours";
            XNamespace ns = type;
            XElement E(string name, object value) => new XElement(ns + name, value);
            XElement A<T>(string name, IEnumerable<T> values) => new XElement(ns + name, values.Select(v => new XElement(ns + name, v)));

            int n = Segments;
            var segs = Enumerable.Range(0, n).ToArray();
            var route = Enumerable.Range(0, (int)(length / Step) + 1).Select(i => (double)i * Step).Concat(new[] { length }).Distinct().ToArray();
            var strava = Enumerable.Range(1, n - 1).Select(k => (double)k * Seg).ToArray();   // Strava waypoint k starts segment k
            var trees = new List<(double x, double y, double z)>();   // tree centres, 40 m left of the road every 250 m
            for (double d = 125; d < length; d += 250)
            {
                var (ax, az) = At(d); var (bx, bz) = At(Math.Min(d + 1, length));
                double len = Math.Sqrt(Sq(bx - ax) + Sq(bz - az)), cx = ax - 40 * (bz - az) / len, cz = az + 40 * (bx - ax) / len;
                trees.Add((cx, Alt(Project(cx, cz)), cz));
            }
            var tiles = Tiles();
            double lat0 = double.Parse(Get("LAT"), Inv), lon0 = double.Parse(Get("LON"), Inv);
            double dplus = segs.Sum(k => Math.Max(0, Alt(SegEnd(k)) - Alt(k * Seg)));
            var slopes = segs.Select(k => Math.Round(Slope(k), 2)).ToArray();
            int lastClimbEnd = Enumerable.Range(0, n).LastOrDefault(k => slopes[k] >= 3);
            IEnumerable<double> Xs(double[] ds) => ds.Select(d => Math.Round(At(d).x, 2));
            IEnumerable<double> Zs(double[] ds) => ds.Select(d => Math.Round(At(d).z, 2));
            IEnumerable<double> Ys(double[] ds) => ds.Select(d => Math.Round(Alt(d), 2));
            var starts = segs.Select(k => (double)k * Seg).ToArray();

            var item = new XElement(type,
                E("ID_Race", Id),
                climb ? E("Nom_Climbs", Get("Nom_Etape", "")) : E("Version", int.Parse(Get("Version"), Inv)),
                climb ? E("version", int.Parse(Get("Version"), Inv)) : E("Nom_Etape", Get("Nom_Etape", "")),
                climb ? null : E("Type_Etape", int.Parse(Get("Type_Etape"), Inv)),
                E("D_Plus", (int)Math.Round(dplus)),
                E("Difficulte", int.Parse(Get("Difficulte"), Inv)),
                E("nb_Points", int.Parse(Get("nb_Points"), Inv)),
                E("Multiplicateur_Points", int.Parse(Get("Multiplicateur_Points"), Inv)),
                climb ? null : E("Circuit", 0),
                climb ? null : E("Distance_Totale", (int)Math.Round(length)),
                E("Distance_Off", (int)Math.Round(length)),
                climb ? null : E("Nb_tour", 1),
                E("nb_Segment", n),
                climb ? null : E("nb_Stage", 1),
                climb ? null : E("NB_Terrains", tiles.Count),
                climb ? null : A("T_x", tiles.Select(t => (float)t.x)),
                climb ? null : A("T_z", tiles.Select(t => (float)t.z)),
                A("Pourcent", slopes),
                climb ? null : A("type_segment", slopes.Select(Kind)),
                climb ? null : A("Fin_Der_Cote", new[] { lastClimbEnd }),
                A("altitude", Ys(starts)),
                E("LAT", lat0), E("LON", lon0), E("ALTI", Alt(0)), E("Hemisphere", lat0 >= 0 ? "N" : "S"),
                E("UTM_Zone", (int)Math.Floor((lon0 + 180) / 6) + 1),
                // geographic position of each segment start, the first waypoint lying at LAT/LON
                A("longitude", starts.Select(d => Math.Round(lon0 + (At(d).x - px[0]) / (111320 * Math.Cos(lat0 * Math.PI / 180)), 7))),
                A("lattitude", starts.Select(d => Math.Round(lat0 + (At(d).z - pz[0]) / 111320, 7))),
                climb ? null : A("time", new string[0]),
                climb ? null : A("power", new int[0]),
                A("waypoint_x", Xs(route)), A("waypoint_y", Ys(route)), A("waypoint_z", Zs(route)),
                A("waypoint_STRAVA_x", Xs(strava)), A("waypoint_STRAVA_y", Ys(strava)), A("waypoint_STRAVA_z", Zs(strava)),
                A("waypoint_CG_x", trees.Select(t => Math.Round(t.x, 2))), A("waypoint_CG_y", trees.Select(t => Math.Round(t.y, 2))),
                A("waypoint_CG_z", trees.Select(t => Math.Round(t.z, 2))),
                A("waypoint_WPT_x", Xs(starts)), A("waypoint_WPT_y", Ys(starts)), A("waypoint_WPT_z", Zs(starts)),
                climb ? null : E("Forest", int.Parse(Get("Forest", "1"), Inv)),
                climb ? null : E("Grass", int.Parse(Get("Grass", "1"), Inv)),
                E("xRes", 1000), E("zRes", 1000), E("yRes", YRes));
            var root = new XElement("ArrayOf" + type,
                new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"), item);
            using (var ms = new MemoryStream())
            {
                using (var w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                    new XDocument(root).Save(w);
                return ms.ToArray();
            }
        }

        /// <summary>A 160 x 90 picture of the elevation profile (sky above, ground below).</summary>
        public byte[] Png()
        {
            const int w = 160, h = 90;
            double lo = profA.Min() - 20, hi = profA.Max() + 20;
            var raw = new byte[h * (w * 3 + 1)];   // each row: filter byte 0, then RGB
            for (int x = 0; x < w; x++)
            {
                int top = (int)((hi - Alt(x * length / (w - 1))) / (hi - lo) * (h - 1));
                for (int y = 0; y < h; y++)
                {
                    int i = y * (w * 3 + 1) + 1 + x * 3;
                    bool ground = y >= top;
                    raw[i] = (byte)(ground ? 70 : 150); raw[i + 1] = (byte)(ground ? 140 : 200); raw[i + 2] = (byte)(ground ? 60 : 240);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", Be(w).Concat(Be(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());   // 8-bit RGB
            var z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x9C);
            using (var d = new DeflateStream(z, CompressionMode.Compress, true)) d.Write(raw, 0, raw.Length);
            uint a = 1, b = 0;
            foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
            z.Write(Be((int)((b << 16) | a)), 0, 4);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte v in body)
            {
                crc ^= v;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(Be(data.Length), 0, 4);
            s.Write(body, 0, body.Length);
            s.Write(Be((int)~crc), 0, 4);
        }
    }
}
