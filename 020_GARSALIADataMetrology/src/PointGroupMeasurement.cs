/*
 * Abstract base for measurements that compare a reference group of points against one or more
 * measurement cycles. Its children are a reference bucket, a checks bucket holding the cycles, and
 * an optional instrument cubby. Compute hands the reference points to every cycle, and subclasses
 * hook in per successful cycle through ComputeCycleEx. As a measurement target it yields the
 * newest cycle, or the reference bucket when no cycle exists.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("PointGroupMeasurement", 2)]
public abstract class PointGroupMeasurement : MetrologyBuildingToy, IComputable, IMeasurementTarget
{
    #region Construction / Destruction / Copy

    protected PointGroupMeasurement() : base() { }

    #endregion

    #region Serialization

    protected PointGroupMeasurement(BlurSerializer s) : base(s)
    {
        // Schema 0 files carry an extra leading bool that is read and discarded. IsFrozen exists
        // only from schema 2 on, so older files leave it false.
        int schema = s.GetSavedSchema(typeof(PointGroupMeasurement));
        if (schema < 1)
        {
            s.ReadBool();       //  was: _previousTouchstonePositionNeedsCalc
        }
        Dirty = s.ReadBool();
        InvalidComputationReason = s.ReadString();

        if (schema >= 2)
        {
            IsFrozen = s.ReadBool();
        }
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Writes Dirty, the reason string and IsFrozen in the order a schema 2 reader expects.
        s.Write(Dirty);
        s.Write(InvalidComputationReason);
        s.Write(IsFrozen);
    }
    #endregion

    #region IComputable Members

    public bool IsFrozen { get; set; }
    public bool Dirty { get; set; }
    public string InvalidComputationReason { get; set; }

    public string Compute(ComputeInformation computeInformation)
    {
        InputBucket tsBucket = GetTouchstoneBucket();
        // Null when there is no reference bucket; each cycle's ComputeCycle then receives null.
        List<IPointReducible> touchstonePoints = tsBucket?.GetSpecificChildToysAndDrillContainersOrdered<IPointReducible>();

        List<PointGroupMeasurementCycle> cycles = GetMeasurementCycles() ?? new List<PointGroupMeasurementCycle>();
        // One successful cycle is enough for success: Compute then returns null, and it returns
        // the missing-inputs message only when every cycle fails or there are no cycles.
        // ComputeCycleEx runs only for cycles whose ComputeCycle returned true, and its result
        // does not affect the return value.
        bool anySucceded = false;
        foreach (PointGroupMeasurementCycle cycle in cycles)
            if (cycle.ComputeCycle(touchstonePoints))
            {
                anySucceded = true;
                ComputeCycleEx(cycle);
            }

        if (anySucceded)
            return null;

        return Strings.Missing_Required_Inputs;
    }

    /// <summary>
    /// Hook for subclasses, called after a cycle has computed; the base does nothing and reports
    /// true.
    /// </summary>
    public virtual bool ComputeCycleEx(PointGroupMeasurementCycle cycle)
    {
        return true;
    }
    private static readonly List<PrescribedChild> _prescribedInputs = new () { PrescribedChild.Touchstone, PrescribedChild.Checks, PrescribedChild.MeasurementInstrument };

    public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
    {
        return _prescribedInputs;
    }

    public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
    {
        return PrescribedChildHelper.None;
    }

    public HashSet<Toy> GetOutputs()
    {
        return new HashSet<Toy>();
    }

    public HashSet<Toy> GetInputs()
    {
        return IComputableExtensions.DefaultInputs(this);
    }

    #endregion

    #region Disperser Management

    public void SetInstrument(Instrument instrumentToAlign)
    {
        // A null instrument removes the whole instrument cubby from the building, if both exist.
        // Otherwise the instrument is attached to that cubby, which is created when missing.
        if (instrumentToAlign == null)
        {
            Cubby cubby = GetPrescribedChild(PrescribedChild.MeasurementInstrument);
            if (cubby == null)
                return;

            GetBuilding()?.RemoveCubby(cubby);
        }
        else
            GetPrescribedChildOrAdd(PrescribedChild.MeasurementInstrument).AttachToy(instrumentToAlign);
    }

    public Instrument GetInstrument()
    {
        return GetPrescribedChildsToy(PrescribedChild.MeasurementInstrument) as Instrument;
    }
    #endregion

    #region Touchstone Management

    /// <summary>
    /// Only the reference and checks buckets are required; the instrument cubby is created only
    /// when an instrument is set.
    /// </summary>
    public override void MakeRequiredChildren()
    {
        GetPrescribedChildsToyOrAdd(PrescribedChild.Touchstone);
        GetPrescribedChildsToyOrAdd(PrescribedChild.Checks);
    }


    public InputBucket GetTouchstoneBucket()
    {
        return GetPrescribedChildsToy(PrescribedChild.Touchstone) as InputBucket;
    }

    public InputBucket GetCycleBucket()
    {
        return GetPrescribedChildsToy(PrescribedChild.Checks) as InputBucket;
    }

    public Cubby AddMeasurementCycle(string desiredName)
    {
        // The new cycle is wrapped in a Candidates cubby, since GetMeasurementCycles reads only
        // children of that kind. The name may be augmented if it collides, and this measurement is
        // marked dirty in the building's compute engine.
        Cubby cubby = new Cubby(new PointGroupMeasurementCycle() { Name = desiredName}, PrescribedChild.Candidates);

        GetPrescribedChildsToyOrAdd(PrescribedChild.Checks).AddChildAugmentToyNameIfNeeded(cubby);
        GetBuilding()?.ComputeEngine.MarkDirty(this);
        return cubby;
    }

    public List<PointGroupMeasurementCycle> GetMeasurementCycles()
    {
        // Returns an empty list, never null, when the checks bucket is missing; children that are
        // not cycles are skipped.
        var result = (GetCycleBucket())?.GetPrescribedChildrensToys(PrescribedChild.Candidates)
            ?.OfType<PointGroupMeasurementCycle>().ToList() ?? new();

        return result;
    }

    PointGroupMeasurementCycle GetLastMeasurementCycle()
    {
        List<PointGroupMeasurementCycle> allCycles = GetMeasurementCycles();
        if (allCycles == null)
            return default;

        return allCycles.LastOrDefault();
    }
    #endregion

    #region Prescribed Children
    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            case PrescribedChild.Touchstone:
            case PrescribedChild.Checks:
                return AddPrescribedChild(new InputBucket(), pc);
            case PrescribedChild.MeasurementInstrument:
                return AddEmptyPrescribedCubby(pc);
            default:
                break;
        }

        return base.MakePrescribedChild(pc);
    }

    public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
    {
        return pc switch
        {
            PrescribedChild.Touchstone => Strings.Reference,
            PrescribedChild.Checks => Strings.Checks,
            _ => base.GetDefaultNameForPrescribedChild(pc),
        };
    }
    #endregion

    #region IMeasurementTarget

    public  MetrologyBuildingToy GetMeasurementTarget()
    {
        PointGroupMeasurementCycle cycle = GetLastMeasurementCycle();
        if (cycle != null)
            return cycle;
        return GetTouchstoneBucket();
    }
    public HashSet<MetrologyBuildingToy> GetMeasuredToys() 
    {
        return GetMeasuredToysInternal();
    }

    public bool CanUseTargets => true;

    public bool CanUseClouds => false;

    public bool SinglePointMeasurement => false;

    /// <summary>
    /// Counts TargetToy children of the current target (the newest cycle, or else the reference
    /// bucket), including those inside containers; returns 0 when neither exists.
    /// </summary>
    public int GetMeasurementCount()
    {
        return (this.GetMeasurementTarget())?.GetChildToysOfTypeAndDrillContainers<TargetToy>().Count ?? 0;
    }
    #endregion
}
