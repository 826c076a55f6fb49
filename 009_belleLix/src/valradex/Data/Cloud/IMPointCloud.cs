using valradex.Scanner;
using valradex.Data.Feature;
using valradex.Point;
using valradex.Math;
using valradex.Math.Algebra;
using System;
using valradex.Data;

namespace valradex.Data.Cloud
{
    /// <summary>
    /// Point-cloud contract built on IWrapper. Because it implements IDisposable, owners must
    /// dispose instances.
    /// </summary>
    public interface IMPointCloud : IWrapper, IDisposable
    {
        /// <summary>
        /// Converts a IMPointCloud in a IMGCloud.
        /// </summary>
        /// <returns>The converted cloud</returns>
        /// <remarks> WARNING :
        /// This code recopies all the memory in cache again.
        /// For really large clouds, it would be better to avoid using this method.
        /// </remarks>
        valradex.Data.Cloud.IMGCloud Convert();
        /// <summary>
        /// Creates a copy of the cloud.
        /// </summary>
        /// <returns>The cloud clone</returns>
        valradex.Data.Cloud.IMPointCloud Clone();
        /// <summary>
        /// Checks if a cloud is the shallow copy of an another. This copy may occurred for example by copy assignement.
        /// </summary>
        /// <param name="iOther">The cloud to compare with</param>
        /// <returns>True if two clouds are shallow copies of an another, false otherwise</returns>
        bool IsShallowCopy(valradex.Data.Cloud.IMPointCloud iOther);

        /// <summary>
        /// Adds a point to a point cloud.
        /// </summary>
        /// <param name="iPoint">The point to add</param>
        void AddPoint(MGPointT<double> iPoint);

        /// <summary>
        /// Adds the points of MGPointCloud to a point cloud. If the clouds are of different sizes, the smaller one is optimized.
        /// </summary>
        /// <param name="iCloud">The point cloud that contains the points to add</param>
        /// <param name="iThermo">The thermometer managing the operation</param>
        /// <returns>True if the points have been added, false otherwise</returns>
        bool AddCloud(valradex.Data.Cloud.IMPointCloud iCloud, valradex.ProgressDelegate iThermo = null);

        /// <summary>
        /// Memory compaction of the target cloud.
        /// </summary>
        /// <returns>True if compaction was successful, false otherwise</returns>
        bool Compact();

        /// <summary>
        /// Gets the point from the cloud according to the passed index.
        /// </summary>
        /// <param name="iIndex">The index of the point</param>
        /// <returns>The point itself</returns>
        MGPointT<double> GetPoint(MULongIndex iIndex);

        /// <summary>
        /// Moves all the points of a point cloud using the specified vector.
        /// </summary>
        /// <param name="iVector">The vector of the translation</param>
        void Translate(MGVectorT<double> iVector);

        /// <summary>
        /// Transforms all the points of a point cloud using the specified transformation matrix.
        /// </summary>
        /// <param name="iMatrix">The transformation matrix</param>
        /// <returns>True if the points have been transformed, false otherwise</returns>
        bool Transform(valradex.Math.Algebra.IMMatrix3x4 iMatrix);

        /// <summary>
        /// Computes a normal vector for each point of a cloud.
        /// </summary>
        /// <param name="iNeighborhoodSearchRadius">The radius used for searching neighborhood, if 0.0 it will be automatically computed, if negative computation will be done using a fixed number of neighbors</param>
        /// <param name="iPatchByPatch">Defines if the calculation has to be performed patch by patch, default is false, passed by copy </param>
        /// <param name="iLastPatch">Defines if the patch is the last one, passed by copy </param>
        /// <param name="iOnlyUndefinedNormal">Compute normal only for undefined normal default is unused</param>
        /// <param name="iThermo">The thermometer managing the operation</param>
        /// <returns>Exit code</returns>
        valradex.Data.Cloud.MPointCloudExitCodeComputeNormal ComputeNormals(double iNeighborhoodSearchRadius = 0, bool iPatchByPatch = false, bool iLastPatch = false, bool iOnlyUndefinedNormal = false, valradex.ProgressDelegate iThermo = null);

        /// <summary>
        /// Defines a patch in a point cloud.
        /// </summary>
        /// <param name="iUID">The unique identifier of this patch</param>
        /// <param name="iScannerPosition">The position of the scanner which produced this point cloud, null for default (0,0,0)</param>
        /// <param name="iNormalOrientation">The normal orientation for the point cloud, null for default (0,0,1)</param>
        /// <param name="iName">The name of this patch (can be a null string)</param>
        /// <returns>a boolean that indicates if the operation has succeded or not</returns>        
        bool NewPatch(ulong iUID, MGPointT<double>? iScannerPosition = null, valradex.Math.MGVectorT<double>? iNormalOrientation = null, string iName = null);

        /// <summary>
        /// Defines a tile in a point cloud.
        /// </summary>
        /// <param name="iUID">The unique identifier of this tile</param>
        /// <param name="iNumRows">The number of rows in the tile</param>
        /// <param name="iNumCols">The number of columns in the tile</param>
        /// <param name="iScannerPosition">The position of the scanner which produced this point cloud, null for default (0,0,0)</param>
        /// <param name="iNormalOrientation">The normal orientation for the point cloud, null for default (0,0,1)</param>
        /// <returns>a boolean that indicates if the operation has succeded or not</returns>  
        bool NewTile(ulong iUID, uint iNumRows, uint iNumCols, MGPointT<double>? iScannerPosition = null, valradex.Math.MGVectorT<double>? iNormalOrientation = null);

        /// <summary>
        /// Checks if the point cloud is empty.
        /// </summary>
        /// <returns>True if the point cloud has no point, false otherwise</returns>
        bool IsEmpty();

        /// <summary>
        /// Gets the number of points of the cloud
        /// </summary>
        /// <returns>The count of points in the cloud</returns>
        MULongIndex GetPointCount();

        /// <summary>
        /// Computes the centroid i.e. the geometric center of gravity of a point cloud.
        /// </summary>
        /// <returns>The centroid of the point cloud </returns>
        MGPointT<double> ComputeCentroid();

        /// <summary>
        /// Computes the biggest dimension i.e the longest distance between two points of a point cloud.
        /// </summary>
        /// <returns>The maximum dimension of the point cloud</returns>
        double ComputeMaxDimension();

        /// <summary>
        /// Initializes a space tree that will contain all the points of the cloud.
        /// </summary>
        /// <param name="iWaitMode">Specifies whether the cloud will be locked while the space tree is being built or not</param>
        void CreateSpaceTree(MPointCloudSpaceTreeWaitMode iWaitMode = MPointCloudSpaceTreeWaitMode.Wait);

        /// <summary>
        /// Chekcs if a cloud has a space tree.
        /// </summary>
        /// <returns>True if the cloud has a space tree, false otherwise</returns>
        bool HasSpaceTree();

        /// <summary>
        /// Allocates a cloud density tree for searching in a point cloud, to make neighborhood search and projection more efficient.
        /// </summary>
        /// <param name="iDensity">The target point density for localy thinning the point cloud (when iDensity is positive).
        /// Or The size of a side of a cube (when negative)</param>
        /// <param name="iKeepOnePoint">Selects which point is kept as representative when grid method is in use</param>
        /// <param name="iCenterOfTheGrid">When true, the filter is located around the centroid of the whole cloud, when false, it fits the lower point of the cloud</param>
        void CreateDensitySpaceTree(double iDensity, bool iKeepOnePoint = false, bool iCenterOfTheGrid = false);

        /// <summary>
        /// Tests if a density space tree exists for the cloud.
        /// </summary>
        /// <returns>True if a density space tree exists, false otherwise</returns>
        bool HasDensitySpaceTree();

        /// <summary>
        /// Deletes the space tree for the cloud, if any.
        /// </summary>
        void DeleteSpaceTree();

        /// <summary>
        /// Transform the cloud to unshare, allowing to change local data without modifying the shared point of a cloud.
        /// </summary>
        void UnshareAllData();

        /// <summary>
        /// Indicates if all the points of the cloud have a scanning direction defined.
        /// </summary>
        /// <returns>True if all the points are defined with a scanning direction, false otherwise </returns>
        bool IsScanningDirectionDefinedOnAllPoints();

        /// <summary>
        /// Indicates if all the points of the cloud have a scanning position defined
        /// </summary>
        /// <returns>True if all the points are defined with a scanning position, false otherwise</returns>
        bool IsScanningPositionDefinedOnAllPoints();
    }

    /// <summary>
    /// The exit codes of adding a point to an MPointCloud object.
    /// </summary>
    public enum MPointCloudExitCodeAddPoint
    {
        /// <summary>
        /// Value 0. Enum members without explicit values count up in declaration order.
        /// </summary>
        Success,
        /// <summary>
        /// Value 1.
        /// </summary>
        NotAdded,
        /// <summary>
        /// Value 2.
        /// </summary>
        UncompatibleExtraData
    }

    /// <summary>
    /// The exit codes of the normal computation of an MPointCloud object.
    /// </summary>
    public enum MPointCloudExitCodeComputeNormal
    {
        /// <summary>
        /// Value 0, the default for an uninitialised variable of this type. A default value
        /// therefore reads as Success.
        /// </summary>
        Success,
        /// <summary>
        /// Value 1, a partial result: ComputeNormals ran but some points kept no normal.
        /// </summary>
        SomeNormalsNotComputed,
        /// <summary>
        /// Value 2.
        /// </summary>
        Error,
        /// <summary>
        /// Value 3.
        /// </summary>
        ImpossibleToCreateExtraData,
        /// <summary>
        /// Value 4. Relevant when ComputeNormals is called with iPatchByPatch set.
        /// </summary>
        NoPatchFound
    }

    /// <summary>
    /// The wait modes used while building the space tree of an MPointCloud object.
    /// </summary>
    public enum MPointCloudSpaceTreeWaitMode
    {
        /// <summary>
        /// Value 0. Wait, value 1, is the default used by CreateSpaceTree.
        /// </summary>
        NoWait,
        Wait,
        AbortAndWait
    }
}
