/*
 * Enumerations that select the fitting method for each geometry kind, plus the 2D or 3D variant
 * for slots. The fit classes hand these to IGeomFitProvider, and the slot and torus fits shown
 * here pass LeastSquares, with Slot2D for slots.
 */
namespace GARSALIA.Fitting.Geometry
{
    /// <summary>
    /// Invalid is listed first in every enum here, so it has value 0 and is what default(...) or an
    /// unset field yields.
    /// </summary>
    public enum CylinderFitMethod
    {
        Invalid,
        LeastSquares,
        MinimumCircumscribe,
        MaximumInscribe,
        MinimumSeparation,
        LeastSquaresHighPoint,
    }


    public enum CircleFitMethod
    {
        Invalid,
        LeastSquares,
        MinimumCircumscribe,
        MaximumInscribe,
        MinimumSeparation,
        LeastSquaresHighPoint,
        /// <summary>
        /// Only the circle enum has a 3D least-squares member.
        /// </summary>
        LeastSquares3D
    }

    public enum ConeFitMethod
    {
        Invalid,
        LeastSquares,
        MinimumSeparation,
        LeastSquaresHighPoint
    }
    public enum EllipseFitMethod
    {
        Invalid,
        LeastSquares,
        LeastSquaresHighPoint,
        MinimumCircumscribe,
        MaximumInscribe,
        MinimumSeparation
    }
    public enum SlotFitType
    {
        Invalid,
        Slot2D,
        Slot3D,
        Slot3DDirect //EXPERIMENTAL
    }
    public enum SlotFitMethod
    {
        Invalid,
        LeastSquares,
        LeastSquaresHighPoint,
        MinimumCircumscribe,
        MaximumInscribe,
        MinimumSeparation
    }
    public enum TorusFitMethod
    {
        Invalid,
        LeastSquares,
        LeastSquaresHighPoint,
        MinimumSeparation
    }

    public enum PlaneFitMethod
    {
        Invalid,
        LeastSquares,
        MinimumSeparation,
        HighPoint,
        LeastSquaresHighPoint,
        MinimumSeparationHighPoint,
        EqualizedHighPoint
    }
}
