using valradex.Math;
using valradex.Point;
using valradex.Math.Algebra;
using valradex.Data.Cloud;
using valradex.Data.Line;

namespace valradex.Data.Feature
{
    /// <summary>
    /// Cylinder feature defined by center, axis, radius and length. Reverse only flips the normal
    /// side, as its summary states.
    /// </summary>
    public interface IMFCylinder : IMGFeature
    {
        /// <summary>
        /// Initializes it with a null behavior.
        /// </summary>
        void InitNull();

        /// <summary>
        /// Apply Matrix transformation on cylinder.
        /// </summary>
        /// <param name="iMatToMult">Transform containing rotation and scaling defining transformation</param>
        /// <returns>True if cylinder is correctly transformed</returns>
        bool Transform(IMMatrix3x4 iMatToMult);

        /// <summary>
        /// Initializes the data of a cylinder in a valid state.
        /// </summary>
        /// <param name="iCenter">The coordinates of the cylinder's center</param>
        /// <param name="iNormalDir">The vector indicating the orientation of the cylinder</param>
        /// <param name="iRadius">The cylinder radius</param>
        /// <param name="iLength">The cylinder length</param>
        void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir, double iRadius, double iLength);

        /// <summary>
        /// Gets the radius of a cylinder.
        /// </summary>
        /// <returns>The cylinder radius</returns>
        double GetRadius();

        /// <summary>
        /// Sets the radius of a cylinder.
        /// </summary>
        /// <param name="iRadius">The value to set radius</param>
        void SetRadius(double iRadius);

        /// <summary>
        /// Gets the diameter of a cylinder.
        /// </summary>
        /// <returns>The cylinder diameter</returns>
        double GetDiameter();

        /// <summary>
        /// Gets the length of the cylinder's axis.
        /// </summary>
        /// <returns>The length of the cylinder axis</returns>
        double GetLength();

        /// <summary>
        /// Sets the length of the cylinder's axis.
        /// </summary>
        /// <param name="iLength">The length of the cylinder axis to set</param>
        void SetLength(double iLength);

        /// <summary>
        /// Gets the cylinder total area.
        /// </summary>
        /// <returns>The cylinder's total area</returns>
        double GetSurface();

        /// <summary>
        /// Gets the interection's point coordinates between a line and a cylinder.
        /// </summary>
        /// <param name="_oProjectedPt1"></param>
        /// <param name="_oProjectedPt2"></param>
        /// <param name="_iPointToProject"></param>
        /// <param name="_iVectorDirection"></param>
        /// <returns>An int error value wich says if the calculation succeed or not</returns>
        int IntLine3DCylinder(ref MGPointT<double> _oProjectedPt1, ref MGPointT<double> _oProjectedPt2, MGPointT<double> _iPointToProject, MGVectorT<double> _iVectorDirection);

        /// <summary>
        /// Computes the intersection between a plane and a cylinder.
        /// </summary>
        /// <param name="iThePlane">The plane</param>
        /// <returns>The intersection</returns>
        IMMultiline PlaneIntersection(IMFPlane iThePlane);

        /// <summary>
        /// Gets the bouding box of the part.
        /// </summary>
        /// <param name="TheLowerPoint">Return of lower point position of the bounding box</param>
        /// <param name="TheUpperPoint">Return of upper point position of the bounding box</param>
        /// <returns>Return the error value, which depends on the result of the operation</returns>
        int GetBoundingBox(ref MGPointT<double> TheLowerPoint, ref MGPointT<double> TheUpperPoint);

        /// <summary>
        /// Gets the highest point of cylinder from given direction.
        /// </summary>
        /// <param name="iDirection">The direction to search the highest point</param>
        /// <param name="oHighestPnt">The highest point</param>
        /// <returns>A code that indicates if the function has succeeded or failed</returns>
        short GetHighestPoint(MGVectorT<double> iDirection, ref MGPointT<double> oHighestPnt);

        /// <summary>
        /// Generates the points that define the deviation of a cylinder.
        /// </summary>
        /// <param name="DiscValue">Discretization value</param>
        /// <returns>Discretisation number</returns>
        uint DiscretizeNumber(double DiscValue);

        /// <summary>
        /// Generates the points that define the deviation of a cylinder.
        /// </summary>
        /// <param name="NbPoint">Number of points, depending on the geometry</param>
        /// <returns>Discretisation deviation</returns>
        double DiscretizeDeviation(uint NbPoint);

        /// <summary>
        /// Gets the longest length between two vertex of the cylinder.
        /// </summary>
        /// <returns>The longest length in the cylinder</returns>
        double GetMainDimension();

        /// <summary>
        /// Gets the center of the cylinder base.
        /// </summary>
        /// <returns>The coordinates of the center of the base of the cylinder</returns>
        MGPointT<double> GetBaseCenter();

        /// <summary>
        /// Gets the center of the cylinder top.
        /// </summary>
        /// <returns>The coordinates of the center of the top of the cylinder</returns>
        MGPointT<double> GetTopCenter();

        /// <summary>
        /// Gets the average center of the two cylinder's circles (base and top).
        /// </summary>
        /// <returns>The coordinates of the average center of the two cylinder's circles</returns>
        MGPointT<double> GetGravityCenter();

        /// <summary>
        /// Gets the cylinder's base circle.
        /// </summary>
        /// <returns>The cylinder base circle</returns>
        IMFCircle GetBaseCircle();

        /// <summary>
        /// Gets the cylinder's top circle.
        /// </summary>
        /// <returns>The cylinder top circle</returns>
        IMFCircle GetTopCircle();

        /// <summary>
        /// Gets the closest vertex of a cylinder according to an input point.
        /// </summary>
        /// <param name="iPoint">The point</param>
        /// <returns>The vertex of the cylinder</returns>
        MGPointT<double> GetClosestVertex(MGPointT<double> iPoint);

        /// <summary>
        /// Computes the distance from a point and a cylinder's surface.
        /// </summary>
        /// <param name="iPoint">The point</param>
        /// <param name="iCalcIn3D">Whether to compute the distance in 3D or without y coordinate</param>
        /// <param name="ProjPoint">(Optional) The point projected on cylindrical surface</param>
        /// <param name="localNormal">(Optional) The normal vector of the line containing the local point</param>
        /// <returns>The distance between the input point and the cylinder surface</returns>
        double PointDistance(MGPointT<double> iPoint, bool iCalcIn3D = true, MGPointT<double>? ProjPoint = null, MGVectorT<double>? localNormal = null);

        /// <summary>
        /// Inverses the normal of the cylinder so the normal is inforced on the outside of the cylinder and vice-versa.
        /// This method is only usefull if the cylinder was defined with a normal passing through the axis of the cylinder.
        /// </summary>
        void Reverse();

        /// <summary>
        /// Builds all the sides of a cylinder as OpenGLMultiline objects.
        /// </summary>
        /// <returns>The list of the multiline objects</returns>
        System.Collections.Generic.IList<IMMultiline> GetBorders();
    }
}
