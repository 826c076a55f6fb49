/*
 * Computes an alignment that carries one measured coordinate frame onto one reference frame. The
 * reference comes from the single nominal frame, or else from the valid nominal of a frame
 * construction. The measured frame comes from that construction, or else from the single frame in
 * the actual bucket. Both sides go through the alignment's integrity check before the combined
 * transform is returned. Every failure returns nulls with a message.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology;

[Blur("AlignmentFrameToFrame", 0)]
public class AlignmentFrameToFrame : AlignmentBehavior
{
    /// <summary>
    /// A new instance starts with plain base settings; the serialization constructor leaves
    /// settings to the base.
    /// </summary>
    public AlignmentFrameToFrame()
    {
        Settings = new AlignmentSettingsBase();
    }

    protected AlignmentFrameToFrame(BlurSerializer s) : base(s)
    {
    }

public override string DescriptiveName => Strings.Frame_Alignment;

    public override (NScalingTransform, Dictionary<Instrument, NTransform>,
        string) PerformAlignment(ComputeInformation computeInfo, Alignment align)
    {
        var bldg = (MetrologyBuilding)computeInfo.Building;
        NTransform result = null;
        var nominalInputs = align.GetNominalInputBucket();
        if (nominalInputs.AreAnyPhysicalInputsInvalid(null))
            return (null, null, Strings.Invalid_nominal_data);
        var nominalMovers = new List<PhysicalToy>();
        var actualMovers = new List<PhysicalToy>();
        var nominalFrames = nominalInputs.GetChildToysOfTypeAndDrillContainers<FrameToy>();

        // Zero nominal frames falls through with result still null, so a construction nominal or
        // the identity can supply the reference later.
        switch (nominalFrames.Count)
        {
            case > 1:
                return (null, null, Strings.Invalid_nominal_data);
            // The single nominal frame serves as the reference and is also a nominal mover for the
            // integrity check.
            case 1:
                {
                    //since nominal is just one frame, no comparison is needed, so keep the nominal frame as our transformation reference
                    var nominalFrame = nominalFrames.First();
                    nominalMovers.Add(nominalFrame);
                    result = nominalFrame.Frame.MakeCopy();
                    break;
                }
        }
        NTransform measuredFrameTrans = null;
        var actualInputs = align.GetActualInputBucket();
        if (actualInputs.AreAnyPhysicalInputsInvalid())
            return (null, null, Strings.Invalid_inputs);
        // Only constructions whose actual is a FrameToy are kept, each mapped to that actual
        // frame.
        var actualConstructions =
            actualInputs.GetChildToysOfTypeAndDrillContainers<Construction>().Where(actualConstruction => actualConstruction.GetActual() is FrameToy)
                .Select(actualConstruction => actualConstruction.GetActual() as FrameToy).ToList();

        if (actualConstructions.Count == 1)  //this is a frame construction, which is treated like the frame, but also is computable and the computed values need to be used
        {
            var constructionFrame = actualConstructions[0];
            // A construction nominal is used only when no nominal frame set result, so a real
            // nominal frame always takes priority.
            if (constructionFrame.MyComputable is Construction construction && construction.GetNominalOrComputedNominal() is FrameToy { Valid: true } constructionNominal && result == null && constructionNominal.Valid)
            {
                //treat construction as nominal frame, for cad alignments in the case there are no nominal frames
                nominalMovers.Add(constructionNominal);
                result = constructionNominal.Transform;
            }

            // An invalid construction frame leaves measuredFrameTrans null, which sends control to
            // the fallback search below.
            if (constructionFrame.Valid)
            {
                actualMovers.Add(constructionFrame);
                measuredFrameTrans = constructionFrame.Frame.MakeCopy();
            }
        }

        if (measuredFrameTrans == null)
        {
            //nothing from the construction, get the first measured frame
            var measuredFrames =
                actualInputs.GetChildToysOfTypeAndDrillContainers<FrameToy>();

            // Exactly one measured frame is required; zero or several fail with Invalid_inputs.
            if (measuredFrames.Count == 1)
            {
                var measuredFrame = measuredFrames.First();
                measuredFrameTrans = measuredFrame.Frame.MakeCopy();
                actualMovers.Add(measuredFrame);
            }
            else
            {
                return (null, null, Strings.Invalid_inputs);
            }
        }

        bool verificationFailed;
        Dictionary<Instrument, NTransform> snapshots;
        // Nominal and actual movers are checked together; a failed check aborts before any
        // transform is built.
        align.VerifyIntegrityAndInitializeSnapshots(bldg, nominalMovers, actualMovers, out verificationFailed, out snapshots);
        if (verificationFailed)
            return (null, null, Strings.Failed_to_compute_alignment);

        //apply alignment
        result ??= new NTransform();  //if nothing is valid, use the identity
        // The reference is combined with the ! operator result of the measured frame. With no
        // reference this reduces to the identity times that result.
        var nomMeasTrans = result * !measuredFrameTrans;
        nomMeasTrans.Normalize();
        // The null dictionary means no per-instrument transforms, and the null string means
        // success.
        return (nomMeasTrans.ToScalingTransform(), null, null);
    }
}
