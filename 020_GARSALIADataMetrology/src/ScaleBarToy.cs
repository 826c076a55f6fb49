/*
 * Measures the distance between two point inputs and compares it with a nominal length, producing
 * a line in its Actual child and a measured-to-nominal ratio. Compute harvests exactly two valid
 * point-reducible physical toys from the Inputs bucket, sets MeasuredLength and
 * RatioMeasuredToNominal, and shapes the Actual LineToy between the two points.
 * GetScaleToApplyToInstrument turns that ratio into a scale factor when the line's only
 * contributor is an instrument. When instruments move, ComputeByOnlyTransformingIfPossible can
 * move the existing line by a transform shared by its contributors instead of recomputing, and
 * GatherContributors reports the endpoints as those contributors.
 */
#region

using GARSALIA.Core;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;

#endregion

namespace GARSALIA.Data.Metrology;

[Blur("ScaleBarToy", 4)]
public class ScaleBarToy : MetrologyBuildingToy, IComputableTransformable, IMeasurementTarget
{
    #region Properties
    double nominalLength;
    public double NominalLength
    {
        get => nominalLength;
        set => nominalLength = value;
    }
    double measuredLength;
    public double MeasuredLength
    {
        get => measuredLength;
        set => measuredLength = value;
    }

    double ratioMeasuredToNominal;
    public double RatioMeasuredToNominal
    {
        get => ratioMeasuredToNominal;
        set => ratioMeasuredToNominal = value;
    }

    #endregion

    public ScaleBarToy() { }
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(nominalLength);
        s.Write(measuredLength);
        s.Write(ratioMeasuredToNominal);
        s.Write(Dirty);
        s.Write(InvalidComputationReason);
        s.Write(IsFrozen);
    }
    protected ScaleBarToy(BlurSerializer s)
        : base(s)
    {
        // Fields are read in the order Serialize writes them, with reads for older schema versions
        // slotted in: before 3 an object is read and dropped, IsFrozen exists from 2, and exactly
        // schema 3 also stored an instrument set, which is read and discarded.
        var savedVersion = s.GetSavedSchema(typeof(ScaleBarToy));
        nominalLength = s.ReadDouble();
        measuredLength = s.ReadDouble();
        ratioMeasuredToNominal = s.ReadDouble();
        if (savedVersion < 1)
        {
            s.ReadBool(); // ProjectUpdatedScaleToWorld: removed since this is now determined in the calling dialog
        }
        Dirty = s.ReadBool();
        InvalidComputationReason = s.ReadString();

        // No longer used
        if (savedVersion < 3)
        {
            s.ReadObject();
        }
        if (savedVersion >= 2)
            IsFrozen = s.ReadBool();

        if (savedVersion == 3)
        {
            s.ReadObjectHashSet<Instrument>();
        }
    }

    #region IComputable/IDirtManagement

    public bool IsFrozen { get; set; }
    public bool Dirty { get; set; }
    public string? InvalidComputationReason { get; set; }

    #endregion

    public override string DescriptiveName => Strings.Scale_Bar;

    /// <summary>
    /// Succeeds only with a positive nominal length, a positive ratio, and exactly one contributor
    /// to the Actual line that is an Instrument. The scale is the inverse of the ratio: a nominal
    /// 100 measured as 100.2 gives ratio 1.002 and scale about 0.998. On failure inst stays null
    /// and the scale stays 1.
    /// </summary>
    public bool GetScaleToApplyToInstrument(out Instrument? inst, out double scaleToAdd)
    {
        inst = null;
        scaleToAdd = 1;

        if (NominalLength <= 0)
            return false;
        if (RatioMeasuredToNominal <= 0)
            return false;

        var contributors = GetActualPhysicalToy().GetContributors();
        if (contributors.Count != 1 || contributors.First() is not Instrument instrument)
            return false;

        inst = instrument;
        scaleToAdd = 1 / RatioMeasuredToNominal;
        return true;
    }
    string? HarvestEndpoints(out IPointReducible? first, out IPointReducible? last)
    {
        var inputToysContained1 = GetInputBucket().GetChildToysAndDrillContainersOrdered(); //has endpoints of a line
        var inputToysContained = inputToysContained1.OfType<PhysicalToy>().ToList();

        // The input bucket must hold exactly two entries, both physical toys that are valid and
        // point-reducible; their bucket order decides which is first and which is last.
        if (inputToysContained.Count != inputToysContained1.Count || inputToysContained.Count != 2 ||
                    inputToysContained.Any(physToy => !physToy.Valid || physToy is not IPointReducible))
        {
            first = last = null;
            return Strings.Invalid_inputs;
        }

        first = (IPointReducible)inputToysContained[0];
        last = (IPointReducible)inputToysContained[1];
        return null;
    }

    public string? Compute(ComputeInformation computeInfo)
    {
        //harvest ***
        MeasuredLength = 0;
        RatioMeasuredToNominal = 0;

        var actualPhysicalToy = (LineToy)GetPrescribedChildsToy(PrescribedChild.Actual);

        var res = HarvestEndpoints(out var p1, out var p2);
        if (res != null)
        {
            actualPhysicalToy.Valid = false;
            return res;
        }

        var pt1 = p1!.GetReduciblePoint();
        var pt2 = p2!.GetReduciblePoint();
        MeasuredLength = pt1.Distance(ref pt2);

        // A zero nominal length gives ratio 0, which GetScaleToApplyToInstrument then refuses; for
        // example points 50 apart with nominal 50 give ratio 1.
        RatioMeasuredToNominal = NominalLength == 0
                                     ? 0
                                     : MeasuredLength / NominalLength;

        //do work ***
        actualPhysicalToy.LineGeom.SetFromEndpoints(pt1, pt2); //This will trigger the drawing
        actualPhysicalToy.ShowDimensions = true;
        actualPhysicalToy.Valid = true;
        return null; // null means it was successful
    }

    #region IComputable pattern

    public IReadOnlyList<PrescribedChild> GetPrescribedInputs() => PrescribedChildHelper.Inputs;

    public IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => PrescribedChildHelper.Actual;

    public HashSet<Toy> GetOutputs() => this.DefaultComputedDependents();

    public HashSet<Toy> GetInputs() => this.DefaultInputs();

    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            case PrescribedChild.Inputs:
                return AddPrescribedChild(new InputBucket(), pc, true);
            case PrescribedChild.Actual:
                return
                    AddPrescribedChild(new LineToy(), pc, true);
            default:
                return base.MakePrescribedChild(pc);
        }
    }

    /// <summary>
    /// Creates Inputs before Actual; Compute and the measurement-target members cast these children
    /// to InputBucket and LineToy.
    /// </summary>
    public override void MakeRequiredChildren()
    {
        MakePrescribedChild(PrescribedChild.Inputs);
        MakePrescribedChild(PrescribedChild.Actual);
    }

    public InputBucket GetInputBucket() => (InputBucket)GetPrescribedChildsToy(PrescribedChild.Inputs);
    public LineToy GetActualPhysicalToy() => (LineToy)GetPrescribedChildsToy(PrescribedChild.Actual);
    Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc) => GetPrescribedChildsToy(pc);
    Cubby IComputable.GetPrescribedChild(PrescribedChild pc) => GetPrescribedChild(pc);

    #endregion

    public MetrologyBuildingToy GetMeasurementTarget() => GetInputBucket();
    public HashSet<MetrologyBuildingToy> GetMeasuredToys() => GetMeasuredToysInternal();

    public bool CanUseTargets => true;

    public bool CanUseClouds => false;

    public bool SinglePointMeasurement => false;

    /// <summary>
    /// Counts TargetToy children in the input bucket, reaching into containers; a null bucket gives
    /// 0.
    /// </summary>
    public int GetMeasurementCount() => GetInputBucket()?.GetChildToysOfTypeAndDrillContainers<TargetToy>().Count ?? 0;

    /// <returns>False if could not route computation (so does not involve this toy!)</returns>
    public bool ComputeByOnlyTransformingIfPossible(ComputeInformation info, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
    {
        var resultLine = GetActualPhysicalToy();

        // A null transform means the contributors share no common transform; the method then
        // returns false and leaves the line unchanged, otherwise the line is moved by that
        // transform.
        var cTransform = resultLine.GetCommonTransformFromAllContributors(movingInstsAndDeltaTransforms);
        if (cTransform == null)
            return false;

        resultLine.TransformToy(cTransform);

        return true;
    }

    public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
    {
        // Only the toy-transform context gathers anything, and inputs that fail the endpoint check
        // add nothing; the method returns true in every case.
        if (context != PrescribedChildContext.ToyTransform) return true;
        // I am a measured goody

        var parseError = HarvestEndpoints(out var p1, out var p2);
        if (parseError != null) return true;

        // Each endpoint first gathers its own contributors; when that returns false, the endpoint
        // itself is added to the set.
        if (p1 is PhysicalToy physToy1 && !physToy1.GatherContributors(set, context))
        {
            set.Add(physToy1);
        }

        if (p2 is PhysicalToy physToy2 && !physToy2.GatherContributors(set, context))
        {
            set.Add(physToy2);
        }

        return true;
    }
}
