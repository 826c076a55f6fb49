/*
 * Shared base for the caliper location steps: it turns a hovered candidate into a pending pad
 * point on the caliper toy and remembers the toy that point came from, so that a subclass can
 * commit both on click. GetReferenceAndPointToyFromSelection checks candidates by kind in a fixed
 * order and builds a reference point with a normal. For the second pad, that point is then moved
 * onto the caliper's nominal line: to the nearest surface crossing when the source is a CAD toy,
 * otherwise by plain projection. OnBegin creates the crossing cache the hover path reads, so
 * hovering must come after OnBegin; OnCleanup clears the preview.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting.Steps.Caliper
{
    public abstract partial class AddCaliperLocationStepBase : SelectionStep
    {
        /// <summary>
        /// The caliper whose pending points and buckets this step changes; subclasses read it too.
        /// </summary>
        protected ToyHolder<CaliperFeatureToy> _caliperHolder;
        /// <summary>
        /// Chooses between the pending start point (first pad) and the pending end point (second
        /// pad).
        /// </summary>
        protected bool _firstPad;
        /// <summary>
        /// Set by GenerateHoverGraphics and nulled by ClearHoverGraphics; subclasses read it when a
        /// click commits the preview.
        /// </summary>
        protected Toy _pendingReferenceToy;
        /// <summary>
        /// Keyed only by the CAD toy, so the first line scanned for a toy is the one whose
        /// crossings are reused for the rest of the step.
        /// </summary>
        private Dictionary<CADToy, List<NVector3>> _cadIntersectionCache;

        public AddCaliperLocationStepBase(IFacade facade, ToyHolder<CaliperFeatureToy> caliperHolder, bool firstPad, Func<string> promptText)
            : base(facade, promptText)
        {
            _caliperHolder = caliperHolder;
            _firstPad = firstPad;
        }

        /// <summary>
        /// Only the first selection of the first matching kind is used, so branch order sets
        /// priority: a list holding both a cloud selection and a point toy view model yields the
        /// cloud point. Returns (null, null) when nothing usable is found, and the spline branch
        /// leaves both null when its projection fails.
        /// </summary>
        private (Toy referenceToy, PointToy pointToy) GetReferenceAndPointToyFromSelection(IFacade facade, List<object> selectedObjects, NVector3 lastMousePoint)
        {
            Toy referenceToy = null;
            PointToy pointToy = null;

            var cadSelections = selectedObjects.OfType<CadComponentSelection>().ToList();
            if (cadSelections.Any())
            {
                // CAD picks use the point and normal that the selection already carries on the
                // model.
                referenceToy = (CADToy)cadSelections.First().Toy;
                var cadSelection = cadSelections.First();
                pointToy = new PointToy
                {
                    Point = cadSelection.ComponentInfo.SelectedPointOnModel,
                    Normal = cadSelection.ComponentInfo.SelectedNormalOnModel,
                    Name = Localization.PromptingStrings.Reference_Point
                };
            }
            else if (selectedObjects.OfType<MeshSelection>().Any())
            {
                var sel = selectedObjects.OfType<MeshSelection>().First();
                referenceToy = sel.Toy;
                pointToy = new PointToy
                {
                    Point = sel.SelectedPoint,
                    Normal = sel.SelectedPointNormal,
                    Name = Localization.PromptingStrings.Reference_Point
                };
            }
            else if (selectedObjects.OfType<CrossSectionCutToySplineSelection>().Any())
            {
                var splineSelection = selectedObjects.OfType<CrossSectionCutToySplineSelection>().First();
                // The point on the cut curve closest to the selection is projected onto the CAD
                // nominals of the parent analysis; the first result gives the reference toy.
                var nominalToys = splineSelection.CutToy.GetParentCrossSectionAnalysis().GetInputNominals().OfType<CADToy>().ToList();
                var plane = splineSelection.CutToy.PlaneToyObject;
                var projectionTask = new ProjectionTask(nominalToys);
                if (projectionTask.ProjectPoint(splineSelection.ClosestPointOnCurveToSelection, NVector3f.Invalid))
                {
                    var result = projectionTask.Results.First();
                    referenceToy = (Toy)projectionTask.GetObjectProjectedTo(result);
                    // The surface normal is adjusted against the cut plane before it is stored.
                    var normal = CaliperFeatureToy.AdjustNormalForCutPlane(result.ProjectedPoint, result.Normal, plane);
                    pointToy = new PointToy
                    {
                        Point = result.ProjectedPoint,
                        Normal = normal,
                        Name = Localization.PromptingStrings.Reference_Point
                    };
                }
            }
            else if (selectedObjects.OfType<CloudSelection>().Any())
            {
                var cloudSelection = selectedObjects.OfType<CloudSelection>().First();
                pointToy = new PointToy { Point = cloudSelection.SelectedPoint, Normal = cloudSelection.SelectedPointNormal, Name = Localization.PromptingStrings.Reference_Point };
                referenceToy = cloudSelection.Toy;
            }
            else if (selectedObjects.OfType<PointToyViewModel>().Any())
            {
                // A new point toy is built rather than reusing the picked one, so the original
                // keeps its name and position.
                var originalPointToy = (PointToy)selectedObjects.OfType<PointToyViewModel>().First().Toy;
                pointToy = new PointToy
                {
                    Point = originalPointToy.Point,
                    Normal = originalPointToy.Normal,
                    Name = Localization.PromptingStrings.Reference_Point,
                };
                referenceToy = originalPointToy.GetPointGroup(); //A point toy is only loose, not locked, unless it is part of a point group.
            }
            else
            {
                //Find the first toy viewmodel that has a geom in the selected objects, and project to it.
                var geomLockable = selectedObjects.OfType<IToyViewModel>().Select(tvm => tvm.GetToy()).OfType<IProjectionTarget>().FirstOrDefault();
                if (geomLockable == null)
                {
                    return (null, null);
                }
                // The target is projected from the last mouse point, not from a point carried by
                // the selection.
                var projectedResult = geomLockable.ProjectPoint(lastMousePoint, NVector3f.Invalid);
                if (projectedResult == null)
                {
                    return (null, null);
                }
                pointToy = new PointToy { Point = projectedResult.point, Normal = projectedResult.normal, Name = Localization.PromptingStrings.Reference_Point };
                referenceToy = (Toy)geomLockable;
            }
            return (referenceToy, pointToy);
        }

        /// <summary>
        /// Shows the point the hovered item gives as the pending pad of the caliper; for the second
        /// pad the point is first moved onto the caliper line. Nothing usable clears the preview.
        /// </summary>
        protected void GenerateHoverGraphics(List<object> candidates, NVector3 lastMousePoint)
        {
            var (referenceToy, pointToy) = GetReferenceAndPointToyFromSelection(Facade, candidates, lastMousePoint);
            if (pointToy == null)
            {
                ClearHoverGraphics();
                return;
            }

            // Set before projecting, because ProjectPointToRayTargetIntersection reads it to
            // decide whether to use CAD crossings.
            _pendingReferenceToy = referenceToy;
            var caliperToy = _caliperHolder.Toy.GetCaliperToy();
            if (!_firstPad)
            {
                // The return value is ignored; with no nominal line the point keeps its
                // unprojected position.
                ProjectPointToRayTargetIntersection(pointToy, caliperToy.Nominal);
            }
            var pending = new PointGeometry(pointToy.Point, pointToy.Normal);
            if (_firstPad)
            {
                caliperToy.PendingStartPoint = pending;
            }
            else
            {
                caliperToy.PendingEndPoint = pending;
            }
            // Redraws only the caliper's view model so the pending point appears.
            Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.ViewModelForToy(caliperToy).Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }

        /// <summary>
        /// Points where the line crosses the CAD surfaces, found by stepping along the line through
        /// the model's box and bisecting each change of side; kept per CAD toy for the step.
        /// </summary>
        private List<NVector3> GetCadIntersectionPoints(Line line, CADToy cadToy)
        {
            // Empty results are cached as well, so a CAD toy with no crossings is not scanned
            // again.
            if (_cadIntersectionCache.TryGetValue(cadToy, out var cached))
            {
                return cached;
            }

            var result = new List<NVector3>();
            // Without a bounding box the empty list is cached and returned.
            var box = cadToy.GetOrComputeModelBoundingBox();
            if (box != null)
            {
                var origin = line.GetOrigin();
                var axis = line.GetAxis();
                // Example: a box from (0,0,0) to (3,4,0) has a diagonal of 5 and a center at
                // (1.5,2,0); with the origin at (1.5,2,10) that center is 10 away, so reach is 15
                // and t runs from -15 to 15 in 200 steps of 0.15.
                double reach = box.max.Distance(box.min) + origin.Distance((box.min + box.max) * 0.5);
                const int steps = 200;
                double Side(double t)
                {
                    var p = origin + axis * t;
                    var proj = cadToy.ProjectPoint(p, NVector3f.Invalid);
                    // Signed offset from the projected surface point along its normal; a failed
                    // projection or an invalid normal gives NaN, which cannot start a bracket.
                    return proj == null || !proj.normal.IsValid() ? double.NaN : (p - proj.point).Dot(proj.normal);
                }

                double prevT = -reach, prev = Side(prevT);
                for (int i = 1; i <= steps; i++)
                {
                    double t = -reach + 2 * reach * i / steps, cur = Side(t);
                    // A bracket needs two valid neighbouring samples with different signs;
                    // Math.Sign of an exact zero is 0, so a zero sample counts as a change against
                    // either sign.
                    if (!double.IsNaN(prev) && !double.IsNaN(cur) && Math.Sign(prev) != Math.Sign(cur))
                    {
                        double lo = prevT, hi = t, loSide = prev;
                        // Thirty halvings shrink the bracket by about 10^9, so a 0.15 step narrows
                        // to about 1.4e-10. A NaN midpoint moves the low end.
                        for (int k = 0; k < 30; k++)
                        {
                            double mid = (lo + hi) / 2, midSide = Side(mid);
                            if (double.IsNaN(midSide) || Math.Sign(midSide) == Math.Sign(loSide))
                            {
                                lo = mid;
                                loSide = midSide;
                            }
                            else
                            {
                                hi = mid;
                            }
                        }
                        var hit = origin + axis * ((lo + hi) / 2);
                        // A side change away from the surface (an edge of a face) is not a crossing.
                        var onSurface = cadToy.ProjectPoint(hit, NVector3f.Invalid);
                        // The tolerance scales with reach: with reach 15, the hit must lie within
                        // 0.015 of the surface.
                        if (onSurface != null && onSurface.point.Distance(hit) < 1e-3 * reach)
                        {
                            result.Add(hit);
                        }
                    }
                    // The current sample becomes the left end of the next interval, whether or not
                    // a crossing was found.
                    prevT = t;
                    prev = cur;
                }
            }

            _cadIntersectionCache[cadToy] = result;
            return result;
        }

        protected void ClearHoverGraphics()
        {
            // Only this pad's pending point is cleared; the other pad's pending point is left as
            // it is.
            _pendingReferenceToy = null;
            var caliperToy = _caliperHolder.Toy.GetCaliperToy();
            if (_firstPad)
            {
                caliperToy.PendingStartPoint = null;
            }
            else
            {
                caliperToy.PendingEndPoint = null;
            }
            Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.ViewModelForToy(caliperToy).Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }

        protected override void OnBegin()
        {
            base.OnBegin();
            // A fresh cache per run means crossings from an earlier run of the step are never
            // reused.
            _cadIntersectionCache = new Dictionary<CADToy, List<NVector3>>();
        }

        protected override void OnCleanup()
        {
            // Clearing here keeps a stale pending point from staying on the caliper toy after the
            // step ends.
            ClearHoverGraphics();
            base.OnCleanup();
        }

        /// <returns>Whether setting succeeded. Fails only without a caliper line; otherwise falls back to projecting the point onto the line.</returns>
        private bool ProjectPointToRayTargetIntersection(PointToy point, Line caliperLine)
        {
            if (caliperLine == null)
                return false;

            // Only a CAD reference snaps to a surface crossing; other sources go straight to the
            // projection at the end.
            if (_pendingReferenceToy is CADToy cadToy)
            {
                var intersections = GetCadIntersectionPoints(caliperLine, cadToy);
                if (intersections.Any())
                {
                    // Picks the crossing nearest the hovered point: crossings 2 and 5 away from it
                    // give the one at 2.
                    double shortestDistance = double.MaxValue;
                    NVector3 shortestIntercept = NVector3.Invalid;
                    foreach (var intersection in intersections)
                    {
                        var distance = intersection.Distance(point.Point);
                        if (distance < shortestDistance)
                        {
                            shortestDistance = distance;
                            shortestIntercept = intersection;
                        }
                    }
                    // Guards the NVector3.Invalid start value in case no distance was smaller than
                    // double.MaxValue.
                    if (shortestIntercept.IsValid())
                    {
                        point.Point = shortestIntercept;
                        // The normal is taken from a fresh projection at the crossing, not kept
                        // from the hovered point.
                        point.Normal = cadToy.ProjectPoint(shortestIntercept, NVector3f.Invalid).normal;
                        return true;
                    }
                }
            }
            // Reached for non-CAD sources and for CAD toys with no crossing on the line.
            point.Point = caliperLine.ProjectPointToLine(point.Point);
            return true;
        }
    }
}
