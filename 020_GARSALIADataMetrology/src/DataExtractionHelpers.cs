/*
 * Pulls geometry out of mixed toy collections. It can collect points from point-reducible toys,
 * map point-behaviour constructions to their actual points, split toys into nominal and actual
 * sets, and build axes from input buckets. ExtractAxisFromBucket runs the same private
 * ExtractAxisFromToys on the nominal bucket and then on the actual bucket. Each run gets its own
 * origin item and its own contributor set, and it adds to that set as a side effect. The
 * collection helpers return an empty result for null input instead of throwing.
 * GetNominalAndActualToys builds on GetConstructionsAndIndependentPhysicalToys, which delegates to
 * the generic GetConstructionsAndIndependantToys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
    public static class DataExtractionHelpers
    {
        /// <summary>
        /// Keeps every PointToy among the IPointReducible toys as it is. Any other reducible is
        /// reduced with GetReduciblePoint and wrapped in a new PointToy that carries the source's
        /// name. Reductions that fail IsValid are dropped without any error. Null input gives an
        /// empty set.
        /// </summary>
        public static HashSet<PointToy> ExtractPointsOrReduciblePoints(this IEnumerable<PhysicalToy>? inputToys)
        {
            var pointToysExtracted = new HashSet<PointToy>();
            if (inputToys == null)
            {
                return pointToysExtracted;
            }

            var pointsReduciblesOrWrappers = inputToys.GetSpecificToys<IPointReducible>();
            foreach ( var ptReducibleOrWrapper in pointsReduciblesOrWrappers )
            {
                if (ptReducibleOrWrapper is PointToy pointToy)
                {
                    pointToysExtracted.Add(pointToy);
                }
                else
                {
                    var reducedPtX = ptReducibleOrWrapper.GetReduciblePoint();
                    if (reducedPtX.IsValid())
                    {
                        pointToysExtracted.Add(new PointToy() { Name = ((Toy?)ptReducibleOrWrapper)?.Name, Point = reducedPtX });
                    }
                }
            }
            return pointToysExtracted;
        }

        /// <summary>
        /// Works the same way as ExtractPointsOrReduciblePoints, but fills a List instead of a
        /// HashSet. The points come out in the order GetSpecificToys yields them, and no entries
        /// are merged. Null input gives an empty list.
        /// </summary>
        public static List<PointToy> ExtractPointsOrReduciblePointsOrdered(List<Toy> orderedInputToys)
        {
            var pointToysExtracted = new List<PointToy>();
            if (orderedInputToys == null)
            {
                return pointToysExtracted;
            }

            var pointsReduciblesOrWrappers = orderedInputToys.GetSpecificToys<IPointReducible>();
            foreach (var ptReducibleOrWrapper in pointsReduciblesOrWrappers)
            {
                if (ptReducibleOrWrapper is PointToy pointToy)
                {
                    pointToysExtracted.Add(ptReducibleOrWrapper as PointToy);
                }
                else
                {
                    var reducedPtX = ptReducibleOrWrapper.GetReduciblePoint();
                    if (reducedPtX.IsValid())
                    {
                        pointToysExtracted.Add(new PointToy() { Name = ((Toy?)ptReducibleOrWrapper)?.Name, Point = reducedPtX });
                    }
                }
            }
            return pointToysExtracted;
        }

        /// <summary>
        /// Keys each point-behaviour construction by the PointToy that GetActual returns.
        /// Constructions whose actual is not a PointToy are skipped. Dictionary.Add throws if two
        /// constructions return the same PointToy.
        /// </summary>
        public static Dictionary<PointToy, GeometryConstruction> ExtractPointFeatures(ICollection<Toy>? inputToys)
        {
            var binaryIntersections = new Dictionary<PointToy, GeometryConstruction>();

            if (inputToys == null)
            {
                return binaryIntersections;
            }

            // Distinct stops a construction listed twice in the input from reaching Add a second
            // time with the same key.
            var pointFeatures = inputToys.OfType<GeometryConstruction>().Where(x => x.Behavior is PointBehavior).Distinct();
            foreach (var pointFeature in pointFeatures)
            {

                var pt = pointFeature.GetActual() as PointToy;
                if (pt != null)
                {
                    binaryIntersections.Add(pt, pointFeature);
                }
            }
            return binaryIntersections;
        }

        /// <summary>
        /// Both items start as empty objects. ExtractAxisFromBucket replaces them with what
        /// ExtractAxisFromToys returns, and that can be null.
        /// </summary>
        public class AxisExtractionResults
        {
            public AxisExtractionItem nominal = new AxisExtractionItem();
            public AxisExtractionItem actual = new AxisExtractionItem();
        }

        public class AxisExtractionItem
        {
            /// <summary>
            /// The frame of the extracted axis. In the transform case it is the only field set, and
            /// geometry stays null.
            /// </summary>
            public NTransform? axis;
            public GeometryBase? geometry;
        }

        /// <summary>
        /// If originResults is null, both sides get a null origin item. That turns off the
        /// origin-to-point case in ExtractAxisFromToys.
        /// </summary>
        public static AxisExtractionResults ExtractAxisFromBucket(InputBucketContents noms, InputBucketContents acts, OriginExtractionResults originResults, HashSet<INTransform>? nomContributors,
            HashSet<INTransform>? actContributors)
        {
            var results = new AxisExtractionResults();
            results.nominal = ExtractAxisFromToys(noms, originResults?.nominal, nomContributors);
            results.actual = ExtractAxisFromToys(acts, originResults?.actual, actContributors);
            return results;
        }

        /// <summary>
        /// Tries four cases in order: a single plane or line, two or more points fitted to a line,
        /// a single transform, and a single point joined to the origin. It returns null if any
        /// physical toy is invalid, if no case matches, or if the line fit fails.
        /// </summary>
        private static AxisExtractionItem ExtractAxisFromToys(InputBucketContents contents, OriginExtractionItem originItem, HashSet<INTransform>? contributors)
        {
            // Return null if there are invalid toys
            bool anyInvalid = contents.AllToys.OfType<PhysicalToy>().Any(toy => !toy.Valid);
            if (anyInvalid)
            {
                return null;
            }

            var axis = new AxisExtractionItem();

            // 1. Direct Geometry
            if (contents.AllToys.Count == 1 && (contents.AllToys[0] is PlaneToy || contents.AllToys[0] is LineToy))
            {
                var geoToy = (PhysicalToy)contents.AllToys[0];
                axis.geometry = geoToy.GetGeometry();
                contributors?.UnionWith(geoToy.GetContributors());

                axis.axis = axis.geometry?.Frame;
                // Returns null when the geometry is missing or has no frame, even though
                // contributors were already added.
                return axis.axis != null ? axis : null;
            }

            // 2. Direct points
            if (contents.PointReducibles.Count >= 2 && contents.AllToys.Count == contents.PointReducibles.Count)
            {
                var lineFit = new LineFit();
                foreach (var pt in contents.PointReducibles)
                {
                    if (pt is PhysicalToy ptToy)
                    {
                        contributors?.UnionWith(ptToy.GetContributors());
                    }
                    lineFit.points.Add(new FitPoint(pt.GetReduciblePoint()));
                }
                // Guess seeds the fit and RunFit refines it. If either returns false, control
                // falls through to the final return null.
                if (lineFit.Guess())
                {
                    if (lineFit.RunFit())
                    {
                        axis.geometry = (Line)lineFit.GetGeometryFromParams();
                        axis.axis = axis.geometry.Frame;
                        return axis;
                    }
                }
            }
            else
            {
                // 3. Transform
                if (contents.AllToys.Count == 1 && contents.Transforms.Count == 1)
                {
                    var transform = contents.Transforms[0];
                    if (transform is PhysicalToy transformStuff)
                    {
                        contributors?.UnionWith(transformStuff.GetContributors());
                    }

                    // NOTE: This is a TRANSFER axis, that does NOT extend from the origin.
                    axis.axis = new NTransform(transform.Transform);

                    return axis;
                }
                // 4. Origins - origin reference arm is given by a line between the origin and the point
                else if (contents.AllToys.Count == 1 && contents.PointReducibles.Count == 1 && originItem != null)
                {
                    var pt = contents.PointReducibles[0];

                    if (pt is PhysicalToy ptToy)
                    {
                        contributors?.UnionWith(ptToy.GetContributors());
                    }

                    axis.geometry = new Line(originItem.origin, pt.GetReduciblePoint());  // THIS IS A LINE - so you can't just set the frame equal to the things
                    axis.axis = axis.geometry.Frame;
                    return axis;
                }
            }
            return null;
        }

        /// <summary>
        /// Nominals come only from each construction's nominal or computed nominal. Actuals come
        /// from each construction's actual physical toy plus every independent physical toy. Null
        /// results are filtered out on both sides.
        /// </summary>
        public static (HashSet<PhysicalToy> Nominal, HashSet<PhysicalToy> Actual) GetNominalAndActualToys(this HashSet<Toy>? inputToys)
        {
            var (constructions, independentPhysToys) = GetConstructionsAndIndependentPhysicalToys(inputToys);

            var nominals = new HashSet<PhysicalToy>(constructions.Select(t => t.GetNominalOrComputedNominal()).Where(t => t != null)) ;
            var actuals = new HashSet<PhysicalToy>(constructions.Select(t => t.GetActualPhysicalToy()).Where(t => t != null)); // Taking computed nominal alone prevents nFitContributors from being assigned a value.

            if (independentPhysToys?.Any() == true)
            {
                actuals.UnionWith(independentPhysToys); // There don't appear to be any situations where an independent physToy should go on the nominal side, as the nominal side is always propagated from constructions.
            }

            return (nominals, actuals);
        }

        public static (HashSet<Construction> Constructions, HashSet<PhysicalToy> IndependentPhysicalToys) GetConstructionsAndIndependentPhysicalToys(this ICollection<Toy>? inputToys)
        {
            return inputToys.GetConstructionsAndIndependantToys<PhysicalToy>();
        }

        /// <summary>
        /// Makes two GetSpecificToys passes over the same input, one for Construction and one for
        /// T. The pair is returned unchanged.
        /// </summary>
        public static (HashSet<Construction> Constructions, HashSet<T> IndependentToys) GetConstructionsAndIndependantToys<T>(this ICollection<Toy>? inputToys)
        {
            var constructions = inputToys.GetSpecificToys<Construction>();
            var indepToys = inputToys.GetSpecificToys<T>();

            return (constructions, indepToys);
        }
    }
}
