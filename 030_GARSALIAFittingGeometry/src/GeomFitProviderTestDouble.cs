/*
 * Stands in for the geometry fit provider by refusing every fit: each fit method sets its out
 * geometry to null and returns false. This holds whatever nominal shape, points, fit method, units
 * profile or lock flags it receives. Callers therefore run their failure path and must test the
 * boolean before using the out value. Nothing is stored between calls.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System.Collections.Generic;

namespace GARSALIA.Fitting.Geometry
{
    internal class GeomFitProviderTestDouble : IGeomFitProvider
    {
        /// <summary>
        /// C# requires the out parameter to be assigned before returning, so null is set even
        /// though false already signals the failure.
        /// </summary>
        public bool DoPlaneFit(Plane nominalPlane, List<FitPoint> pointsToFit, PlaneFitMethod planeFitMethod, UnitsProfile unitsProfile, bool lockPlaneOrientation, out Plane actualPlane)
        {
            actualPlane = null;
            return false;
        }

        /// <summary>
        /// The nullable inward-normals override and both lock flags are ignored; no fit is
        /// attempted.
        /// </summary>
        public bool DoCylinderFit(Cylinder nominalCylinder, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, CylinderFitMethod cylinderFitMethod, UnitsProfile unitsProfile, bool lockCylinderRadius, bool lockCylinderOrientation, out Cylinder actualCylinder)
        {
            actualCylinder = null;
            return false;
        }

        public bool DoCircleFit(Circle nominalCircle, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, CircleFitMethod circleFitMethod, UnitsProfile unitsProfile, bool lockCircleRadius, out Circle actualCircle)
        {
            actualCircle = null;
            return false;
        }

        public bool DoEllipseFit(Ellipse nominalEllipse, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, EllipseFitMethod ellipseFitMethod, UnitsProfile unitsProfile, out Ellipse actualEllipse)
        {
            actualEllipse = null;
            return false;
        }

        /// <summary>
        /// Neither the slot type nor the slot fit type changes the outcome.
        /// </summary>
        public bool DoSlotFit(Slot nominalSlot, Slot.TypeOfSlot slotType, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, SlotFitMethod slotFitMethod, SlotFitType slotFitType, UnitsProfile unitsProfile, out Slot actualSlot)
        {
            actualSlot = null;
            return false;
        }

        public bool DoConeFit(Cone nominalCone, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, ConeFitMethod coneFitMethod, UnitsProfile unitsProfile, out Cone actualCone)
        {
            actualCone = null;
            return false;
        }

        public bool DoTorusFit(Torus nominalTorus, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, TorusFitMethod torusFitMethod, UnitsProfile unitsProfile, out Torus actualTorus)
        {
            actualTorus = null;
            return false;
        }
    }
}
