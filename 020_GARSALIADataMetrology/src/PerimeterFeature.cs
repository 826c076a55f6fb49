/*
 * Builds a perimeter from ordered input points and lines, merges in perimeters from other features
 * or perimeter toys, and writes the result into its Actual child, a PerimeterToy.
 * MakeRequiredChildren creates the Inputs and Perimeters buckets and that Actual child; Compute
 * reads both buckets, checks them, then refills Actual under the lock object Actual provides and
 * marks it valid. A failed check goes through Fail, which marks Actual invalid and returns the
 * message, while success returns null. The Dirty, ClosePerimeter and Subtractive flags are saved
 * in that order and read back in the same order.
 */
#region

using GARSALIA.Core;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;
using System;
using System.Linq;
using GARSALIA.Data.Framework;

#endregion

namespace GARSALIA.Data.Metrology;

[Blur("PerimeterBuilder", 0)]
public class PerimeterFeature : MetrologyBuildingToy, IComputable, IDirtManagement
{
    public PerimeterFeature()
    {
        Dirty = false;
        ClosePerimeter = true;
        Subtractive = false;
    }

    protected PerimeterFeature(BlurSerializer s)
        : base(s)
    {
        Dirty = s.ReadBool();
        ClosePerimeter = s.ReadBool();
        Subtractive = s.ReadBool();
    }
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(Dirty);
        s.Write(ClosePerimeter);
        s.Write(Subtractive);
    }

    public override string DescriptiveName => Strings.PerimeterFeature;
    public bool Dirty { get; set; }

    /// <summary>
    /// Subtractive features count as closed at once. Otherwise the answer is false when Actual
    /// already holds additive perimeters and every one of them has fewer than three points, and
    /// ClosePerimeter in all other cases, including when Actual is empty.
    /// </summary>
    public bool IsPerimeterClosed()
    {
        if (Subtractive)
            return true;
        var actual = GetActual();
        lock (actual.GetLockObject())
        {
            var combinedPerimeters = actual.AdditivePerimeters;
            if (combinedPerimeters.Any())
            {
                if (combinedPerimeters.All(p => p.Points.Count < 3))
                    return false;
            }

            return ClosePerimeter;
        }

    }
    public bool ClosePerimeter { get; set; }
    public bool Subtractive { get; set; }

    public IReadOnlyList<PrescribedChild> GetPrescribedInputs() => _prescribedInputs;

    public IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => _prescribedOutputs;
    public HashSet<Toy> GetOutputs() => this.DefaultComputedDependents();
    public HashSet<Toy> GetInputs() => this.DefaultInputs();

    public InputBucket GetInputsBucket() => (InputBucket)GetPrescribedChildsToy(PrescribedChild.Inputs);
    public InputBucket GetPerimetersBucket() => (InputBucket)GetPrescribedChildsToy(PrescribedChild.Perimeters);
    public PerimeterToy GetActual() => (PerimeterToy)GetPrescribedChildsToy(PrescribedChild.Actual);

    #region MetrologyBuildingToyAbstracts **

    public override void MakeRequiredChildren()
    {
        base.MakeRequiredChildren();
        MakePrescribedChild(PrescribedChild.Inputs);
        MakePrescribedChild(PrescribedChild.Perimeters);
        MakePrescribedChild(PrescribedChild.Actual);
    }
    /// <summary>
    /// Only the Actual child gets a special name, the feature's name followed by the Output string;
    /// other children keep the base naming.
    /// </summary>
    public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
    {
        if (pc == PrescribedChild.Actual)
            return Name + " " + Strings.Output;
        return base.GetDefaultNameForPrescribedChild(pc);
    }

    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            case PrescribedChild.Actual:
                {
                    var surfToy = new PerimeterToy();
                    return AddPrescribedChild(surfToy, pc, true);
                } 
            case PrescribedChild.Inputs:
            case PrescribedChild.Perimeters:
                return AddPrescribedChild(new InputBucket(), pc, true);
            default:
                return base.MakePrescribedChild(pc);
        }
    }

    #endregion **

    Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc) => GetPrescribedChildsToy(pc);
    Cubby IComputable.GetPrescribedChild(PrescribedChild pc) => GetPrescribedChild(pc);

    public string? InvalidComputationReason { get; set; }

    public bool IsFrozen { get; set; }

    public string? Compute(ComputeInformation computeInfo)
    {
        // HARVEST INž
        var inputInfo = new InputBucketContents(GetInputsBucket().GetChildToysAndDrillContainersOrdered(), true);
        // Every input must be either point-reducible or a length that is not; for example two
        // points and one line give 2 + 1 = 3, matching three inputs, while an input in neither
        // group leaves the sum short and fails.
        var iptInstsCount = inputInfo.PointReducibles.Count;
        var iptPointsAndLinesList = inputInfo.Lengths.Where(len => len is not IPointReducible).ToList();
        if (iptInstsCount + iptPointsAndLinesList.Count != inputInfo.AllToys.Count)
            return Fail(Strings.Invalid_inputs);
        if (inputInfo.PhysicalToys.Any(pt => !pt.Valid))
            return Fail(Strings.Invalid_inputs);
        // A lone point with nothing else is rejected.
        if (iptInstsCount == 1 && iptPointsAndLinesList.Count == 0)
            return Fail(Strings.Invalid_inputs);

        var inputPerimeters = GetPerimetersBucket().GetChildToysAndDrillContainers();
        var perimetersOnly = new List<Toy>();
        foreach (var toy in inputPerimeters)
        {
            // A nested PerimeterFeature contributes its Actual PerimeterToy, so the check below
            // sees perimeter toys rather than features.
            if (toy is PerimeterFeature perimeterFeature)
            {
                perimetersOnly.Add(perimeterFeature.GetActual());
                continue;
            }

            perimetersOnly.Add(toy);
        }

        if (perimetersOnly.Any(t => t is not PerimeterToy { Valid: true }))
            return Fail(Strings.Invalid_inputs);

        // EARLY OUTž
        if (inputInfo.AllToys.Count == 0 && !perimetersOnly.Any())
            return Fail(Strings.Insufficient_Data);

        // DO WORKž
        var actual = GetActual();
        lock (actual.GetLockObject())
        {
            // Actual is emptied first so each run rebuilds it from scratch; because
            // IsPerimeterClosed is called after this, it sees no additive perimeters and returns
            // ClosePerimeter, or true when subtractive. The lock is the same one IsPerimeterClosed
            // takes, and a thread may re-enter a lock it already holds.
            actual.Clear();
            if (inputInfo.AllToys.Any())
            {
                List<NVector3> containedPoints = new();

                foreach (var toy in inputInfo.AllToys)
                {
                    if (toy is IPointReducible physToyPoint)
                    {
                        containedPoints.Add(physToyPoint.GetReduciblePoint());
                    }
                    else if (toy is ILength len)
                    {
                        len.GetEndPoints(out var e1, out var e2);
                        containedPoints.Add(e1);
                        containedPoints.Add(e2);
                    }
                }

                // Points are taken in input order, one per point-reducible input and both
                // endpoints per line. Fewer than three points give an open perimeter: a single
                // line yields two points and stays open even with ClosePerimeter set.
                Perimeter perimeter = new(containedPoints.Count >= 3 && IsPerimeterClosed());
                perimeter.SetPoints(containedPoints);
                if (Subtractive)
                {
                    actual.SubtractivePerimeters.Add(perimeter);
                }
                else
                {
                    actual.AdditivePerimeters.Add(perimeter);
                }
            }

            // Perimeters from the Perimeters bucket are copied in by kind, additive into additive
            // and subtractive into subtractive, whatever this feature's Subtractive flag is.
            foreach (var inputPerimeter in perimetersOnly)
            {
                var tPerim = (PerimeterToy)inputPerimeter;
                actual.AdditivePerimeters.AddRange(tPerim.AdditivePerimeters);
                actual.SubtractivePerimeters.AddRange(tPerim.SubtractivePerimeters);
            }
        }

        actual.Valid = true;

        // CLOSING OUT AND RETURNž
        return null;
    }

    string Fail(string err)
    {
        GetActual().Valid = false;
        return err;
    }
    static readonly List<PrescribedChild> _prescribedInputs = [PrescribedChild.Inputs, PrescribedChild.Perimeters];
    static readonly List<PrescribedChild> _prescribedOutputs = [PrescribedChild.Actual];
}
