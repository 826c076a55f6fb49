/*
 * Declares the operations a point cloud component offers to the rest of the program, plus the
 * enums that parameterize some of them. The interface covers a cloud's whole life: loading from
 * many file formats, adding points or stripes, transforming, measuring, fitting geometric
 * features, splitting into other clouds and saving. Most results come back through ref parameters,
 * or through output clouds and lists that the caller creates and passes in. The method's own
 * return value is only an int, short, bool or another cloud. Because the interface is IDisposable,
 * whoever holds an instance should dispose it when finished.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Cloud
{
    /// <summary>
    /// Extending IMGComp lets any cloud be passed where a general component is expected, as in
    /// CleanWithObjectOrientation, so one cloud can act as the reference object for cleaning
    /// another. Extending IDisposable lets callers wrap an instance in a using statement.
    /// </summary>
    public interface IMGCloud : IMGComp, IDisposable
    {
        /// <summary>
        /// Transform reports a bool while Translate returns void, so only the matrix path gives the
        /// caller a result to check.
        /// </summary>
        bool Transform(valradex.Math.Algebra.IMMatrix3x4 MatToMult);
        void Translate(valradex.Math.MGVectorT<double> VectorToAdd);
        int Type();
        bool HasColor();
        bool HasInspection();
        string fileName();
        void SetFileName(string iTheFileName);
        void OpenCloudFile();
        void CloseCloudFile();
        valradex.Point.MGPointT<double> GetCenterPoint();
        /// <summary>
        /// Centroid is a ref parameter, so C# requires the caller's variable to be definitely
        /// assigned before the call, even though the method writes the result into it.
        /// </summary>
        short GetCentroid(ref valradex.Point.MGPointT<double> Centroid);
        void SetScanningDirection(valradex.Math.MGVectorT<double> iScanningDirection);
        void SetScanningPosition(valradex.Point.MGPointT<double> iScanningPosition);
        int ComputePointNormals(double iNeighborhoodSearchRadius = 0, int iOptionMask = 0, ProgressDelegate iThermo = null);
        double GetMaxDimension();
        valradex.Point.MGPointT<double> GetLowerPoint();
        valradex.Point.MGPointT<double> GetUpperPoint();
        bool Append(valradex.Data.Cloud.IMGCloud CloudToAppend, ProgressDelegate iThermo = null, int Mode = 2);
        void Empty();
        valradex.MULongIndex GetNumber();
        float GetValMin();
        float GetValMax();
        /// <summary>
        /// With only the two ref arguments, C# picks this overload over the next one, because it
        /// matches without filling in a default. The iRecompute overload is therefore reached only
        /// when that flag is passed explicitly.
        /// </summary>
        int GetGradientRange(ref float oValMin, ref float oValMax);
        int GetGradientRange(ref float oValMin, ref float oValMax, bool iRecompute = false);
        int GetGradientRangeWithin(ref float oValMin, ref float oValMax, float iRangeMin, float iRangeMax);
        bool IsScanningDirectionDefinedOnAllPoints();
        bool IsScanningPositionDefinedOnAllPoints();
        void SetColor(float iRed, float iGreen, float iBlue, bool iOverWrite);
        valradex.Math.Algebra.IMMatrix3x3 GetInertia(valradex.Point.MGPointT<double>? oCentroid);
        short ComputeFlatAndCurvedAreas(double iNeighborhoodRadius = 0, ProgressDelegate iThermo = null, uint iOptionMask = 0);
        void SetThreadSafe();
        void Sort();
        /// <summary>
        /// The result goes into an IMPointCloud, not an IMGCloud. To feed it to methods of this
        /// interface, convert it with IMPointCloud.Convert, which copies the points again. iThermo
        /// has no default here, so it must always be supplied, even if only as null.
        /// </summary>
        int ProjectOnPoly(valradex.Data.Surface.IMMesh iProjPoly, valradex.Data.Cloud.IMPointCloud oCloudResult, ProgressDelegate iThermo, valradex.Math.MGVectorT<double>? iProjDir = null, valradex.Point.MGPointT<double>? iProjOrigin = null, uint iOptionMask = 0);
        /// <summary>
        /// Unlike ProjectOnPoly, this projection writes into an IMGCloud, so its output can be used
        /// directly with the other methods here.
        /// </summary>
        int ProjectOnPlane(valradex.Point.MGPointT<double> iPlanePoint, valradex.Math.MGVectorT<double> iPlaneNormal, valradex.Data.Cloud.IMGCloud oCloud, ProgressDelegate iThermo = null);
        void ComputeDeviationsToFeature(valradex.Data.Feature.IMGFeature iFeature);
        double GetMeanDist2Axis(valradex.Point.MGPointT<double> iAxisPoint, valradex.Math.MGVectorT<double> iAxisVector);
        double GetMeanDist2Plane(valradex.Point.MGPointT<double> iPlanePoint, valradex.Math.MGVectorT<double> iPlaneVector, bool iAbsDist = true);
        double GetMeanDist2Point(valradex.Point.MGPointT<double> iPoint);
        double GetMeanDist2Cone(valradex.Data.Feature.IMFCone iCone);
        /// <summary>
        /// Among the loaders, only LoadCloudESRI and LoadCloudPsl return a value. The others return
        /// void and give the caller no result to test.
        /// </summary>
        int LoadCloudESRI(string iSourceFileName, ProgressDelegate TheThermo = null);
        void LoadCloudAscii(string iSourceFileName, ProgressDelegate iThermo = null, uint iNbPtToKeep = 0, string iFormat = null, uint iOptions = 1);
        void LoadCloudCSLM(string iSourceFileName, ushort iSeparator = 44, ProgressDelegate iThermo = null);
        void LoadCloud3PI(string SourceFileName, ProgressDelegate iThermo = null, int iTransfo = 0);
        void LoadCloudSTL(string iSourceFileName, ProgressDelegate iThermo = null, int iOptionMask = 0);
        void LoadCloudPLY(string iPlyFileName, ProgressDelegate iThermo = null, uint iNbPtToKeep = 0);
        void LoadCloudRaw(string iFilename);
        void LoadCloudNSD(string iFileName, ProgressDelegate iThermo = null);
        void LoadCloudDmis(string iRomerSourceFileToRead);
        int LoadCloudPsl(string iFilename, ProgressDelegate iThermo = null, uint NbPtToKeep = 0, uint iOptions = 1);
        int SaveNSD(string iFileName, ProgressDelegate iThermo = null);
        /// <summary>
        /// The default separator is a char literal that converts implicitly to ushort, giving 32.
        /// Other separators can likewise be passed as char literals.
        /// </summary>
        int SaveAscii(string iFileName, ushort iSeparator = ' ', ProgressDelegate iThermo = null, int iOptionMask = 0, string iFormat = null, int iNumberOfDecimals = 6);
        short SaveIges(string iIgesFileName, int iUnitCode, ProgressDelegate iThermo = null);
        int SavePts(string iFileName, short iAppend, ProgressDelegate iThermo = null);
        int SavePtx(string iFileName, short iAppend, ProgressDelegate iThermo = null);
        int SaveDmis(string iFileName, string iCloudName, short iAppend, ProgressDelegate iThermo = null);
        short IsPointCloseTo(double iDistance, valradex.Point.MGPointT<double> iPoint);
        uint GetSplitEDataPartNumber();
        uint GetSplitEDataColorTypes();
        /// <summary>
        /// The averaged point comes back through oAveragePt, while oSelectedPoints is a
        /// caller-created cloud passed by reference for the method to fill. The MULongIndex is the
        /// method's own return value.
        /// </summary>
        valradex.MULongIndex GetPointAvr(valradex.Point.MGPointT<double> iCenter, double iRadius, ref valradex.Point.MGPointT<double> oAveragePt, IMGCloud oSelectedPoints);
        /// <summary>
        /// Every parameter after oClosestPt is optional, so the shortest call needs only the input
        /// point and a ref variable for the result.
        /// </summary>
        short GetClosestPoint(valradex.Point.MGPointT<double> iInputPt, ref valradex.Point.MGPointT<double> oClosestPt, valradex.Point.MGPointT<double>? iCenterPt = null, double iDist = 0.0, valradex.MULongIndex? oIndexOfPoint = null);
        short UpdatePointPosition(valradex.Point.MGPointT<double> iInputPt, valradex.Point.MGPointT<double> iNewPointPosition);
        /// <summary>
        /// This overload differs from the previous one by requiring the vector to respect, a cosine
        /// threshold and a ref nullable pseudo-normal. iVectorMode defaults to ScanDir, the zero
        /// value of MGCloudVectorMode.
        /// </summary>
        short GetClosestPoint(valradex.Point.MGPointT<double> iInputPt, ref valradex.Point.MGPointT<double> oClosestPt, valradex.Math.MGVectorT<double> iVectorToRespect, double iCosValue, ref valradex.Math.MGVectorT<double>? oPseudoNormal, double iDist = 0.0, valradex.MULongIndex? oIndexOfPoint = null, MGCloudVectorMode iVectorMode = MGCloudVectorMode.ScanDir);
        short GetHighestPoint(valradex.Math.MGVectorT<double> iDirection, ref valradex.Point.MGPointT<double> oHighestPnt);
        /// <summary>
        /// The default iCosMinValue of 2.0 lies outside [-1, 1], the range of any cosine.
        /// </summary>
        short GetProjPoint(valradex.Point.MGPointT<double> iPointToProject, valradex.Math.MGVectorT<double> iProjDir, double iAperture, ref valradex.Point.MGPointT<double> oPointResult, int iBitMask, double iCosMinValue = 2.0, valradex.MULongIndex? oPointIndex = null);
        int ProjectPoint(valradex.Point.MGPointT<double> iPointToProj, ref valradex.Point.MGPointT<double> oProjPoint, double iSqDistMax, valradex.Math.MGVectorT<double>? iPointToProjNormal = null, bool iIsNormalOriented = true, double iMaxCosVal = 0.0);
        /// <summary>
        /// The default iMaxCosVal of -2.0 is also outside the cosine range. The two optional output
        /// clouds default to null, and the compared cloud is returned as a new IMGCloud reference.
        /// </summary>
        valradex.Data.Cloud.IMGCloud CompareInspectWithMesh(valradex.Data.Surface.IMMesh iMeshForInspection, double iDistMax, int iProjMask = 0, ProgressDelegate ipThermo = null, valradex.Data.Cloud.IMGCloud opRefCloud = null, valradex.Data.Cloud.IMGCloud opDepCloud = null, int iOption = 5, valradex.Math.MGVectorT<double>? ipDirection = null, double iMaxCosVal = -2.0);
        /// <summary>
        /// The inside and outside clouds are caller-supplied objects that the method fills. The
        /// caller keeps ownership and must dispose them.
        /// </summary>
        int AddPointsInOutFeature(valradex.Data.Feature.IMGFeature iFeatureType, double iTolerance, valradex.Data.Cloud.IMGCloud oInsidePoints, valradex.Data.Cloud.IMGCloud oOutsidePoints, ProgressDelegate ipThermo = null);
        int SeparateCloudWithDistanceToPlane(valradex.Data.Feature.IMFPlane iPlane, double iTolerance, valradex.Data.Cloud.IMGCloud oInsidePoints, valradex.Data.Cloud.IMGCloud oOutsidePoints, ProgressDelegate iThermo = null);
        int SeparatePointWithMesh(valradex.Data.Surface.IMMesh iMesh, double iTolerance, valradex.Data.Cloud.IMGCloud oInsidePoints, valradex.Data.Cloud.IMGCloud oOutsidePoints, ProgressDelegate iThermo = null);
        int CleanWithObjectOrientation(valradex.Data.IMGComp iComp, valradex.Data.Cloud.IMGCloud CleanPoints, valradex.Data.Cloud.IMGCloud BadPoints, int iOptions = 0, double iAngle = 90.0, double Tolerance = -1.0, ProgressDelegate iThermo = null);
        int CleanWithLocalNormal(double iAngle, valradex.Data.Cloud.IMGCloud oCleanPoints, valradex.Data.Cloud.IMGCloud oBadPoints, ProgressDelegate iThermo = null);
        /// <summary>
        /// PtChange is passed by ref, so the method can report back through the caller's int as
        /// well as through its return value.
        /// </summary>
        int AddPointInDensity(valradex.Point.MGPointT<double> PtDouble, ref int PtChange, int Mode = 2, bool iApplyLargeCoordinatesOffset = true);
        /// <summary>
        /// The point count is passed separately, not read from the array's Length.
        /// </summary>
        int AddStripe(double[] iPoints, int iNbPoints, int iMode = 2, bool iApplyLargeCoordinatesOffset = true, int iOption = 0);
        int AddStripe(valradex.Scanner.IMStripeData iStripeData);
        void AddPointInMemory(valradex.Point.MGPointT<double> PtDouble);
        /// <summary>
        /// MemoryGainedIfCompacted returns a ulong estimate that can be queried without compacting.
        /// Compact itself only reports a bool.
        /// </summary>
        bool Compact(bool iIgnoreMemoryGain = false);
        ulong MemoryGainedIfCompacted();
        void OptimStructDisable();
        int GetOptimStructState();
        short DensityCheck(double iSquareBorderSize, int iNbPointPerSquare = 10, valradex.Data.Cloud.IMGCloud oLowerDensity = null, valradex.Data.Cloud.IMGCloud oHigherDensity = null, ProgressDelegate iThermo = null);
        void NormalTableCreate(double iDensity, MTokenParam<short> iFinishImmediately = null, int iMaskOption = 0);
        double NormalTableGetSize(bool iOption = true);
        void NormalTableReset();
        int NormalTableGetCloud(valradex.Data.Cloud.IMGCloud outCloud);
        int NoiseReductionInit(ProgressDelegate iThermo);
        int NoiseReductionSplit(uint Threshold, valradex.Data.Cloud.IMGCloud GoodPoints, valradex.Data.Cloud.IMGCloud BadPoints);
        /// <summary>
        /// A call with just the two ref arguments binds here, because the other BestPlane overloads
        /// require iOutputMulti and oPlaneMulti.
        /// </summary>
        int BestPlane(ref valradex.Point.MGPointT<double> oAveragePoint, ref valradex.Math.MGVectorT<double> oNormalVector, ProgressDelegate iThermo = null);
        int BestPlane(ref valradex.Point.MGPointT<double> ioAveragePoint, ref valradex.Math.MGVectorT<double> ioNormalVector, bool iOutputMulti, valradex.Data.Line.IMMultiline oPlaneMulti, uint iForce = 0, ProgressDelegate iThermo = null);
        /// <summary>
        /// This overload and the next share their first four parameters and are told apart only by
        /// the fifth argument's type: ref bool here, ref double in the next.
        /// </summary>
        int BestPlane(ref valradex.Point.MGPointT<double> ioAveragePoint, ref valradex.Math.MGVectorT<double> ioNormalVector, bool iOutputMulti, valradex.Data.Line.IMMultiline oPlaneMulti, ref bool oIsPlane, uint iForce = 0, ProgressDelegate iThermo = null);
        int BestPlane(ref valradex.Point.MGPointT<double> ioAveragePoint, ref valradex.Math.MGVectorT<double> ioNormalVector, bool iOutputMulti, valradex.Data.Line.IMMultiline oPlaneMulti, ref double oDistWorstPoint, ref double oStandardDeviation, uint iForce = 0, ProgressDelegate iThermo = null);
        /// <summary>
        /// This overload alone starts with iNbPointElim and also returns worst and best points.
        /// Both go into caller-supplied IMGCloud objects.
        /// </summary>
        int BestPlane(uint iNbPointElim, ref valradex.Point.MGPointT<double> ioAveragePoint, ref valradex.Math.MGVectorT<double> ioNormalVector, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Line.IMMultiline oPlaneMulti, valradex.Data.Cloud.IMGCloud oWorstPoints, valradex.Data.Cloud.IMGCloud oBestPoints, uint iForce = 0, ProgressDelegate iThermo = null);
        /// <summary>
        /// The force argument is typed as MGCloudBestRectangleForce, so combined flags can be
        /// written with the | operator. The uint overload below needs an explicit cast.
        /// </summary>
        int BestRectangle(uint iNbPointElim, MGCloudBestRectangleForce iForce, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormal, ref valradex.Math.MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Cloud.IMGCloud oWorstPoints = null, valradex.Data.Cloud.IMGCloud oBestPoints = null, ProgressDelegate iThermo = null);
        int BestRectangle(uint iForce, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormal, ref valradex.Math.MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = null);
        int BestRoundSlot(uint iNbPointElim, MGCloudBestRoundSlotForce iForce, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormal, ref valradex.Math.MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Cloud.IMGCloud oWorstPoints = null, valradex.Data.Cloud.IMGCloud oBestPoints = null, ProgressDelegate iThermo = null, bool areEdgePoints = false);
        int BestRoundSlot(MGCloudBestRoundSlotForce iForce, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormal, ref valradex.Math.MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = null, bool iAreEdgePoints = false);
        /// <summary>
        /// iForce is a plain uint here. iNumberOfSides is a ulong and is passed by value, so the
        /// method cannot change it.
        /// </summary>
        int BestN_Polygon(uint iNbPointElim, uint iForce, ulong iNumberOfSides, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormal, ref valradex.Math.MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Cloud.IMGCloud oWorstPoints = null, valradex.Data.Cloud.IMGCloud oBestPoints = null, ProgressDelegate iThermo = null);
        int BestN_Polygon(uint iForce, ulong iNumberOfSides, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormal, ref valradex.Math.MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = null);
        int BestOblongCylinder(uint iForce, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormal, ref valradex.Math.MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = null);
        /// <summary>
        /// iForce is a uint, so MGCloudBestConeForce values must be cast. For example,
        /// (uint)(CN_FORCE_AXIS_VECTOR | CN_FORCE_APEX_ANGLE) is 1 | 8 = 9.
        /// </summary>
        int BestCone(uint iForce, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioAxis, ref double ioRadiusAtBase, ref double ioHalfApexAngleRad, ref double oLength, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = null, uint iNbPointElim = 0, valradex.Data.Cloud.IMGCloud oWorstPoints = null, valradex.Data.Cloud.IMGCloud oBestPoints = null);
        /// <summary>
        /// Unlike BestPlane and BestCylinder, the circle fits write worst and best points into
        /// IMPointCloud objects, not IMGCloud.
        /// </summary>
        int BestCircle(uint iNbPointElim, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormalVector, ref double ioRadius, uint iForce, bool iForcePlane, ref double oDistWorstPoint, ref double oTheStandardDeviation, valradex.Data.Line.IMMultiline oPlaneMulti, valradex.Data.Cloud.IMPointCloud oWorstPoints, valradex.Data.Cloud.IMPointCloud oBestPoints, ProgressDelegate iThermo = null);
        short BestCircleInner(uint iNbPointElim, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormalVector, ref double ioRadius, uint iForce, bool iForcePlane, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Line.IMMultiline oPlaneMulti = null, valradex.Data.Cloud.IMPointCloud oWorstPoints = null, valradex.Data.Cloud.IMPointCloud oBestPoints = null);
        short BestCircleOuter(uint iNbPointElim, ref valradex.Point.MGPointT<double> ioCenter, ref valradex.Math.MGVectorT<double> ioNormalVector, ref double ioRadius, uint iForce, bool iForcePlane, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Line.IMMultiline oPlaneMulti = null, valradex.Data.Cloud.IMPointCloud oWorstPoints = null, valradex.Data.Cloud.IMPointCloud oBestPoints = null);
        int BestCylinder(uint iForce, ref valradex.Point.MGPointT<double> ioCenter1, ref valradex.Point.MGPointT<double> ioCenter2, ref double ioRadius, valradex.Data.Line.IMMultiline oCylMulti, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = null);
        int BestCylinder(uint iNbPointElim, uint iForce, ref valradex.Point.MGPointT<double> ioCenter1, ref valradex.Point.MGPointT<double> ioCenter2, ref double ioRadius, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Line.IMMultiline oCylMulti, valradex.Data.Cloud.IMGCloud oWorstPoints, valradex.Data.Cloud.IMGCloud oBestPoints, ProgressDelegate iThermo = null);
        /// <summary>
        /// Because ExceptionMessage is an out parameter, every implementation must assign it on
        /// every return path. Callers need no initial value.
        /// </summary>
        int ExtractPlane(double iTolerance, valradex.Point.MGPointT<double>[] iSeedPoint, uint iForce, ref valradex.Point.MGPointT<double> oPtPlane, ref valradex.Math.MGVectorT<double> oNormalVector, ref double oDistWorstPoint, ref double oStandardDeviation, valradex.Data.Cloud.IMPointCloud oExtractedCloud, valradex.Data.Line.IMMultiline oPlaneMulti, ProgressDelegate iThermo, out string ExceptionMessage, valradex.Data.Cloud.IMPointCloud oCloudWithoutExtractedPts = null, double iMaxCosVal = 0.0);
        int ExtractSphere(double iTolerance, valradex.Point.MGPointT<double>[] iSeedPoints, uint iForce, ref valradex.Point.MGPointT<double> ioCenter, ref double ioRadius, ref double oDistWorstPoint, ref double _oStandardDeviation, valradex.Data.Cloud.IMPointCloud oExtractedCloud, valradex.Data.Line.IMMultiline oSphereMulti = null, ProgressDelegate iThermo = null, valradex.Data.Cloud.IMPointCloud oCloudWithoutExtractedPts = null);
        /// <summary>
        /// A bare null as the second argument fits both the IMGCloud and the ProgressDelegate
        /// parameter of the two Reduce overloads. The call is then ambiguous unless the null is
        /// cast.
        /// </summary>
        int Reduce(uint iNumberOfPoint, valradex.Data.Cloud.IMGCloud oOutCloud, ProgressDelegate iThermo = null);
        int Reduce(uint iNumberOfPoint, ProgressDelegate iThermo = null);
        /// <summary>
        /// Both values are ref, so the caller's point count is read and may be rewritten, alongside
        /// the grid size.
        /// </summary>
        int GetGridSize(ref uint ioNumberOfPoint, ref double oGrid);
        int ReduceBest(double iMiniAverageDist, double iMaxAverageDist, valradex.Data.Cloud.IMGCloud oOutCloud, ProgressDelegate iThermo);
        /// <summary>
        /// The result list is supplied by the caller and filled by the method, so the caller owns
        /// the list and the clouds added to it.
        /// </summary>
        int ExplodeByPatch(System.Collections.Generic.IList<valradex.Data.Cloud.IMGCloud> oCloudResult, int iOption, ProgressDelegate ioThermo = null);
        int ExplodeByTile(System.Collections.Generic.IList<valradex.Data.Cloud.IMGCloud> oCloudResult, int iOption, ProgressDelegate ioThermo = null);
        int ExplodeWithScanPos(System.Collections.Generic.IList<valradex.Data.Cloud.IMGCloud> oCloudResult, int iOption, ProgressDelegate iThermo = null);
        int FilterWithScanDir(double iAngleInDegTreshold, int iOption, uint iStartIndexFilter = 0, uint iEndIndexFilter = 0, valradex.Data.Cloud.IMGCloud oRejectedPoints = null, ProgressDelegate iThermo = null);
        /// <summary>
        /// NewStripe takes a required orientation and an optional position, while NewPatch makes
        /// both optional, keyed by a ulong identifier.
        /// </summary>
        bool NewStripe(string iName, valradex.Math.MGVectorT<double> iOrientation, valradex.Point.MGPointT<double>? iPosition = null);
        bool NewPatch(ulong iUID, valradex.Point.MGPointT<double>? iScannerPosition = null, valradex.Math.MGVectorT<double>? iOrientation = null, string iPatchName = null);
    }

    /// <summary>
    /// The values are distinct powers of two, so they can be OR-ed together. The enum lacks the
    /// [Flags] attribute, so ToString on a combined value such as 9 yields the number, not the
    /// names.
    /// </summary>
    public enum MGCloudBestConeForce
    {
        CN_NO_FORCE = 0,
        CN_FORCE_AXIS_VECTOR = 1,
        CN_FORCE_AXIS_LOCATION = 2,
        CN_FORCE_DIAMETRE_AT_AXIS_LOCATION = 4,
        CN_FORCE_APEX_ANGLE = 8
    }

    /// <summary>
    /// Each constraint occupies one bit, so constraints combine by OR. For example, FORCE_NORMAL |
    /// FORCE_LENGTH | FORCE_WIDTH gives 1 + 8 + 16 = 25.
    /// </summary>
    public enum MGCloudBestRectangleForce
    {
        NO_FORCE = 0,
        FORCE_NORMAL = 1,
        FORCE_PLANE = 2,
        FORCE_MAIN_DIRECTION = 4,
        FORCE_LENGTH = 8,
        FORCE_WIDTH = 16,
        FORCE_SQUARE = 32,
        FORCE_IN_BEST_PLANE = 64,
        FORCE_CENTER = 128
    }

    /// <summary>
    /// The value 32 is skipped, so every member here has the same number as its same-named
    /// counterpart in MGCloudBestRectangleForce. Casting a rectangle value that contains
    /// FORCE_SQUARE yields a bit with no name in this enum.
    /// </summary>
    public enum MGCloudBestRoundSlotForce
    {
        RS_NO_FORCE = 0,
        RS_FORCE_NORMAL = 1,
        RS_FORCE_PLANE = 2,
        RS_FORCE_MAIN_DIRECTION = 4,
        RS_FORCE_LENGTH = 8,
        RS_FORCE_WIDTH = 16,
        RS_FORCE_IN_BEST_PLANE = 64,
        RS_FORCE_CENTER = 128
    }

    /// <summary>
    /// Members take the implicit values 0, 1 and 2 in declaration order, so reordering them changes
    /// any value stored as an integer.
    /// </summary>
    public enum MGCloudOperation
    {
        Delete,
        Create,
        ReturnPointerOnly
    }

    /// <summary>
    /// The implicit values run from 0 to 3, so default(MGCloudScoreAsInspectionPolicy) is
    /// SetScoreAsInspectionInBothCloud.
    /// </summary>
    public enum MGCloudScoreAsInspectionPolicy
    {
        SetScoreAsInspectionInBothCloud,
        SetScoreAsInspectionInSelectedCloudOnly,
        SetScoreAsInspectionInNotSelectedCloudOnly,
        NeverSetScore
    }

    /// <summary>
    /// ScanDir is 0, the default of this type and the default vector mode in GetClosestPoint.
    /// </summary>
    public enum MGCloudVectorMode
    {
        ScanDir,
        Normal
    }

    public enum MGCloudWaitMode
    {
        /// <summary>
        /// The names and order match MPointCloudSpaceTreeWaitMode, so casting through the
        /// underlying int maps each member to the same-named one there.
        /// </summary>
        NoWait,
        Wait,
        AbortAndWait
    }
}
