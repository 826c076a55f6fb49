/*
 * Declares the scanner acquisition contracts and the enums they exchange. Sensor data comes as
 * stripes and tiles; there is a stripe filter, and a grid table that receives that data and yields
 * meshes and clouds. Finalization and grid option objects configure the table, and a trajectory
 * holds timestamped positions and poses. A grid table comes from IMIGridTableStatic.Create with a
 * cell size and, optionally, an IMGridOptions that can itself carry IMIsMisalignedOptions. The
 * table tests stripes and tiles with IsCompatible or IsMisaligned, accepts them with AddStripe or
 * AddTile, and gives results back through its GetAll members and FinalizeMesh.
 */
using System;
using System.Collections.Generic;

namespace valradex.Scanner
{
	#region "Types publics"

	/**
	 * Mesh finalization options.
	 */
	public interface IMFinalizeOptions : IWrapper, IDisposable
	{
		void SetMode(MFinalizeOptionsMode iMode);
		void SetReduceParam(double iReduceMaxSizeTriangleRatio);
		/// <summary>
		/// SetRefineParam takes two doubles and an int maximum triangle count, while SetReduceParam
		/// takes one double.
		/// </summary>
		void SetRefineParam(double iRefineDeviationRatio, double iRefineMinSizeTriangleRatio, int iMaxNbTriangles);
		void SetLastStep(MFinalizeOptionsLastStep iLastStep);
		void SetOptionFlags(MFinalizeOptionsFlags iFlag);
	}

	/**
	 * Grid options.
	 */
	public interface IMGridOptions : IWrapper, IDisposable
	{
		/// <summary>
		/// All four primary options have defaults, so a call with no arguments passes merge
		/// distance 1.0, area ratio 10.0, smoothing 5 and overlap distance 1.
		/// </summary>
		void SetPrimaryOptions(double iMergeDist = 1.0, double iMaxAreaRatio = 10.0, int iSmoothing = 5, int iOverlapDistance = 1);
		/// <summary>
		/// Misalignment settings are a separate IMIsMisalignedOptions object that is attached here,
		/// not set through the grid options' own members.
		/// </summary>
		void SetIsMisalignedOptions(IMIsMisalignedOptions iIsMisalignedOptions);
		void SetHoleSize(double iHoleSize);
		void SetExtendBorder(int iNbCellExtend);
		/// <summary>
		/// SetOptionFlags takes MGridOptionsFlags, whose values are distinct powers of two and can
		/// be combined with |.
		/// </summary>
		void SetOptionFlags(MGridOptionsFlags iFlag);
	}

	/**
	 * Grid table.
	 */
	public interface IMIGridTable : IWrapper, IDisposable
	{
		/// <summary>
		/// IsCompatible answers with an MGridElementInsertion for a stripe or tile checked against
		/// iMaxGridAngle. It is a separate call from AddStripe and AddTile, which return only a
		/// bool.
		/// </summary>
		MGridElementInsertion IsCompatible(IMStripeData iStripe, double iMaxGridAngle);
		MGridElementInsertion IsCompatible(IMTileData iTileData, double iMaxGridAngle);
		bool AddStripe(IMStripeData iStripe);
		bool AddTile(IMTileData iTile);
		uint GetNumberOfGrids();
		double GetGridCellSize();
		int GetSmoothingFactor();
		double GetMaxMergingDist();
		/// <summary>
		/// The legacy validation overload is marked obsolete with its error flag false, so calls
		/// still compile with a warning. It takes an IMGCloud, where ValidateCurrentGrid takes an
		/// IMPointCloud.
		/// </summary>
		[Obsolete("** Replaced by rsh::Scanner::IGridTable::ValidateCurrentGrid, ** Ralbebex is no longer supporting this function. Deprecated in version 25.07 will be removed in next release **", false)]
		void ValidateCurrentGridLegacy(valradex.Data.Cloud.IMGCloud ioCloudToEvaluate = null, ProgressDelegate ipThermo = null);
		void ValidateCurrentGrid(valradex.Data.Cloud.IMPointCloud ioCloudToEvaluate = null, ProgressDelegate ipThermo = null);
		void MergeCurrentGrid();
		/// <summary>
		/// GetAllValidPolys, GetAllPolys and GetAllValidClouds take a caller-supplied output list
		/// and return a uint. GetAllPolys also requires iOnlyChanged, while the other two need only
		/// the list.
		/// </summary>
		uint GetAllValidPolys(IList<valradex.Data.Surface.IMMesh> oPolys, bool iAttachExtraDataOnVertices = false, ProgressDelegate ipThermo = null);
		uint GetAllPolys(IList<valradex.Data.Surface.IMMesh> oPolys, bool iOnlyChanged, bool iAttachExtraDataOnVertices = false, ProgressDelegate ipThermo = null);
		uint GetAllValidClouds(IList<valradex.Data.Cloud.IMPointCloud> oClouds, ProgressDelegate ipThermo = null);
		bool AreGridsValid();
		void Transfer(IMIGridTable iGridTableToTransfer);
		/// <summary>
		/// Both IsMisaligned overloads return an MExitCode and write a double through
		/// oMinAvgMisalignedProjDist. Because that parameter is ref, the caller's variable must be
		/// definitely assigned before the call.
		/// </summary>
		valradex.Scanner.IsMisaligned.MExitCode IsMisaligned(IMStripeData iStripe, double iMaxDistToGrid, double iMaxCosAngle, ref double oMinAvgMisalignedProjDist);
		valradex.Scanner.IsMisaligned.MExitCode IsMisaligned(IMTileData iTile, double iMaxDistToGrid, double iMaxCosAngle, ref double oMinAvgMisalignedProjDist);
		/// <summary>
		/// FinalizeMesh has a current overload taking IMPointCloud and an obsolete one taking
		/// IMGCloud. Both take an IMFinalizeOptions and return one IMMesh.
		/// </summary>
		valradex.Data.Surface.IMMesh FinalizeMesh(valradex.Data.Cloud.IMPointCloud iScanningCloud, IMFinalizeOptions iOptions, ProgressDelegate ipThermo = null);
		[Obsolete("** Replaced by rsh::Scanner::IGridTable::FinalizeMesh, ** Ralbebex is no longer supporting this function. Deprecated in version 25.07 will be removed in next release **", false)]
		valradex.Data.Surface.IMMesh FinalizeMesh(valradex.Data.Cloud.IMGCloud iScanningCloud, IMFinalizeOptions iOptions, ProgressDelegate ipThermo = null);
		int SaveToFile(string iFileName);
		int LoadFromFile(string iFileName);
		void Transform(valradex.Math.Algebra.IMMatrix3x4 iMatrix);
	}

	/**
	 * Grid table static functions.
	 */
	public interface IMIGridTableStatic
	{
		/// <summary>
		/// Create takes either a cell size together with IMGridOptions, or a single size with no
		/// options argument.
		/// </summary>
		IMIGridTable Create(double iGridCellSize, IMGridOptions iGridOptions);
		IMIGridTable Create(double iGridSize);
	}

	/**
	 * Misalignment detection options.
	 */
	public interface IMIsMisalignedOptions : IWrapper, IDisposable
	{
		/// <summary>
		/// All four parameters have defaults: 100 minimum stripe points, 0.25 of points checked, a
		/// 0.33 error threshold and a 5.0 coefficient on the maximum check distance.
		/// </summary>
		void InitIsMisalignedOptions(uint iMinNbStripePtsRequired = 100, double iPercentagePointsChecked = 0.25, double iThresholdError = 0.33, double iCoefMaxCheckDist = 5.0);
	}

	/**
	 * Sensor data.
	 */
	public interface IMSensorData : IWrapper, IDisposable
	{
		/// <summary>
		/// IMSensorData is the shared base of IMStripeData and IMTileData. Its MSensorDataTypeEnum
		/// is paired with two bool getters named after the IsLastBecauseRelease and
		/// IsLastBecauseValidate values.
		/// </summary>
		void SetSensorDataType(MSensorDataTypeEnum iSensorDataType);
		MSensorDataTypeEnum GetSensorDataType();
		bool GetIsLastBecauseValidate();
		bool GetIsLastBecauseRelease();
		void SetDataIndex(uint iDataIndex);
		uint GetDataIndex();
		/// <summary>
		/// Position and direction are set and read as nullable values, so either may be absent.
		/// </summary>
		void SetSensorPosition(valradex.Point.MGPointT<double>? iSensorPosition);
		valradex.Point.MGPointT<double>? GetSensorPosition();
		void SetSensorDirection(valradex.Math.MGVectorT<double>? iNormalizedVectorSensorDir);
		valradex.Math.MGVectorT<double>? GetSensorDirection();
		void Transform(valradex.Math.Algebra.IMMatrix3x4 iMatToMult);
	}

	/**
	 * Stripe data.
	 */
	public interface IMStripeData : IMSensorData, IWrapper, IDisposable
	{
		/// <summary>
		/// Points can be handled singly by uint index, as packets bounded by start and end indices,
		/// or as whole IMSpan views. SetNumberOfPoints defaults to one packet.
		/// </summary>
		void ReSize(uint iNumberOfPointsToStore);
		uint GetSize();
		uint GetNumberOfPoints();
		uint GetNumberOfEdgePoints();
		void SetNumberOfPoints(uint iNumberOfPoints, uint iNumberOfPackets = 1);
		valradex.Point.MGPointT<double> GetPoint(uint iPointIndex);
		void SetPoint(uint iPointIndex, valradex.Point.MGPointT<double> iPoint);
		IMSpan<valradex.Point.MGPointT<double>> SetPacket(uint iPacketIndex, uint iPacketStart, uint iPacketEnd);
		void Reduce(double iDistanceBetweenPoints);
		IMSpan<valradex.Point.MGPointT<double>> GetPoints();
		IMSpan<float> GetInspectionArray();
		IMSpan<valradex.Point.MGPointT<double>> GetEdgePoints();
		/// <summary>
		/// Transform is redeclared with new, so a call through an IMStripeData reference binds to
		/// this member and a call through IMSensorData binds to the base one; an implementing class
		/// may supply the two separately.
		/// </summary>
		new void Transform(valradex.Math.Algebra.IMMatrix3x4 MatToMult);
		void Clip(valradex.Math.Algebra.IMMatrix3x4 iMat, valradex.Math.MGVectorT<double> iPlaneVector, valradex.Point.MGPointT<double> iPlaneOrigin);
		uint GetNumberOfPackets();
		IMSpan<valradex.Point.MGPointT<double>> GetPacket(uint iPacketIndex);
		int Reverse();
	}

	/**
	 * Stripe data static functions.
	 */
	public interface IMStripeDataStatic
	{
		int SaveStripes(string iFileName, IList<IMStripeData> iSetOfStripes);
		int LoadStripes(string iFileName, IList<IMStripeData> oSetOfStripes);
	}

	/**
	 * Stripe filter.
	 */
	public interface IMStripeFilter : IWrapper, IDisposable
	{
		/// <summary>
		/// Init takes eleven parameters, and the last three are optional. iMinLen and iSmallRadius
		/// default to 0.0, and iForceHoleSize defaults to null, so leaving it out is distinct from
		/// passing false.
		/// </summary>
		void Init(double iHoleSize, uint iMinNumberOfConsecutivePoints, double iAngleSlopeChange, double iAngleScanDir, double iHalfLifeLength, double iDeviation, double iMaxDist, uint iOptionMask, double iMinLen = 0.0, double iSmallRadius = 0.0, bool? iForceHoleSize = null);
		bool ShootingLaserPointOptionGet();
		void ShootingLaserPointOptionSet(bool ShootingLaserPointOption);
		/// <summary>
		/// FilterStripe takes an input stripe and an output stripe, both instances supplied by the
		/// caller, and returns a short.
		/// </summary>
		short FilterStripe(IMStripeData InputStripe, IMStripeData OutputStripe);
	}

	/**
	 * Stripe filter static functions.
	 */
	public interface IMStripeFilterStatic
	{
		uint GetUnsignedIndex(int SignedIndex);
		void SetDefaultImposeHoleSize(bool iImpose);
		bool GetDefaultImposeHoleSize();
		uint[] GetIndexCorrespondance(IMStripeData iOriginal, IMStripeData iReduced);
	}

	/**
	 * Tile data.
	 */
	public interface IMTileData : IMSensorData, IWrapper, IDisposable
	{
		/// <summary>
		/// Tile points are placed by ulong row and column, and the row, column and cell counts are
		/// ulong, while the valid-point counts are uint.
		/// </summary>
		void SetPoint(valradex.Point.MGPointT<double> iPoint, ulong iRowIndex, ulong iColIndex);
		uint GetFrameId();
		ulong GetNumberOfRows();
		ulong GetNumberOfColumns();
		ulong GetNumberOfCells();
		/// <summary>
		/// As in IMStripeData, this new Transform hides the IMSensorData member for calls made
		/// through an IMTileData reference.
		/// </summary>
		new void Transform(valradex.Math.Algebra.IMMatrix3x4 iMat);
		void Clip(valradex.Math.Algebra.IMMatrix3x4 iMat, valradex.Math.MGVectorT<double> iPlaneVector, valradex.Point.MGPointT<double> iPlaneOrigin);
		uint UpdateNumberOfValidPoints();
		uint GetNumberOfValidPoints();
	}

	/**
	 * Scanner trajectory.
	 */
	public interface IMTrajectory : IWrapper, IDisposable
	{
		/// <summary>
		/// Each trajectory sample is either a position or a full pose with a double timestamp;
		/// EstimatePosition and EstimatePose are both queried by timestamp.
		/// </summary>
		void AddDataPoint(valradex.Point.MGPointT<double> iPosition, double iTimeStamp);
		void AddDataPose(valradex.Math.Algebra.IMMatrix3x4 iPose, double iTimeStamp);
		valradex.Point.MGPointT<double> EstimatePosition(double iTimeStamp);
		valradex.Math.Algebra.IMMatrix3x4 EstimatePose(double iTimeStamp);
		double GetClosestTimestamp(double iTimeStamp);
		uint GetNumberOfDataPoint();
		/// <summary>
		/// GetTrajectoryInfo and GetTimeStampBoundaries return their doubles through ref
		/// parameters, so callers pass assigned variables.
		/// </summary>
		void GetTrajectoryInfo(ref double oMinDistance, ref double oAvgDistance, ref double oMaxDistance);
		void Initialize();
		double GetDistance();
		double GetDistance(double iStartTime, double iEndTime);
		double GetDuration();
		void GetTimeStampBoundaries(ref double iStartTime, ref double iEndTime);
		bool IsValid();
		void ComputeAltituteAndSurrounding(valradex.Data.Cloud.IMPointCloud iPointCloud, double iSkipDistance);
		void ConsolidateAltitudeAndSurroundingData();
		double EstimateAltitude(double iTimeStamp);
		double EstimateSurrounding(double iTimeStamp);
		double ComputeMinimumAltitude();
		double ComputeMaximumAltitude();
		double ComputeMinimumSurrounding();
		double ComputeMaximumSurrounding();
	}

	/// <summary>
	/// These flags are passed to IMFinalizeOptions.SetOptionFlags.
	/// </summary>
	public enum MFinalizeOptionsFlags : int
	{
		NoOption = 0,
		SkipReduceStep = 1
	}

	public enum MFinalizeOptionsLastStep : int
	{
		Nothing = 0,
		Smooth = 1,
		Refine = 2
	}

	/// <summary>
	/// Smooth also names a member of MFinalizeOptionsLastStep, where its value is 1 rather than 2,
	/// so the two enums must not be cast into each other.
	/// </summary>
	public enum MFinalizeOptionsMode : int
	{
		Precise = 0,
		Normal = 1,
		Smooth = 2
	}

	/// <summary>
	/// EmptyElement sits apart at 255, outside the 0 to 9 sequence. Do not treat the values as a
	/// dense range.
	/// </summary>
	public enum MGridElementInsertion : int
	{
		/// <summary>
		/// WarningImmobileScanningPosition at 5 sits among the incompatible values, so a test for
		/// equality with CompatibleElement treats it as not compatible.
		/// </summary>
		CompatibleElement = 0,
		MissingInformationElement = 1,
		IncompatibleElementDirection = 2,
		IncompatibleStripeMovement = 3,
		IncompatibleRevertedStripe = 4,
		WarningImmobileScanningPosition = 5,
		IncompatibleAcquisitionType = 6,
		Error = 7,
		PreviousSupersedeNewStandAlone = 8,
		PreviousSupersedeNewStandAlone2 = 9,
		EmptyElement = 255
	}

	/// <summary>
	/// The values 1, 2, 4, 8 and 16 do not overlap; for example, SkipMergingStep |
	/// DisableCurvatureComputation is 1 + 8 = 9.
	/// </summary>
	public enum MGridOptionsFlags : int
	{
		NoOption = 0,
		SkipMergingStep = 1,
		InsertPointsOnBorder = 2,
		DetectHolesDuringInterpolation = 4,
		DisableCurvatureComputation = 8,
		HasSameVectorDirection = 16
	}

	/// <summary>
	/// NormalData is 0 and is therefore the default value; 1 and 2 match IMSensorData's two
	/// IsLastBecause getters by name.
	/// </summary>
	public enum MSensorDataTypeEnum : int
	{
		NormalData = 0,
		IsLastBecauseRelease = 1,
		IsLastBecauseValidate = 2
	}

	/// <summary>
	/// Options 1 through 64 are single bits. FilterOptions is 896 = 128 + 256 + 512, which covers
	/// three higher bits that no other named option sets, so 896 &amp; any of them is 0.
	/// </summary>
	public enum MStripeFilterOptions : int
	{
		None = 0,
		IsEdgePtMov = 1,
		IsGradientLength = 2,
		IsGradientEnd = 4,
		IsRandomized = 8,
		IsLaserPoint = 16,
		IsMechanical = 32,
		MakeSharpEdge = 64,
		FilterOptions = 896
	}

	/// <summary>
	/// These point types run from 0 to 4 in sequence and, unlike MStripeFilterOptions, are not bit
	/// flags.
	/// </summary>
	public enum MStripeFilterPointType : int
	{
		None = 0,
		BestLineIntersection = 1,
		PointOnBestLine = 2,
		ReconstructedEdge = 3,
		ReconstructedRadius = 4
	}

	#endregion
}
