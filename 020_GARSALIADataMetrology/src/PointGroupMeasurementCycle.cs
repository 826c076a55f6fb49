/*
 * Holds one measurement cycle of a point group measurement: the nominal/actual point pairs, the
 * per-point result items, the overall and best-fit results, the coverage and the scale-free scale
 * factor. All of these are persisted, and results set during computation, such as the drift check
 * fits, are stored here. A cycle refuses deletion while locked and cannot be duplicated by the
 * user or as a child.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Meshing;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology;

[Blur("PointGroupMeasurementCycle", 0)]
public partial class PointGroupMeasurementCycle : InputBucket
{
    #region Construction / Destruction / Copy

    public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false)
    {
        // Locked cycles report Locked, so the delete is refused; a pending parent delete does not
        // change this.
        if (Locked)
            return DeleteQueryResultType.Locked;

        return DeleteQueryResultType.Ok;
    }
    #endregion

    #region Serialization

    public PointGroupMeasurementCycle()
        : base()
    {
    }

    public override void Serialize(BlurSerializer s)
    {
        // The eight fields follow the base data in a fixed order that the serialization
        // constructor reads back one to one. The class schema is 0, so reordering or inserting a
        // field would misread files already saved.
        base.Serialize(s);
        s.Write(bestFittedCycleResults);
        s.Write(bestFittedScaleFreeCycleResults);
        s.Write(bestFittedScaleFreeScaleFactor);
        s.Write(coveragePercent);
        s.Write(cycleErrorSet);
        s.WriteObjects(cycleResultItems);
        s.Write(cycleResults);
        s.WriteObjects(dataPairs);
    }

    protected PointGroupMeasurementCycle(BlurSerializer s) : base(s)
    {
        // An object of an unexpected type reads as null through the as casts instead of throwing.
        bestFittedCycleResults = s.ReadObject() as FitResults;
        bestFittedScaleFreeCycleResults = s.ReadObject() as FitResults;
        bestFittedScaleFreeScaleFactor = s.ReadDouble();
        coveragePercent = s.ReadDouble();
        cycleErrorSet = s.ReadObject() as ErrorSet;
        cycleResultItems = s.ReadGarsaliaThreadSafeObjectList<PointGroupMeasurementResultItem>();
        cycleResults = s.ReadObject() as FitResults;
        dataPairs = s.ReadObjectList<CyclePair>();
    }
    #endregion

    #region ComputeCycle

    FitResults cycleResults;
    public FitResults CycleResults
    {
        get { return cycleResults; }
        set { cycleResults = value; }
    }

    ErrorSet cycleErrorSet;
    public ErrorSet CycleErrorSet
    {
        get { return cycleErrorSet; }
        set { cycleErrorSet = value; }
    }

    GarsaliaThreadSafeList<PointGroupMeasurementResultItem> cycleResultItems;
    public GarsaliaThreadSafeList<PointGroupMeasurementResultItem> CycleResultItems
    {
        get { return cycleResultItems; }
        set { cycleResultItems = value; }
    }

    double coveragePercent;
    public double CoveragePercent
    {
        get { return coveragePercent; }
        set { coveragePercent = value; }
    }

    FitResults bestFittedCycleResults;
    public FitResults BestFittedCycleResults
    {
        get { return bestFittedCycleResults; }
        set { bestFittedCycleResults = value; }
    }

    FitResults bestFittedScaleFreeCycleResults;
    public FitResults BestFittedScaleFreeCycleResults
    {
        get { return bestFittedScaleFreeCycleResults; }
        set { bestFittedScaleFreeCycleResults = value; }
    }


    double bestFittedScaleFreeScaleFactor;
    public double BestFittedScaleFreeScaleFactor
    {
        get { return bestFittedScaleFreeScaleFactor; }
        set { bestFittedScaleFreeScaleFactor = value; }
    }

    /// <summary>
    /// Nominal/actual pairs used by best fits; DriftCheck skips fitting when this is null or holds
    /// fewer than three pairs.
    /// </summary>
    List<CyclePair> dataPairs;
    public List<CyclePair> DataPairs
    {
        get { return dataPairs; }
        set { dataPairs = value; }
    }

    #region New Refactored Feudal Code. IE in construction.

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(PointGroupMeasurementCycle));
    #endregion

    /// <summary>
    /// One named point with its nominal and actual positions.
    /// </summary>
    [Blur("CyclePair", 1)]
    public class CyclePair : IBlurSerializable
    {
        public string name;
        public NVector3 nominal;
        public NVector3 actual;

        public CyclePair()
        {

        }

		public void Serialize( BlurSerializer s )
		{
            // Order must match the reading constructor: name, nominal, actual.
            s.Write( name );
            s.Write( nominal );
            s.Write( actual );
		}

        protected CyclePair( BlurSerializer s )
        {
            // The name is always first. Schema 0 stores both vectors in the legacy vector format,
            // and later schemas use the current NVector3 format.
            int schema = s.GetSavedSchema<CyclePair>(this);

            name = s.ReadString();;

            if ( schema < 1 )
            {
                nominal = NVector3.ReadLegacyVector( s );
                actual = NVector3.ReadLegacyVector( s );
                return;
            }

            nominal = s.Read<NVector3>();
            actual = s.Read<NVector3>();
        }
	}
	#endregion

    #region Overrides

    public override bool CanBeDuplicatedByUser { get => false; }
    public override bool CanBeDuplicatedAsChild { get => false; }

    #endregion
}
