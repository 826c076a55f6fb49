using valradex.Math;
using valradex.Point;
using valradex.Math.Algebra;
using valradex.Data.Cloud;

namespace valradex.Data.Feature
{
    /// <summary>
    /// Circle feature. The class offers both GetPerimeter and GetCircumference, along with
    /// sweep-angle accessors for arcs.
    /// </summary>
    public interface IMFCircle : IMGFeature
    {
        /// <summary>
        /// Initializes it with a null behavior.
        /// </summary>
        void InitNull();

        /// <summary>
        /// Apply Matrix transformation on Circle.
        /// </summary>
        /// <param name="iMatToMult">Transform containing rotation and scaling defining transformation</param>
        /// <returns>True if Circle is correctly transformed</returns>
        bool Transform(IMMatrix3x4 iMatToMult);

        /// <summary>
        /// A well-defined circle is made up of a center point and a normal orientation.
        /// </summary>
        /// <param name="iCenter">The circle center</param>
        /// <param name="iNormalDir">The circle normal orientation</param>
        /// <param name="iRadius">The circle radius</param>
        void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir, double iRadius);

        /// <summary>
        /// Compute the perimeter of circle.
        /// </summary>
        /// <returns>The circle perimeter</returns>
        double GetPerimeter();

        /// <summary>
        /// Gets the circle radius value.
        /// </summary>
        /// <returns>The value of circle radius</returns>
        double GetRadius();

        /// <summary>
        /// Get the area of circle.
        /// </summary>
        /// <returns>The circle area </returns>
        double GetSurface();

        /// <summary>
        /// Sets the circle radius value.
        /// </summary>
        /// <param name="iRadius">The value of radius to be set to the circle</param>
        void SetRadius(double iRadius);

        /// <summary>
        /// Computes the circumference of a circle.
        /// </summary>
        /// <returns>The circumference of the circle</returns>
        double GetCircumference();

        /// <summary>
        /// Gets the angle of the arc circle, corresponding to the sweep angle of the circle.
        /// </summary>
        /// <returns>The angle of the arc circle</returns>
        double GetSweepAngle();

        /// <summary>
        /// Sets the angle of the arc circle, corresponding to the sweep angle of the circle.
        /// </summary>
        /// <param name="iSweepAngle">The sweep angle of the circle</param>
        void SetSweepAngle(double iSweepAngle);

        /// <summary>
        /// Computes a point on a circle, according to a distance from the circle start.
        /// </summary>
        /// <param name="iLinearDist">The distance between the circle start and the point to compute, between 0 and 1</param>
        /// <returns>The computed point</returns>
        MGPointT<double> GetPointAt(double iLinearDist = 0.5);

        /// <summary>
        /// Computes the distance between a point and circle.
        /// </summary>
        /// <param name="iPoint">The point to compute the distance for</param>
        /// <param name="iCalcIn3D">Whether to compute the distance in 3D or without y coordinate</param>
        /// <param name="oProjPoint">(Optional) The point projected on circle</param>
        /// <param name="olocalNormal">(Optional) The normal vector of the line containing the local point</param>
        /// <returns>The distance between iPoint and the Circle</returns>
        double PointDistance(MGPointT<double> iPoint, bool iCalcIn3D = true, MGPointT<double>? oProjPoint = null, MGVectorT<double>? olocalNormal = null);

        /// <summary>
        /// Computes the minimum and maximum coordinates of a circle.
        /// </summary>
        /// <param name="oLowerPoint">The minimum coordinates of the circle</param>
        /// <param name="oUpperPoint">The maximum coordinates of the circle</param>
        /// <returns>MG_OK on success</returns>
        int GetBoundingBox(ref MGPointT<double> oLowerPoint, ref MGPointT<double> oUpperPoint);

        /// <summary>
        /// Gets the highest point of a circle according to a direction.
        /// </summary>
        /// <param name="iDirection">The direction to search the highest point</param>
        /// <param name="oHighestPnt">The highest point</param>
        /// <returns>A code that indicates if the function has succeeded or failed</returns>
        short GetHighestPoint(MGVectorT<double> iDirection, ref MGPointT<double> oHighestPnt);

        /// <summary>
        /// Generates the points of a circle.
        /// </summary>
        /// <param name="iDiscValue">The value that defines the deviation</param>
        /// <returns>The discretization number</returns>
        uint DiscretizeNumber(double iDiscValue);

        /// <summary>
        /// Generates the points of a circle.
        /// </summary>
        /// <param name="iNbPoint">The NbPoint value</param>
        /// <returns>The discretization deviation</returns>
        double DiscretizeDeviation(uint iNbPoint);

        /// <summary>
        /// Gets the diameter of the circle.
        /// </summary>
        /// <returns>The diameter of the circle</returns>
        double GetMainDimension();

        /// <summary>
        /// Check if the feature is planar or not.
        /// </summary>
        /// <returns>true if it is planar, false if it is not</returns>
        bool IsPlanar();

        /// <summary>
        /// Get the closest vertex of the circle according to an input point.
        /// </summary>
        /// <param name="iPoint">The point</param>
        /// <returns>The vertex of the circle </returns>
        MGPointT<double> GetClosestVertex(MGPointT<double> iPoint);
    }
}
