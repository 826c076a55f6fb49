using valradex.Math;
using valradex.Point;
using valradex.Math.Algebra;
using valradex.Data.Cloud;
using valradex.Data.Line;

namespace valradex.Data.Feature
{
    /// <summary>
    /// Line feature with four Init overloads. Two of them take a point and a direction, and one of
    /// those adds a length. The third takes two points and the fourth a multiline.
    /// </summary>
    public interface IMFLine : IMGFeature
    {
        /// <summary>
        /// Initializes it with a null behavior.
        /// </summary>
        void InitNull();

        /// <summary>
        /// Apply Matrix transformation on line.
        /// </summary>
        /// <param name="iMatToMult">Transform containing rotation and scaling defining transformation</param>
        /// <returns>True if line is correctly transformed</returns>
        bool Transform(IMMatrix3x4 iMatToMult);

        /// <summary>
        /// Initializes the data of a line in a valid state (defined by a normal vector and a point on the line).
        /// </summary>
        /// <param name="iCenter">The input point on the line</param>
        /// <param name="iNormalDir">The orientation of the line</param>
        void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir);

        /// <summary>
        /// Initializes the data of a line in a valid state.
        /// </summary>
        /// <param name="iCenter">One of the extremities of the line</param>
        /// <param name="iNormalDir">The orientation of the line</param>
        /// <param name="iLength">The length of the line</param>
        void Init(MGPointT<double> iCenter, MGVectorT<double> iNormalDir, double iLength);

        /// <summary>
        /// Initializes the data of a line in a valid state.
        /// </summary>
        /// <param name="iPoint1">The first extremity of the line</param>
        /// <param name="iPoint2">The second extremity of the line</param>
        void Init(MGPointT<double> iPoint1, MGPointT<double> iPoint2);

        /// <summary>
        /// Initializes the line with the first and the last point of the multiline.
        /// </summary>
        /// <param name="iMultiLine">The input multiline to compute the line with</param>
        void Init(IMMultiline iMultiLine);

        /// <summary>
        /// Gets the first extremity of the line.
        /// </summary>
        /// <returns>The point of the first extremity of the line</returns>
        MGPointT<double> GetFirstPoint();

        /// <summary>
        /// Gets the last extremity of the line.
        /// </summary>
        /// <returns>The point of the last extremity of the line</returns>
        MGPointT<double> GetLastPoint();

        /// <summary>
        /// Computes the length of a line.
        /// </summary>
        /// <returns>The line length</returns>
        double GetLength();

        /// <summary>
        /// Sets the length of the line without changing the first extremity.
        /// </summary>
        /// <param name="iLength">The desired length of the line</param>
        void SetLength(double iLength);

        /// <summary>
        /// Computes the perimeter of a line, which is twice the length.
        /// </summary>
        /// <returns>The perimeter of the line</returns>
        double GetPerimeter();

        /// <summary>
        /// Gets the bouding box of the line.
        /// </summary>
        /// <param name="TheLowerPoint">Return of lower point position of the bounding box</param>
        /// <param name="TheUpperPoint">Return of upper point position of the bounding box</param>
        /// <returns>Return the error value, which depends on the result of the operation</returns>
        int GetBoundingBox(ref MGPointT<double> TheLowerPoint, ref MGPointT<double> TheUpperPoint);

        /// <summary>
        /// Gets the highest point of line from a given direction.
        /// </summary>
        /// <param name="iDirection">The direction to search the highest point</param>
        /// <param name="oHighestPnt">The highest point</param>
        /// <returns>A code that indicates if the function has succeeded or failed</returns>
        short GetHighestPoint(MGVectorT<double> iDirection, ref MGPointT<double> oHighestPnt);

        /// <summary>
        /// Generates the points that define the deviation of a line.
        /// </summary>
        /// <param name="DiscValue">Discretization value of a line</param>
        /// <returns>Discretisation number of a line</returns>
        uint DiscretizeNumber(double DiscValue);

        /// <summary>
        /// Generates the points that define the deviation of a line.
        /// </summary>
        /// <param name="NbPoint">Number of points of a line</param>
        /// <returns>Discretisation deviation</returns>
        double DiscretizeDeviation(uint NbPoint);

        /// <summary>
        /// Gets the longest length between two vertex of the line.
        /// </summary>
        /// <returns>The longest length</returns>
        double GetMainDimension();

        /// <summary>
        /// Gets the closest vertex among those of a line compared to an input point.
        /// </summary>
        /// <param name="iPoint">The point</param>
        /// <returns>The point closest to the vertex </returns>
        MGPointT<double> GetClosestVertex(MGPointT<double> iPoint);

        /// <summary>
        /// Computes the distance from a point and a line.
        /// </summary>
        /// <param name="iPoint">The point to compute the distance for</param>
        /// <param name="iCalcIn3D">Whether to compute the distance in 3D or without y coordinate</param>
        /// <param name="ProjPoint">(Optional) The point projected on line</param>
        /// <param name="localNormal">(Optional) The normal vector of the line containing the local point</param>
        /// <returns>The distance between the input point and the line</returns>
        double PointDistance(MGPointT<double> iPoint, bool iCalcIn3D = true, MGPointT<double>? ProjPoint = null, MGVectorT<double>? localNormal = null);
    }
}
