using System.Collections;
using System.Collections.Generic;
using valradex.Math;
using valradex.Point;
using valradex.Math.Algebra;
using valradex.Data.Cloud;
using valradex.Data.Line;

namespace valradex.Data.Feature
{
    /// <summary>
    /// Cone feature. It can be initialized either from a base radius and an angle or from a base
    /// radius and a top radius. Reverse swaps the base and the top.
    /// </summary>
    public interface IMFCone : IMGFeature
    {
        /// <summary>
        /// Initializes it with a null behavior.
        /// </summary>
        void InitNull();

        /// <summary>
        /// Apply Matrix transformation on cone.
        /// </summary>
        /// <param name="iMatToMult">Transform containing rotation and scaling defining transformation</param>
        /// <returns>True if cone is correctly transformed</returns>
        bool Transform(IMMatrix3x4 iMatToMult);

        /// <summary>
        /// Initializes the data of a cone in a valid state.
        /// </summary>
        /// <param name="iBaseCenter">The center of the cone</param>
        /// <param name="iNormalDir">The normal orientation relative to the cone</param>
        /// <param name="iBaseRadius">The radius of the cone according to its base</param>
        /// <param name="iAngle">The angle that defines the deviation of the cone</param>
        /// <param name="iLength">The length of the cone</param>
        void InitWithAngle(MGPointT<double> iBaseCenter, MGVectorT<double> iNormalDir, double iBaseRadius, double iAngle, double iLength);

        /// <summary>
        /// Initializes the data of a cone in a valid state.
        /// </summary>
        /// <param name="iBaseCenter">The center of the cone</param>
        /// <param name="iNormalDir">The normal orientation relative to the cone</param>
        /// <param name="iBaseRadius">The radius of the cone according to its base</param>
        /// <param name="iSRadius">The radius of the cone according to its top</param>
        /// <param name="iLength">Total Length of the cone</param>
        void Init(MGPointT<double> iBaseCenter, MGVectorT<double> iNormalDir, double iBaseRadius, double iSRadius, double iLength);

        /// <summary>
        /// Gets the cone radius from its base.
        /// </summary>
        /// <returns>The radius of the cone base</returns>
        double GetBaseRadius();

        /// <summary>
        /// Sets the cone radius from its base.
        /// </summary>
        /// <param name="iRadius">The value to set base radius of the cone</param>
        /// <returns>False if Radius is impossible (&lt;= 0 or generate strange angle), True if it is possible</returns>
        bool SetBaseRadius(double iRadius);

        /// <summary>
        /// Gets the radius of the cone from its top.
        /// </summary>
        /// <returns>The radius of the cone top</returns>
        double GetTopRadius();

        /// <summary>
        /// Sets the radius of the cone from its top.
        /// </summary>
        /// <param name="iRadius">The value to set top radius of the cone</param>
        /// <returns>False if Radius is impossible (&lt;= 0 or generate strange angle), True if it is possible</returns>
        bool SetTopRadius(double iRadius);

        /// <summary>
        /// Gets the length of the cone's axis.
        /// </summary>
        /// <returns>The length of the cone</returns>
        double GetLength();

        /// <summary>
        /// Reverses the cone's base and top.
        /// </summary>
        void Reverse();

        /// <summary>
        /// Sets the length of the cone's axis.
        /// </summary>
        /// <param name="iLength">The length of the cylinder axis to set</param>
        /// <returns> (false) if the angle of cone is not in range [-PI/2, +PI/2] else (true)</returns>
        bool SetLength(double iLength);

        /// <summary>
        /// Checks if the cone's angle is negative.
        /// </summary>
        /// <returns>True if the angle of cone is negative, false otherwise</returns>
        bool IsAngleNeg();

        /// <summary>
        /// Gets the cone angle.
        /// </summary>
        /// <returns>The angle of cone</returns>
        double GetAngle();

        /// <summary>
        /// Gets the angle in degree.
        /// </summary>
        /// <returns>The angle of cone in degree</returns>
        double GetAngleDegree();

        /// <summary>
        /// Gets the conical surface of a cone.
        /// </summary>
        /// <returns>The cone's total area</returns>
        double GetSurface();
        /// <summary>
        /// Gets the interection's point coordinates between a line and a cone.
        /// </summary>
        /// <param name="oProjectedPt1"></param>
        /// <param name="oProjectedPt2"></param>
        /// <param name="iPointToProject"></param>
        /// <param name="iVectorDirection"></param>
        /// <returns>An integer error value wich says if the calculation succed or not</returns>
        int IntLine3DCone(ref MGPointT<double> oProjectedPt1, ref MGPointT<double> oProjectedPt2, MGPointT<double> iPointToProject, MGVectorT<double> iVectorDirection);

        /// <summary>
        /// Computes the minimum and maximum coordinates of a cone.
        /// </summary>
        /// <param name="iLowerPoint">The minimum coordinates of the cone</param>
        /// <param name="iUpperPoint">The maximum coordinates of the cone</param>
        /// <returns>MG_OK on success</returns>
        int GetBoundingBox(ref MGPointT<double> iLowerPoint, ref MGPointT<double> iUpperPoint);

        /// <summary>
        /// Gets the highest point of a cone according to a direction.
        /// </summary>
        /// <param name="iDirection">The direction to search the highest point</param>
        /// <param name="oHighestPnt">The highest point</param>
        /// <returns>A code that indicates if the function has succeeded or failed</returns>
        short GetHighestPoint(MGVectorT<double> iDirection, ref MGPointT<double> oHighestPnt);

        /// <summary>
        /// Generates the points that define the deviation of a cone.
        /// </summary>
        /// <param name="iDiscValue">The value that defines the deviation</param>
        /// <returns>The discretization number</returns>
        uint DiscretizeNumber(double iDiscValue);

        /// <summary>
        /// Generates the points that define the deviation of a cone.
        /// </summary>
        /// <param name="iNbPoint">The NbPoint value</param>
        /// <returns>The discretization deviation</returns>
        double DiscretizeDeviation(uint iNbPoint);

        /// <summary>
        /// Gets the longest length between two vertex.
        /// </summary>
        /// <returns>The longest length</returns>
        double GetMainDimension();

        /// <summary>
        /// Gets the center of the base of a cone.
        /// </summary>
        /// <returns>The center coordinates of the cone base</returns>
        MGPointT<double> GetBaseCenter();

        /// <summary>
        /// Gets the center of the top of the cone.
        /// </summary>
        /// <returns>The center coordinates of the cone top</returns>
        MGPointT<double> GetTopCenter();

        /// <summary>
        /// Gets the center of the middle part of a cone.
        /// </summary>
        /// <returns>The center coordinates of the cone middle</returns>
        MGPointT<double> GetMiddleCenter();

        /// <summary>
        /// Gets the circle base of cone.
        /// </summary>
        /// <returns>The cone base circle</returns>
        IMFCircle GetBaseCircle();

        /// <summary>
        /// Gets the circle top of cone.
        /// </summary>
        /// <returns>The cone top circle</returns>
        IMFCircle GetTopCircle();

        /// <summary>
        /// Gets the circle middle of cone.
        /// </summary>
        /// <returns>The circle middle</returns>
        IMFCircle GetCircle(double iIsoValue);

        /// <summary>
        /// Gets the closest vertex of a cone according to an input point.
        /// </summary>
        /// <param name="iPoint">The point</param>
        /// <returns>The vertex of the cone</returns>
        MGPointT<double> GetClosestVertex(MGPointT<double> iPoint);

        /// <summary>
        /// Computes the distance from a point and a cone.
        /// </summary>
        /// <param name="iPoint">The point to compute the distance for</param>
        /// <param name="iCalcIn3D">Whether to compute the distance in 3D or without y coordinate</param>
        /// <param name="oProjPoint">(Optional) The point projected on cone</param>
        /// <param name="oLocalNormal">(Optional) The normal vector of the line containing the local point</param>
        /// <returns>The distance between the input point and the cone</returns>
        double PointDistance(MGPointT<double> iPoint, bool iCalcIn3D = true, MGPointT<double>? oProjPoint = null, MGVectorT<double>? oLocalNormal = null);

        /// <summary>
        /// Computes the distance from a point to a cone according to a projection vector.
        /// </summary>
        /// <param name="iPoint">The point to compute the distance for</param>
        /// <param name="iProjDir">The projection vector</param>
        /// <returns>The distance between the input point and the generating line of the cone</returns>
        double PointDistanceDir(MGPointT<double> iPoint, MGVectorT<double> iProjDir);

        /// <summary>
        /// Computes the squared distance from a point to a cone.
        /// </summary>
        /// <param name="iPoint">The point to compute the distance for</param>
        /// <param name="iProjDir">The projection vector</param>
        /// <returns>The squared distance between the input point and the cone</returns>
        double SqPointDistance(MGPointT<double> iPoint, MGVectorT<double>? iProjDir = null);

        /// <summary>
        /// Builds all the sides of a cone as OpenGLMultiline objects.
        /// </summary>
        /// <returns>A list of MultiLine components</returns>
        IList<IMMultiline> GetBorders();
    }
}
