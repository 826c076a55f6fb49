/*
 * Static helpers that prepare a GeometryFit and read its per-point errors back. The
 * PushDataIntoFit overloads fill fit.points from toys or from raw cloud arrays, optionally
 * projecting each point onto a plane. The two settings methods map planar and radial offset modes
 * onto the fit's flags. The GetErrorSet overloads turn per-point errors into an ErrorSet, with
 * separate radial and planar parts for circle and slot fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    public static class GeometryFitHelper
    {
        /// <summary>
        /// Replaces fit.points with a list sized to data and fills it in parallel; each iteration
        /// writes only its own index, so no locking is needed. Every item must also be a Toy,
        /// because its Name is read through a cast.
        /// </summary>
        public static void PushDataIntoFit(List<IPointReducible> data, GeometryFit fit, Plane projectionPlane = null)
        {
            fit.points = ListExtensions.CreateListWithSize<FitPoint>(data.Count);
            Parallel.For(0, fit.points.Count, i =>
            {
                var p = data[i];

                // get the first target point
                NVector3 ptTarget =  p.GetReduciblePoint();

                // if fitting to projected points, need to project target onto projection plane
                if(projectionPlane != null)
                {
                    ptTarget = projectionPlane.ProjectPointToPlane(ptTarget);
                }

                FitPoint pt = new FitPoint
                {
                    name = ((Toy)p).Name,
                    sourceEntity = p,
                    pt = ptTarget,
                };

                // Only PointToy sources supply offsets and probing, approach and instrument
                // directions; other sources leave those FitPoint fields at their defaults.
                if (p is PointToy)
                {
                    pt.offset = (p as PointToy).GetTargetOffsets().Offset;
                    pt.offsetRadial = (p as PointToy).GetTargetOffsets().OffsetRadial;
                    pt.probingDir = (p as PointToy).GetProbingDirection();
                    pt.approachDir = (p as PointToy).GetApproachDirection();
                    pt.instrumentDir = (p as PointToy).GetInstrumentDirection();
                }

                fit.points[i] = pt;
            });
        }
        /// <summary>
        /// planarOffsets and radialOffsets must hold at least as many entries as cldPts, since all
        /// three are indexed by the same i. dirs may be null, but if given it must be as long.
        /// </summary>
        public static void PushDataIntoFit(GeometryFit fit, IList<NVector3> cldPts, IList<NVector3f> dirs, IList<double> planarOffsets, IList<double> radialOffsets, Plane projectionPlane = null)
        {
            // put points into fit
            fit.points = ListExtensions.CreateListWithSize<FitPoint>(cldPts.Count);

            // put the points into the geo fit class
            Parallel.For(0, cldPts.Count, i =>
            {
                // Fit points made here carry no name or source entity, so errors read back by
                // GetErrorSet have neither. Each supplied direction is stored reversed as the
                // probing direction.
                var pt = cldPts[i];

                // if fitting to projected points, need to project target onto projection plane
                if(projectionPlane != null)
                {
                    pt = projectionPlane.ProjectPointToPlane(pt);
                }

                // create fit point
                var fitPt = new FitPoint(pt)
                {
                    // if no direction is provided, direction will be invalid
                    probingDir = dirs?[i].Reverse().ToNVector3() ?? NVector3.Invalid,
                    offset = planarOffsets[i],
                    offsetRadial = radialOffsets[i],
                };

                fit.points[i] = fitPt;
            });
        }

        /// <summary>
        /// Does nothing when the settings object is null or the fit is not a PlanarGeometryFit.
        /// </summary>
        public static void PushPlanarSettingsIntoFit(GeometryPlanarSettings planarSet, GeometryFit fit)
        {
            // no planar settings or not planar fit, no need to push
            if (planarSet == null || !(fit is PlanarGeometryFit))
            {
                return;
            }

            PlanarGeometryFit pFit = (PlanarGeometryFit)fit;

            // reset planar settings unless otherwise specified
            pFit.IgnorePlanarOffset = false;
            
            // IgnorePlanarOffset is cleared first so that only Ignore mode turns it on. Auto
            // measures on the positive normal side, ReverseOffset and None on the negative side,
            // and Ignore leaves MeasuredOnPositiveNormalSide untouched. ReverseFinalPlaneNormal is
            // set in every mode.
            if (planarSet.PlanarOffsetMode == GeometryPlanarSettings.Mode.Ignore)
            {
                pFit.IgnorePlanarOffset = true;
            }
            else if (planarSet.PlanarOffsetMode == GeometryPlanarSettings.Mode.Auto)
            { 
                // measure along oriented normal by default 
                pFit.MeasuredOnPositiveNormalSide = true;
            }
            else
            {
                pFit.MeasuredOnPositiveNormalSide = false;
            }

            // reverse the direction after the fit has determined it
            pFit.ReverseFinalPlaneNormal = planarSet.ReverseDirection;
        }
        
        /// <summary>
        /// Works on any GeometryFit; a null settings object or fit leaves everything unchanged.
        /// </summary>
        public static void PushRadialSettingsIntoFit(GeometryRadialSettings radialSet, GeometryFit fit)
        {
            if (radialSet == null || fit == null) 
            {
                return;
            }

            // IgnoreOffset is reset first so that only Ignore mode turns it on. Auto lets the fit
            // decide the side, Inside and Outside switch that off and set MeasuredOutside, and
            // Ignore leaves SetMeasuredOutsideAutomatically as it was.
            fit.IgnoreOffset = false;
	
            if (radialSet.RadialOffsetMode == GeometryRadialSettings.OffsetMode.Auto)
            {
                fit.SetMeasuredOutsideAutomatically = true;
            }
            else if (radialSet.RadialOffsetMode == GeometryRadialSettings.OffsetMode.Ignore)
            {
                fit.IgnoreOffset = true;
            }
            else 
            {
                fit.SetMeasuredOutsideAutomatically = false;
                fit.MeasuredOutside = (radialSet.RadialOffsetMode == GeometryRadialSettings.OffsetMode.Outside);
            }
	
            // Reset to null, which only Inward (true) or Outward (false) replaces.
            fit.InwardPositiveNormalOverride = null;

            if (radialSet.RadialSurfaceDirection == GeometryRadialSettings.SurfaceDirection.Inward)
            {
                fit.InwardPositiveNormalOverride = true;
            }
            else if (radialSet.RadialSurfaceDirection == GeometryRadialSettings.SurfaceDirection.Outward)
            {
                fit.InwardPositiveNormalOverride = false;
            }
            // else leave it as auto-determine based on direction vectors
        }

        /// <summary>
        /// Creates one ErrorItem per fit point, in point order. For circle and slot fits each item
        /// is an ErrorItemRadialPlanar that keeps the radial and planar errors beside Value.
        /// </summary>
        public static ErrorSet GetErrorSet(GeometryFit fit)
        {
            bool isCircleOrSlotFit = fit is CircleFit || fit is SlotFit;

            var errorSet = new ErrorSet();
            foreach(var fitPt in fit.points)
            {
                ErrorItem error;
               
                // for circles, save the planar and radial seperately
                if(isCircleOrSlotFit)
                {
                    error = new ErrorItemRadialPlanar
                    {
                        Name = fitPt.name,
                        SourceEntity = fitPt.sourceEntity,
                        Value = fitPt.error,
                        Radial = fitPt.errorRadial,
                        Planar = fitPt.errorPlanar,
                    };
                }
                else
                {
                    error = new ErrorItem
                    {
                        Name = fitPt.name,
                        SourceEntity = fitPt.sourceEntity,
                        Value = fitPt.error,
                    };
                }
                
                errorSet.ErrorList.Add(error);
            }

            return errorSet;
        }

        /// <summary>
        /// Returns null for a null or empty list; otherwise each value becomes an ErrorItem with
        /// only Value set, in the same order.
        /// </summary>
        public static ErrorSet GetErrorSet(IList<double> errors)
        {
            if(errors == null || !errors.Any())
            {
                return null;
            }

            var errorSet = new ErrorSet();
            errorSet.ErrorList.ReplaceWith(errors.Select(e => new ErrorItem { Value = e }));
            return errorSet;
        }
    }
}
