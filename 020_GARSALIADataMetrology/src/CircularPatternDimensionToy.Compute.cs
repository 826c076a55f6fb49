/*
 * Measures the angles of a circular pattern of features about a centre, on the nominal and actual
 * sides separately. Compute reads the feature and origin items and takes the origin from its input
 * or from the pattern. It builds a world-to-pattern frame per side with MakeWorldToPatternFrame,
 * turns each item into cylindrical coordinates in that frame and orders the items by angle from
 * the first. It then records the angles through AddAngle and draws arcs through MakeArc.
 * PatternResults is swapped whole under a lock; an error stores an empty result set.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    public partial class CircularPatternDimensionToy
    {
        /// <summary>
        /// Angles of the pattern features about the pattern origin (the origin input, else a circle fitted to the
        /// features), sorted from the first feature. Fills the angular outputs, the angle and radius results, and with
        /// CloseCircle the angle from the last feature back to the first.
        /// </summary>
        public string Compute(ComputeInformation computeInfo)
        {
            _computeAfterLoad = false;
            List<DimItem> items = ExtractDimensionItemsFromInput(GetChildrenAndDrillPatterns(GetFeaturesBucketOrAdd()), out bool invalidItems);
            List<DimItem> originItems = ExtractDimensionItemsFromInput(GetOriginBucketOrAdd().GetChildToysAndDrillContainers(), out bool invalidOrigin);
            var results = new CircularPatternResults();
            // Invalid inputs, including more than one origin, are reported ahead of having fewer
            // than two features.
            string error = invalidItems || invalidOrigin || originItems.Count > 1 ? Strings.Invalid_inputs
                : items.Count < 2 ? Strings.Angle_dimensions_require_two_or_more_inputs : null;

            NVector3 nomOrigin = NVector3.Invalid, actOrigin = NVector3.Invalid;
            if (error == null)
            {
                if (originItems.Count == 1)
                {
                    nomOrigin = originItems[0].Nominal?.GetReduciblePoint() ?? NVector3.Invalid;
                    actOrigin = originItems[0].Actual?.GetReduciblePoint() ?? NVector3.Invalid;
                }
                else
                    (nomOrigin, actOrigin) = ComputeOriginFromPattern(items);
                // One valid side is enough to go on; the other side then gets a null frame, and
                // MakeArc gives no arc for it.
                if (!actOrigin.IsValid() && !nomOrigin.IsValid())
                    error = Strings.Cannot_Calculate_Pattern_Center;
            }

            if (error != null)
            {
                // Failure still replaces the results with the empty set, so the last successful
                // results are not left in place.
                lock (PatternResults)
                    PatternResults = results;
                InvalidComputationReason = error;
                Dirty = false;
                return error;
            }

            NTransform worldToNom = MakeWorldToPatternFrame(nomOrigin, originItems.FirstOrDefault()?.Nominal, items.Select(i => i.Nominal));
            NTransform worldToAct = MakeWorldToPatternFrame(actOrigin, originItems.FirstOrDefault()?.Actual, items.Select(i => i.Actual));
            foreach (DimItem item in items)
                item.ComputeCylindricRepresentation(worldToNom, worldToAct);

            // Theta takes the actual angle and falls back to the nominal; an item with neither
            // counts as 0 degrees.
            double firstTheta = Theta(items[0]) ?? 0;
            foreach (DimItem item in items)
                item.AngleFromFirst = Wrap((Theta(item) ?? 0) - firstTheta);
            items.Sort();

            UpdateAndInvalidateOutput(items, computeInfo.ToyRemover);

            // Average over nullable doubles skips the nulls and gives null when no item has that
            // side.
            double? Radius(Func<DimItem, NVectorCylindric> side) => items.Select(side).Where(c => c != null).Select(c => (double?)c.r).Average();
            double? actRadius = Radius(i => i.ActualCylindric), nomRadius = Radius(i => i.NominalCylindric);
            DimItem prev = items[0];
            for (int k = 1; k < items.Count; k++)
            {
                DimItem cur = items[k];
                AngularDimensionToy output = GetOutputDimension(prev.SourceToy, cur.SourceToy);
                // With absolute angles, each later arc gets a larger radius. At k = 3 the factor
                // is RadiusFactorForDimensions + 2 * RadiusGrowthFactor, so arcs that all start at
                // the first feature stay apart.
                double growth = RadiusFactorForDimensions + (RelativeAngleDimensions ? 0 : (k - 1) * RadiusGrowthFactor);
                var angles = AddAngle(results, prev, cur);
                if (output != null)
                {
                    output.Actual = MakeArc(worldToAct, prev.ActualCylindric, angles.actual, actRadius * growth);
                    output.Nominal = MakeArc(worldToNom, prev.NominalCylindric, angles.nominal, nomRadius * growth);
                    output.Valid = output.Actual != null;
                }
                // Relative mode measures each angle between neighbours; otherwise prev stays
                // items[0], and every angle is taken from the first feature.
                if (RelativeAngleDimensions)
                    prev = cur;
            }
            // The closing angle from the last feature back to the first is added only in relative
            // mode with three or more features.
            if (CloseCircle && RelativeAngleDimensions && items.Count > 2)
                AddAngle(results, items[items.Count - 1], items[0]);

            foreach (DimItem item in items)
                results.PatternPointsResults.Add(new CircularPatternPoints
                {
                    Name = item.Name,
                    Guids = item.GetGuids(),
                    Radius = item.ActualCylindric?.r,
                    NominalRadius = item.NominalCylindric?.r
                });
            results.PatternOrigin = actOrigin;
            results.NominalPatternOrigin = nomOrigin;
            lock (PatternResults)
                PatternResults = results;
            InvalidComputationReason = null;
            Dirty = false;
            return null;
        }

        /// <summary>
        /// C# % keeps the sign of the dividend, hence the added 360: -30 gives (-30 + 360) % 360 =
        /// 330, and 720 gives 0.
        /// </summary>
        private static double Wrap(double deg) => ((deg % 360) + 360) % 360;

        private static double? Theta(DimItem item) => item.ActualCylindric?.theta ?? item.NominalCylindric?.theta;

        /// <summary>Adds the angle from a to b, swept about the pattern axis, for each side that has both points.</summary>
        private static (double? actual, double? nominal) AddAngle(CircularPatternResults results, DimItem a, DimItem b)
        {
            // The angle is swept from a to b in the positive sense about the pattern Z; a at 300
            // and b at 30 gives Wrap(-270) = 90.
            double? act = a.ActualCylindric != null && b.ActualCylindric != null ? Wrap(b.ActualCylindric.theta - a.ActualCylindric.theta) : null;
            double? nom = a.NominalCylindric != null && b.NominalCylindric != null ? Wrap(b.NominalCylindric.theta - a.NominalCylindric.theta) : null;
            results.AngleResults.Add(new CircularPatternAngles { NameA = a.Name, NameB = b.Name, SourceA = a.SourceToy, SourceB = b.SourceToy, Angle = act, NominalAngle = nom });
            return (act, nom);
        }

        /// <summary>The arc about the pattern axis starting at the first point's direction; null without a side.</summary>
        private static DimensionArc MakeArc(NTransform worldToPattern, NVectorCylindric start, double? span, double? radius)
        {
            if (worldToPattern == null || start == null || !span.HasValue || !radius.HasValue)
                return null;
            NTransform patternToWorld = worldToPattern.Inverse();
            double t = start.theta * Math.PI / 180;
            var arc = new Arc { Radius = radius.Value, SpanDeg = span.Value };
            // Frame at the pattern origin, Z along the pattern axis, X along the start point's
            // direction mapped back to world, so the arc begins at the first point.
            arc.Frame = new NTransform(patternToWorld.GetTranslation(), patternToWorld.GetZAxis(), patternToWorld.MultiplyRot(new NVector3(Math.Cos(t), Math.Sin(t), 0)));
            return DimensionArc.CreateWithDefaultExtensionLines(arc);
        }

        /// <summary>
        /// World to a frame at the origin whose Z is the origin toy's direction, else the normal the feature points
        /// turn about (sum of the crosses of neighbouring radius vectors). Null without a valid origin or axis.
        /// </summary>
        private static NTransform MakeWorldToPatternFrame(NVector3 origin, IPointReducible originToy, IEnumerable<IPointReducible> features)
        {
            if (!origin.IsValid())
                return null;
            NVector3 axis = (originToy as IDirection)?.GetDirection() ?? NVector3.Invalid;
            // The computed normal is used when the origin toy gives no direction, or only a
            // zero-length one.
            if (!axis.IsValid() || axis.Length() < 1e-12)
            {
                // Radius vectors (1,0,0) then (0,1,0) give the cross (0,0,1). The axis sign, and
                // so the sense of every angle, follows the order the features come in, because
                // this runs before the items are sorted.
                var radii = features.Where(f => f != null).Select(f => f.GetReduciblePoint() - origin).ToList();
                axis = NVector3.Zero;
                for (int i = 0; i + 1 < radii.Count; i++)
                    axis += radii[i].Cross(radii[i + 1]);
                // Features in line with the origin, or opposite pairs whose crosses cancel, leave
                // no axis.
                if (axis.Length() < 1e-12)
                    return null;
            }
            // Inverting the frame at the origin with Z along the axis maps world points into
            // pattern coordinates.
            return new NTransform(origin, axis.Normalize()).Inverse();
        }
    }
}
