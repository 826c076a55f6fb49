using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GARSALIA.Core
{
    /// <summary>
    /// Frame mapping and point-spread helpers for lists of points and directions.
    /// </summary>
    public static class NVectorListExtensions
    {
        #region Frame mapping

        /// <summary>Points given in the frame, expressed in world; a new list (computed in parallel when asked).</summary>
        public static List<NVector3> MapPointsToWorld(this List<NVector3> points, NTransform frame, bool parallel = true) =>
            Map(points, p => frame.TransformPoint(p), parallel);

        public static List<NVector3> MapPointsFromWorld(this List<NVector3> points, NTransform frame, bool parallel = true) =>
            MapPointsToWorld(points, frame.Inverse(), parallel);

        /// <summary>Points scaled about the origin; a new list (computed in parallel when asked).</summary>
        public static List<NVector3> ScalePoints(this List<NVector3> points, double scale, bool parallel = true) =>
            Map(points, p => p.ScalePoint(scale), parallel);

        /// <summary>Directions given in the frame, expressed in world: rotated, never shifted.</summary>
        public static List<NVector3f> MapDirectionsToWorld(this List<NVector3f> directions, NTransform frame, bool parallel = true) =>
            Map(directions, d => frame.MultiplyRot(d), parallel);

        public static List<NVector3f> MapDirectionsFromWorld(this List<NVector3f> directions, NTransform frame, bool parallel = true) =>
            MapDirectionsToWorld(directions, frame.Inverse(), parallel);

        public static List<NVector3> MapDirectionsToWorld(this List<NVector3> directions, NTransform frame, bool parallel = true) =>
            Map(directions, d => frame.MultiplyRot(d), parallel);

        /// <summary>Points given in frame <paramref name="from"/>, expressed in frame <paramref name="to"/>.</summary>
        public static List<NVector3> MapPointsFromFrameToFrame(this List<NVector3> points, NTransform from, NTransform to, bool parallel = true) =>
            MapPointsToWorld(points, to.Inverse() * from, parallel);

        public static List<NVector3f> MapDirectionsFromFrameToFrame(this List<NVector3f> directions, NTransform from, NTransform to, bool parallel = true) =>
            MapDirectionsToWorld(directions, to.Inverse() * from, parallel);

        /// <summary>The directions pointing the other way; a new list.</summary>
        public static List<NVector3f> ReverseDirections(this List<NVector3f> directions) =>
            directions.Select(d => d.Reverse()).ToList();

        /// <summary>Points moved by the transform: in place (the same list returned) or into a new list.</summary>
        public static List<NVector3> TransformPoints(this List<NVector3> points, NTransform transform, bool transformInPlace = true)
        {
            var result = transformInPlace ? points : new List<NVector3>(points);
            for (int i = 0; i < result.Count; i++)
                result[i] = transform.TransformPoint(result[i]);
            return result;
        }

        /// <summary>Directions rotated by the transform and kept of unit length (any scale dropped).</summary>
        public static List<NVector3f> TransformDirections(this List<NVector3f> directions, NTransform transform, bool transformInPlace = true)
        {
            var result = transformInPlace ? directions : new List<NVector3f>(directions);
            for (int i = 0; i < result.Count; i++)
                result[i] = transform.MultiplyRot(result[i]).Normalize();
            return result;
        }

        private static List<T> Map<T>(List<T> items, Func<T, T> map, bool parallel)
        {
            if (items == null)
                return null;
            var result = new T[items.Count];
            if (parallel)
                Parallel.For(0, items.Count, i => result[i] = map(items[i]));
            else
                for (int i = 0; i < items.Count; i++)
                    result[i] = map(items[i]);
            return result.ToList();
        }

        #endregion

        #region Farthest points

        /// <summary>The point farthest from the given one; false for an empty list.</summary>
        public static bool FindFarthestPoint(this List<NVector3> points, NVector3 from, out int index)
        {
            index = -1;
            double best = -1;
            for (int i = 0; i < points.Count; i++)
            {
                double d = (points[i] - from).LengthSquared();
                if (d > best)
                {
                    best = d;
                    index = i;
                }
            }
            return index >= 0;
        }

        /// <summary>Two points spanning the list: the one farthest from the centroid, then the one farthest from it.</summary>
        public static bool Find2FarthestPoints(this List<NVector3> points, out int from, out int to)
        {
            to = -1;
            if (points.Count < 2 || !points.FindFarthestPoint(points.Avg(), out from))
            {
                from = -1;
                return false;
            }
            return points.FindFarthestPoint(points[from], out to) && to != from;
        }

        /// <summary>Two spanning points and the point farthest from the line through them, e.g. to build a frame.</summary>
        public static bool Find3FarthestPoints(this List<NVector3> points, out int first, out int second, out int third)
        {
            third = -1;
            if (!Find2FarthestPoints(points, out first, out second))
                return false;
            var axis = (points[second] - points[first]).Normalize();
            double best = 0;
            for (int i = 0; i < points.Count; i++)
            {
                double d = (points[i] - points[first]).Cross(axis).LengthSquared();
                if (d > best)
                {
                    best = d;
                    third = i;
                }
            }
            return third >= 0;
        }

        /// <summary>The two spanning points, or none when there are not two.</summary>
        public static List<NVector3> Find2FarthestPoints(this List<NVector3> points) =>
            points.Find2FarthestPoints(out int a, out int b) ? new List<NVector3> { points[a], points[b] } : new List<NVector3>();

        /// <summary>The three points of <see cref="Find3FarthestPoints(List{NVector3}, out int, out int, out int)"/>, or fewer when there are none.</summary>
        public static List<NVector3> Find3FarthestPoints(this List<NVector3> points) =>
            points.Find3FarthestPoints(out int a, out int b, out int c) ? new List<NVector3> { points[a], points[b], points[c] } : new List<NVector3>();

        /// <summary>Up to count points spread over the list: each next one is the farthest from those already taken.</summary>
        public static bool FindFarthestPoints(this List<NVector3> points, int count, out List<NVector3> farthest)
        {
            farthest = new List<NVector3>();
            if (points.Count < count || !Find2FarthestPoints(points, out int a, out int b))
                return false;
            farthest.Add(points[a]);
            farthest.Add(points[b]);
            var distance = points.Select(p => Math.Min((p - points[a]).LengthSquared(), (p - points[b]).LengthSquared())).ToArray();
            while (farthest.Count < count)
            {
                int next = Array.IndexOf(distance, distance.Max());
                farthest.Add(points[next]);
                for (int i = 0; i < points.Count; i++)
                    distance[i] = Math.Min(distance[i], (points[i] - points[next]).LengthSquared());
            }
            return true;
        }

        public static List<NVector3> FindFarthestPointsOrAll(this List<NVector3> points, int count) =>
            points.Count > count && points.FindFarthestPoints(count, out var farthest) ? farthest : points.ToList();

        /// <summary>The largest distance between any two of the points; null for fewer than two.</summary>
        public static double? FindMaxDistanceBetweenPoints(this List<NVector3> points)
        {
            if (points == null || points.Count < 2)
                return null;
            double best = 0;
            for (int i = 0; i < points.Count; i++)
                for (int j = i + 1; j < points.Count; j++)
                    best = Math.Max(best, (points[i] - points[j]).LengthSquared());
            return Math.Sqrt(best);
        }

        #endregion

        /// <summary>Thins the list in place to at most max points, evenly spaced, dropping the same entries of the companion list.</summary>
        public static void GetLimitedSubsetWithCompanionList<T>(this List<NVector3> points, List<T> companion, int max)
        {
            if (points.Count <= max || max <= 0)
                return;
            var keep = Enumerable.Range(0, max).Select(i => (int)((long)i * points.Count / max)).ToList();
            var kept = keep.Select(i => points[i]).ToList();
            points.Clear();
            points.AddRange(kept);
            if (companion == null)
                return;
            var keptCompanion = keep.Where(i => i < companion.Count).Select(i => companion[i]).ToList();
            companion.Clear();
            companion.AddRange(keptCompanion);
        }

        /// <summary>Index of the point nearest to <paramref name="target"/> and its distance; -1 for an empty list.</summary>
        public static int FindClosestPoint(this List<NVector3> points, NVector3 target, out double distance)
        {
            int index = -1;
            double best = double.MaxValue;
            for (int i = 0; i < points.Count; i++)
            {
                double d = (points[i] - target).LengthSquared();
                if (d < best)
                {
                    best = d;
                    index = i;
                }
            }
            distance = index < 0 ? double.NaN : Math.Sqrt(best);
            return index;
        }

        /// <summary>The smallest and the largest x, y and z over the points.</summary>
        public static void GetMinMaxComponents(this IEnumerable<NVector3> points, out NVector3 min, out NVector3 max)
        {
            min = new NVector3(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new NVector3(double.MinValue, double.MinValue, double.MinValue);
            foreach (var p in points)
            {
                min = new NVector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new NVector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }
}
