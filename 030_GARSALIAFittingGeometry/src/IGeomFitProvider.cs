/*
 * Contract for the fitting back end: each DoXFit takes a nominal shape, the points and a method,
 * returns whether the fit succeeded, and hands the fitted shape out through its out parameter.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry
{
    public interface IGeomFitProvider
    {
        public bool DoPlaneFit(Plane nominalPlane, List<FitPoint> pointsToFit, PlaneFitMethod planeFitMethod,
            UnitsProfile unitsProfile, bool lockPlaneOrientation, out Plane actualPlane);

        /// <summary>
        /// The slot and torus fits shown here pass !MeasuredOutside as
        /// inwardPositiveNormalsOverride, and still check the returned shape with ValidateGeometry
        /// after a true result, so success alone is not treated as usable geometry.
        /// </summary>
        public bool DoCylinderFit(Cylinder nominalCylinder, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
            CylinderFitMethod cylinderFitMethod,
            UnitsProfile unitsProfile, bool lockCylinderRadius, bool lockCylinderOrientation,
            out Cylinder actualCylinder);


        public bool DoCircleFit(Circle nominalCircle, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
            CircleFitMethod circleFitMethod,
            UnitsProfile unitsProfile, bool lockCircleRadius, out Circle actualCircle);

        public bool DoEllipseFit(Ellipse nominalEllipse, bool? inwardPositiveNormalsOverride,
            List<FitPoint> pointsToFit,
            EllipseFitMethod ellipseFitMethod, UnitsProfile unitsProfile, out Ellipse actualEllipse);

        /// <summary>
        /// SlotFit.Guess passes null for nominalSlot, so a null nominal reaches this method.
        /// </summary>
        public bool DoSlotFit(Slot nominalSlot, Slot.TypeOfSlot slotType, bool? inwardPositiveNormalsOverride,
            List<FitPoint> pointsToFit, SlotFitMethod slotFitMethod, SlotFitType slotFitType,
            UnitsProfile unitsProfile, out Slot actualSlot);


        public bool DoConeFit(Cone nominalCone, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
            ConeFitMethod coneFitMethod,
            UnitsProfile unitsProfile, out Cone actualCone);


        public bool DoTorusFit(Torus nominalTorus, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
            TorusFitMethod torusFitMethod,
            UnitsProfile unitsProfile, out Torus actualTorus);
    }
}
