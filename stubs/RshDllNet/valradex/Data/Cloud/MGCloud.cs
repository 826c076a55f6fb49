// Stand-in for RshDllNet: the kernel's general point cloud. Points, normals and per-point extra
// values are kept here; every analysis needs the native kernel.
using RshDllNet;
using valradex.Math;
using valradex.Math.Algebra;
using valradex.Point;

namespace valradex.Data.Cloud
{
    public class MGCloud : Wrapper, IMGCloud
    {
        internal readonly List<MGPointT<double>> Points = new();
        internal readonly List<MGVectorT<double>> Normals = new();
        internal List<ulong> PointIndices;
        internal List<double> Scores;

        public MGCloud()
        {
        }

        public MGCloud(IMGCloud iCloud)
        {
            var other = (MGCloud)iCloud;
            Points.AddRange(other.Points);
            Normals.AddRange(other.Normals);
            PointIndices = other.PointIndices?.ToList();
            Scores = other.Scores?.ToList();
        }

        public MULongIndex GetNumber() => Points.Count;

        public void AddPointInMemory(MGPointT<double> PtDouble) => Points.Add(PtDouble);

        public void Empty()
        {
            Points.Clear();
            Normals.Clear();
            PointIndices = null;
            Scores = null;
        }

        public void Translate(MGVectorT<double> VectorToAdd)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = Points[i] + VectorToAdd;
            }
        }

        public bool Transform(IMMatrix3x4 MatToMult)
        {
            var rotation = MatToMult.GetRotationMatrix();
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = MatToMult.Transform(Points[i]);
            }
            for (int i = 0; i < Normals.Count; i++)
            {
                Normals[i] = rotation.Transform(Normals[i]);
            }
            return true;
        }

        #region Kernel calls (no native kernel here)
        /// <summary>
        /// From here to the end of the class, every method in this stub throws the
        /// DllNotFoundException built by Kernel.Missing, whatever its arguments. None of them
        /// reads, changes or returns cloud data, and none of them loads or saves a file; the real
        /// wrapper hands these calls to the native point-cloud kernel.
        /// </summary>
        public int Type() => throw Kernel.Missing();
        public bool HasColor() => throw Kernel.Missing();
        public bool HasInspection() => throw Kernel.Missing();
        public string fileName() => throw Kernel.Missing();
        public void SetFileName(string iTheFileName) => throw Kernel.Missing();
        public void OpenCloudFile() => throw Kernel.Missing();
        public void CloseCloudFile() => throw Kernel.Missing();
        public MGPointT<double> GetCenterPoint() => throw Kernel.Missing();
        public short GetCentroid(ref MGPointT<double> Centroid) => throw Kernel.Missing();
        public void SetScanningDirection(MGVectorT<double> iScanningDirection) => throw Kernel.Missing();
        public void SetScanningPosition(MGPointT<double> iScanningPosition) => throw Kernel.Missing();
        public int ComputePointNormals(double iNeighborhoodSearchRadius = 0.0, int iOptionMask = 0, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public double GetMaxDimension() => throw Kernel.Missing();
        public MGPointT<double> GetLowerPoint() => throw Kernel.Missing();
        public MGPointT<double> GetUpperPoint() => throw Kernel.Missing();
        public bool Append(Data.Cloud.IMGCloud CloudToAppend, ProgressDelegate iThermo = default, int Mode = 2) => throw Kernel.Missing();
        public float GetValMin() => throw Kernel.Missing();
        public float GetValMax() => throw Kernel.Missing();
        public int GetGradientRange(ref float oValMin, ref float oValMax) => throw Kernel.Missing();
        public int GetGradientRange(ref float oValMin, ref float oValMax, bool iRecompute = false) => throw Kernel.Missing();
        public int GetGradientRangeWithin(ref float oValMin, ref float oValMax, float iRangeMin, float iRangeMax) => throw Kernel.Missing();
        public bool IsScanningDirectionDefinedOnAllPoints() => throw Kernel.Missing();
        public bool IsScanningPositionDefinedOnAllPoints() => throw Kernel.Missing();
        public void SetColor(float iRed, float iGreen, float iBlue, bool iOverWrite) => throw Kernel.Missing();
        public Math.Algebra.IMMatrix3x3 GetInertia(MGPointT<double>? oCentroid) => throw Kernel.Missing();
        public short ComputeFlatAndCurvedAreas(double iNeighborhoodRadius = 0.0, ProgressDelegate iThermo = default, uint iOptionMask = 0) => throw Kernel.Missing();
        public void SetThreadSafe() => throw Kernel.Missing();
        public void Sort() => throw Kernel.Missing();
        public int ProjectOnPoly(Data.Surface.IMMesh iProjPoly, Data.Cloud.IMPointCloud oCloudResult, ProgressDelegate iThermo, MGVectorT<double>? iProjDir = default, MGPointT<double>? iProjOrigin = default, uint iOptionMask = 0) => throw Kernel.Missing();
        public int ProjectOnPlane(MGPointT<double> iPlanePoint, MGVectorT<double> iPlaneNormal, Data.Cloud.IMGCloud oCloud, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public void ComputeDeviationsToFeature(Data.Feature.IMGFeature iFeature) => throw Kernel.Missing();
        public double GetMeanDist2Axis(MGPointT<double> iAxisPoint, MGVectorT<double> iAxisVector) => throw Kernel.Missing();
        public double GetMeanDist2Plane(MGPointT<double> iPlanePoint, MGVectorT<double> iPlaneVector, bool iAbsDist = true) => throw Kernel.Missing();
        public double GetMeanDist2Point(MGPointT<double> iPoint) => throw Kernel.Missing();
        public double GetMeanDist2Cone(Data.Feature.IMFCone iCone) => throw Kernel.Missing();
        public int LoadCloudESRI(string iSourceFileName, ProgressDelegate TheThermo = default) => throw Kernel.Missing();
        public void LoadCloudAscii(string iSourceFileName, ProgressDelegate iThermo = default, uint iNbPtToKeep = 0, string iFormat = default, uint iOptions = 1) => throw Kernel.Missing();
        public void LoadCloudCSLM(string iSourceFileName, ushort iSeparator = 44, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public void LoadCloud3PI(string SourceFileName, ProgressDelegate iThermo = default, int iTransfo = 0) => throw Kernel.Missing();
        public void LoadCloudSTL(string iSourceFileName, ProgressDelegate iThermo = default, int iOptionMask = 0) => throw Kernel.Missing();
        public void LoadCloudPLY(string iPlyFileName, ProgressDelegate iThermo = default, uint iNbPtToKeep = 0) => throw Kernel.Missing();
        public void LoadCloudRaw(string iFilename) => throw Kernel.Missing();
        public void LoadCloudNSD(string iFileName, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public void LoadCloudDmis(string iRomerSourceFileToRead) => throw Kernel.Missing();
        public int LoadCloudPsl(string iFilename, ProgressDelegate iThermo = default, uint NbPtToKeep = 0, uint iOptions = 1) => throw Kernel.Missing();
        public int SaveNSD(string iFileName, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int SaveAscii(string iFileName, ushort iSeparator = 32, ProgressDelegate iThermo = default, int iOptionMask = 0, string iFormat = default, int iNumberOfDecimals = 6) => throw Kernel.Missing();
        public short SaveIges(string iIgesFileName, int iUnitCode, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int SavePts(string iFileName, short iAppend, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int SavePtx(string iFileName, short iAppend, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int SaveDmis(string iFileName, string iCloudName, short iAppend, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public short IsPointCloseTo(double iDistance, MGPointT<double> iPoint) => throw Kernel.Missing();
        public uint GetSplitEDataPartNumber() => throw Kernel.Missing();
        public uint GetSplitEDataColorTypes() => throw Kernel.Missing();
        public MULongIndex GetPointAvr(MGPointT<double> iCenter, double iRadius, ref MGPointT<double> oAveragePt, Data.Cloud.IMGCloud oSelectedPoints) => throw Kernel.Missing();
        public short GetClosestPoint(MGPointT<double> iInputPt, ref MGPointT<double> oClosestPt, MGPointT<double>? iCenterPt = default, double iDist = 0.0, MULongIndex? oIndexOfPoint = default) => throw Kernel.Missing();
        public short UpdatePointPosition(MGPointT<double> iInputPt, MGPointT<double> iNewPointPosition) => throw Kernel.Missing();
        public short GetClosestPoint(MGPointT<double> iInputPt, ref MGPointT<double> oClosestPt, MGVectorT<double> iVectorToRespect, double iCosValue, ref MGVectorT<double>? oPseudoNormal, double iDist = 0.0, MULongIndex? oIndexOfPoint = default, Data.Cloud.MGCloudVectorMode iVectorMode = 0) => throw Kernel.Missing();
        public short GetHighestPoint(MGVectorT<double> iDirection, ref MGPointT<double> oHighestPnt) => throw Kernel.Missing();
        public short GetProjPoint(MGPointT<double> iPointToProject, MGVectorT<double> iProjDir, double iAperture, ref MGPointT<double> oPointResult, int iBitMask, double iCosMinValue = 2.0, MULongIndex? oPointIndex = default) => throw Kernel.Missing();
        public int ProjectPoint(MGPointT<double> iPointToProj, ref MGPointT<double> oProjPoint, double iSqDistMax, MGVectorT<double>? iPointToProjNormal = default, bool iIsNormalOriented = true, double iMaxCosVal = 0.0) => throw Kernel.Missing();
        public Data.Cloud.IMGCloud CompareInspectWithMesh(Data.Surface.IMMesh iMeshForInspection, double iDistMax, int iProjMask = 0, ProgressDelegate ipThermo = default, Data.Cloud.IMGCloud opRefCloud = default, Data.Cloud.IMGCloud opDepCloud = default, int iOption = 5, MGVectorT<double>? ipDirection = default, double iMaxCosVal = -2.0) => throw Kernel.Missing();
        public int AddPointsInOutFeature(Data.Feature.IMGFeature iFeatureType, double iTolerance, Data.Cloud.IMGCloud oInsidePoints, Data.Cloud.IMGCloud oOutsidePoints, ProgressDelegate ipThermo = default) => throw Kernel.Missing();
        public int SeparateCloudWithDistanceToPlane(Data.Feature.IMFPlane iPlane, double iTolerance, Data.Cloud.IMGCloud oInsidePoints, Data.Cloud.IMGCloud oOutsidePoints, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int SeparatePointWithMesh(Data.Surface.IMMesh iMesh, double iTolerance, Data.Cloud.IMGCloud oInsidePoints, Data.Cloud.IMGCloud oOutsidePoints, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int CleanWithObjectOrientation(Data.IMGComp iComp, Data.Cloud.IMGCloud CleanPoints, Data.Cloud.IMGCloud BadPoints, int iOptions = 0, double iAngle = 90.0, double Tolerance = -1.0, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int CleanWithLocalNormal(double iAngle, Data.Cloud.IMGCloud oCleanPoints, Data.Cloud.IMGCloud oBadPoints, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int AddPointInDensity(MGPointT<double> PtDouble, ref int PtChange, int Mode = 2, bool iApplyLargeCoordinatesOffset = true) => throw Kernel.Missing();
        public int AddStripe(double[] iPoints, int iNbPoints, int iMode = 2, bool iApplyLargeCoordinatesOffset = true, int iOption = 0) => throw Kernel.Missing();
        public int AddStripe(Scanner.IMStripeData iStripeData) => throw Kernel.Missing();
        public bool Compact(bool iIgnoreMemoryGain = false) => throw Kernel.Missing();
        public ulong MemoryGainedIfCompacted() => throw Kernel.Missing();
        public void OptimStructDisable() => throw Kernel.Missing();
        public int GetOptimStructState() => throw Kernel.Missing();
        public short DensityCheck(double iSquareBorderSize, int iNbPointPerSquare = 10, Data.Cloud.IMGCloud oLowerDensity = default, Data.Cloud.IMGCloud oHigherDensity = default, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public void NormalTableCreate(double iDensity, MTokenParam<short> iFinishImmediately = default, int iMaskOption = 0) => throw Kernel.Missing();
        public double NormalTableGetSize(bool iOption = true) => throw Kernel.Missing();
        public void NormalTableReset() => throw Kernel.Missing();
        public int NormalTableGetCloud(Data.Cloud.IMGCloud outCloud) => throw Kernel.Missing();
        public int NoiseReductionInit(ProgressDelegate iThermo) => throw Kernel.Missing();
        public int NoiseReductionSplit(uint Threshold, Data.Cloud.IMGCloud GoodPoints, Data.Cloud.IMGCloud BadPoints) => throw Kernel.Missing();
        public int BestPlane(ref MGPointT<double> oAveragePoint, ref MGVectorT<double> oNormalVector, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestPlane(ref MGPointT<double> ioAveragePoint, ref MGVectorT<double> ioNormalVector, bool iOutputMulti, Data.Line.IMMultiline oPlaneMulti, uint iForce = 0, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestPlane(ref MGPointT<double> ioAveragePoint, ref MGVectorT<double> ioNormalVector, bool iOutputMulti, Data.Line.IMMultiline oPlaneMulti, ref bool oIsPlane, uint iForce = 0, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestPlane(ref MGPointT<double> ioAveragePoint, ref MGVectorT<double> ioNormalVector, bool iOutputMulti, Data.Line.IMMultiline oPlaneMulti, ref double oDistWorstPoint, ref double oStandardDeviation, uint iForce = 0, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestPlane(uint iNbPointElim, ref MGPointT<double> ioAveragePoint, ref MGVectorT<double> ioNormalVector, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Line.IMMultiline oPlaneMulti, Data.Cloud.IMGCloud oWorstPoints, Data.Cloud.IMGCloud oBestPoints, uint iForce = 0, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestRectangle(uint iNbPointElim, Data.Cloud.MGCloudBestRectangleForce iForce, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormal, ref MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Cloud.IMGCloud oWorstPoints = default, Data.Cloud.IMGCloud oBestPoints = default, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestRectangle(uint iForce, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormal, ref MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestRoundSlot(uint iNbPointElim, Data.Cloud.MGCloudBestRoundSlotForce iForce, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormal, ref MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Cloud.IMGCloud oWorstPoints = default, Data.Cloud.IMGCloud oBestPoints = default, ProgressDelegate iThermo = default, bool areEdgePoints = false) => throw Kernel.Missing();
        public int BestRoundSlot(Data.Cloud.MGCloudBestRoundSlotForce iForce, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormal, ref MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = default, bool iAreEdgePoints = false) => throw Kernel.Missing();
        public int BestN_Polygon(uint iNbPointElim, uint iForce, ulong iNumberOfSides, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormal, ref MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Cloud.IMGCloud oWorstPoints = default, Data.Cloud.IMGCloud oBestPoints = default, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestN_Polygon(uint iForce, ulong iNumberOfSides, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormal, ref MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestOblongCylinder(uint iForce, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormal, ref MGVectorT<double> ioMainDirection, ref double ioLength, ref double ioWidth, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestCone(uint iForce, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioAxis, ref double ioRadiusAtBase, ref double ioHalfApexAngleRad, ref double oLength, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = default, uint iNbPointElim = 0, Data.Cloud.IMGCloud oWorstPoints = default, Data.Cloud.IMGCloud oBestPoints = default) => throw Kernel.Missing();
        public int BestCircle(uint iNbPointElim, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormalVector, ref double ioRadius, uint iForce, bool iForcePlane, ref double oDistWorstPoint, ref double oTheStandardDeviation, Data.Line.IMMultiline oPlaneMulti, Data.Cloud.IMPointCloud oWorstPoints, Data.Cloud.IMPointCloud oBestPoints, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public short BestCircleInner(uint iNbPointElim, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormalVector, ref double ioRadius, uint iForce, bool iForcePlane, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Line.IMMultiline oPlaneMulti = default, Data.Cloud.IMPointCloud oWorstPoints = default, Data.Cloud.IMPointCloud oBestPoints = default) => throw Kernel.Missing();
        public short BestCircleOuter(uint iNbPointElim, ref MGPointT<double> ioCenter, ref MGVectorT<double> ioNormalVector, ref double ioRadius, uint iForce, bool iForcePlane, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Line.IMMultiline oPlaneMulti = default, Data.Cloud.IMPointCloud oWorstPoints = default, Data.Cloud.IMPointCloud oBestPoints = default) => throw Kernel.Missing();
        public int BestCylinder(uint iForce, ref MGPointT<double> ioCenter1, ref MGPointT<double> ioCenter2, ref double ioRadius, Data.Line.IMMultiline oCylMulti, ref double oDistWorstPoint, ref double oStandardDeviation, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int BestCylinder(uint iNbPointElim, uint iForce, ref MGPointT<double> ioCenter1, ref MGPointT<double> ioCenter2, ref double ioRadius, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Line.IMMultiline oCylMulti, Data.Cloud.IMGCloud oWorstPoints, Data.Cloud.IMGCloud oBestPoints, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int ExtractPlane(double iTolerance, MGPointT<double>[] iSeedPoint, uint iForce, ref MGPointT<double> oPtPlane, ref MGVectorT<double> oNormalVector, ref double oDistWorstPoint, ref double oStandardDeviation, Data.Cloud.IMPointCloud oExtractedCloud, Data.Line.IMMultiline oPlaneMulti, ProgressDelegate iThermo, out string ExceptionMessage, Data.Cloud.IMPointCloud oCloudWithoutExtractedPts = default, double iMaxCosVal = 0.0) => throw Kernel.Missing();
        public int ExtractSphere(double iTolerance, MGPointT<double>[] iSeedPoints, uint iForce, ref MGPointT<double> ioCenter, ref double ioRadius, ref double oDistWorstPoint, ref double _oStandardDeviation, Data.Cloud.IMPointCloud oExtractedCloud, Data.Line.IMMultiline oSphereMulti = default, ProgressDelegate iThermo = default, Data.Cloud.IMPointCloud oCloudWithoutExtractedPts = default) => throw Kernel.Missing();
        public int Reduce(uint iNumberOfPoint, Data.Cloud.IMGCloud oOutCloud, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int Reduce(uint iNumberOfPoint, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int GetGridSize(ref uint ioNumberOfPoint, ref double oGrid) => throw Kernel.Missing();
        public int ReduceBest(double iMiniAverageDist, double iMaxAverageDist, Data.Cloud.IMGCloud oOutCloud, ProgressDelegate iThermo) => throw Kernel.Missing();
        public int ExplodeByPatch(IList<Data.Cloud.IMGCloud> oCloudResult, int iOption, ProgressDelegate ioThermo = default) => throw Kernel.Missing();
        public int ExplodeByTile(IList<Data.Cloud.IMGCloud> oCloudResult, int iOption, ProgressDelegate ioThermo = default) => throw Kernel.Missing();
        public int ExplodeWithScanPos(IList<Data.Cloud.IMGCloud> oCloudResult, int iOption, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public int FilterWithScanDir(double iAngleInDegTreshold, int iOption, uint iStartIndexFilter = 0, uint iEndIndexFilter = 0, Data.Cloud.IMGCloud oRejectedPoints = default, ProgressDelegate iThermo = default) => throw Kernel.Missing();
        public bool NewStripe(string iName, MGVectorT<double> iOrientation, MGPointT<double>? iPosition = default) => throw Kernel.Missing();
        public bool NewPatch(ulong iUID, MGPointT<double>? iScannerPosition = default, MGVectorT<double>? iOrientation = default, string iPatchName = default) => throw Kernel.Missing();
        #endregion
    }
}
