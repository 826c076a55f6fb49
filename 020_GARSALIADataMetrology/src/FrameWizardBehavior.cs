using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Provides several means for creating a <see cref="GARSALIA.Core.NTransform"/>
/// </summary>
[Blur("FrameWizardBehavior", 0)]
public partial class FrameWizardBehavior : ConstructionBehavior
{
    /// <summary>
    /// Public constructor for creating a new object. Initializes the
    /// settings to their defaults.
    /// </summary>
    public FrameWizardBehavior() { _settings = new FrameWizardBehaviorSettings(); }

    /// <summary>
    /// Copy constructor for cloning a behavior.
    /// </summary>
    /// <param name="other">The behavior to be cloned.</param>
    public FrameWizardBehavior(FrameWizardBehavior other) : base(other) { }

    /// <summary>
    /// Special deserialization constructor
    /// </summary>
    /// <param name="s">Deserializer object</param>
    /// <seealso cref="Blur"/>
    protected FrameWizardBehavior(BlurSerializer s) : base(s) { }

    /// <summary>
    /// Used to get the settings object from the base class.
    /// </summary>
    public FrameWizardBehaviorSettings TypedSettings
    {
        get { return (FrameWizardBehaviorSettings)Settings; }
    }

    /// <summary>
    /// Describes the behavior in general terms.
    /// </summary>
    public override string DescriptiveName { get => Strings.Frame; }

    /// <summary>
    /// Factory method for making the toy that this behavior operates on.
    /// </summary>
    /// <returns>A blank constructed toy.</returns>
    public override MetrologyBuildingToy MakeToy() => new FrameToy();

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(FrameWizardBehavior));

    /// <summary>
    /// Here is all the logic for creating the final frame.
    /// </summary>
    /// <param name="bld">Building is passed in so we can lookup other toys and turn off
    /// valid flags on toys</param>
    /// <param name="inputData">Where we get our input data</param>
    /// <param name="toyRemover">Used to remove the computed nominal from the building</param>
    /// <param name="cancellationToken"></param>
    /// <param name="nomContributors">Toys that contributed to the nominal frame</param>
    /// <param name="actContributors">Toys that contributed to the actual frame</param>
    /// <returns>An error message, if any</returns>
    public override string BuildIt(
        MetrologyBuilding bld,
        InputBucket inputData,
        IRemoveFromBuilding toyRemover,
        CancellationToken cancellationToken,
        ref HashSet<INTransform> nomContributors,
        ref HashSet<INTransform> actContributors
    )
    {
        DataExtractionHelpers.AxisExtractionResults primaryVec, secondaryVec;
        OriginExtractionResults origin;

        // Get the toys from the input bucket
        var coreNomPrimaryToys = ((InputBucket)inputData.GetPrescribedChildsToy(PrescribedChild.NominalPrimary)).GetChildToysAndDrillContainersOrdered();
        // Nominal and actual contents come from the same ordered toy list; the flag picks which
        // side is read, so both sides always line up item for item.
        var coreNomPrimaryContents = new InputBucketContents(coreNomPrimaryToys, false);
        var coreActPrimaryContents = new InputBucketContents(coreNomPrimaryToys, true);

        var coreNomSecondaryToys = ((InputBucket)inputData.GetPrescribedChildsToy(PrescribedChild.NominalSecondary)).GetChildToysAndDrillContainersOrdered();
        var coreNomSecondaryContents = new InputBucketContents(coreNomSecondaryToys, false);
        var coreActSecondaryContents = new InputBucketContents(coreNomSecondaryToys, true);

        var coreNomOriginToys = ((InputBucket)inputData.GetPrescribedChildsToy(PrescribedChild.NominalOrigin)).GetChildToysAndDrillContainersOrdered();
        var coreNomOriginContents = new InputBucketContents(coreNomOriginToys, false);
        var coreActOriginContents = new InputBucketContents(coreNomOriginToys, true);

        // Get the toys
        var actualFrame = (FrameToy)parentConstruction.GetActualPhysicalToy();
        var computedNominalFrame = (FrameToy)parentConstruction.GetComputedNominal();

        // Exit on conditions that leave us without a perfect building
        if (!InputBucketContents.DoNominalsAndActualsPerfectlyCorrespond(coreNomOriginContents,
            coreActOriginContents) ||
            !InputBucketContents.DoNominalsAndActualsPerfectlyCorrespond(coreNomPrimaryContents,
                coreActPrimaryContents) || !InputBucketContents.DoNominalsAndActualsPerfectlyCorrespond(
            coreNomSecondaryContents, coreActSecondaryContents))
        {
            // The computed nominal is removed rather than only flagged, so no stale nominal frame
            // outlives a failed build.
            parentConstruction.DeleteComputedNominal(toyRemover);
            actualFrame.Valid = false;
            return Strings.NomsAndActualsDontCorrespond;
        }

        // The FromObject and FromAxes cases fall through to the shared frame building below;
        // AverageFrames always returns from inside its case.
        switch (TypedSettings.DesiredMethod)
        {
            case FrameWizardBehaviorSettings.FrameWizardMethod.AverageFrames:
                {
                    // Can't have any other inputs
                    if (coreNomSecondaryToys.Any() || coreNomOriginToys.Any())
                    {
                        parentConstruction.DeleteComputedNominal(toyRemover);
                        actualFrame.Valid = false;
                        return Strings.Invalid_inputs;
                    }

                    if (!coreNomPrimaryToys.Any())
                    {
                        parentConstruction.DeleteComputedNominal(toyRemover);
                        actualFrame.Valid = false;
                        return Strings.Insufficient_Data;
                    }

                    // The nominal is averaged first; an error here only removes the computed
                    // nominal and the actual side is still tried.
                    var error = MakeAverageFrames(coreNomPrimaryContents,
                        ref nomContributors,
                        out var newComputedNom);
                    if (error == null)
                    {
                        computedNominalFrame ??= MakeComputedNominalFrame(bld, toyRemover);
                        // A null result with no error means an input was flagged invalid, so the
                        // nominal toy is kept but marked invalid.
                        if (newComputedNom == null)
                        {
                            computedNominalFrame.Valid = false;
                        }
                        else
                        {
                            computedNominalFrame.SetFrame(newComputedNom);
                            computedNominalFrame.Valid = true;
                        }
                    }
                    else
                    {
                        parentConstruction.DeleteComputedNominal(toyRemover);
                    }

                    // The nominal error is overwritten here, so only the actual side's error can
                    // reach the caller.
                    error = MakeAverageFrames(coreActPrimaryContents,
                        ref actContributors,
                        out var newActual);
                    if (newActual != null)
                    {
                        actualFrame.SetFrame(newActual);
                        actualFrame.Valid = true;
                        return null;
                    }
                    else
                    {
                        actualFrame.Valid = false;
                        // A null error with a null frame comes from an invalid input toy, so a
                        // generic message is reported instead.
                        return error ?? Strings.Invalid_inputs;
                    }
                }

            case FrameWizardBehaviorSettings.FrameWizardMethod.FromObject:
                {
                    // Can't have the second axis
                    if (coreNomSecondaryToys.Any())
                    {
                        parentConstruction.DeleteComputedNominal(toyRemover);
                        actualFrame.Valid = false;
                        return Strings.Secondary_axis_not_allowed_for_selected_method;
                    }

                    var objectExtractionResults = new ObjectExtractionResults();

                    // Try to extract the nominal
                    nomContributors = new HashSet<INTransform>();
                    var error = MakeExtractionItem(coreNomPrimaryContents,
                        nomContributors,
                        out objectExtractionResults.nominal);
                    if (error == null)
                    {
                        computedNominalFrame ??= MakeComputedNominalFrame(bld, toyRemover);
                        if (objectExtractionResults.nominal == null)
                        {
                            computedNominalFrame.Valid = false;
                        }
                        else
                        {
                            // Valid is set without a frame; the frame itself is set by the shared
                            // step after the switch.
                            computedNominalFrame.Valid = true;
                        }
                    }
                    else
                    {
                        // Nulling the local skips the shared nominal step after the switch.
                        parentConstruction.DeleteComputedNominal(toyRemover);
                        computedNominalFrame = null;
                    }

                    // Try to extract the actual
                    actContributors = new HashSet<INTransform>();
                    var checkMore = MakeExtractionItem(coreActPrimaryContents, actContributors,
                        out objectExtractionResults.actual);

                    // When the nominal failed, a nominal error outranks any actual error, and a
                    // missing actual with no error counts as a usage error.
                    if (computedNominalFrame == null || !computedNominalFrame.Valid)
                    {
                        // Couldn't find valid nominal
                        if (objectExtractionResults.nominal == null)
                        {
                            // Contextual logic - if there's an error in finding the constructed nominal,
                            // Only report this error---the object-based nominal extraction must be controlling
                            if (checkMore != null)
                            {
                                actContributors = null;
                                actualFrame.Valid = false;
                                return checkMore;
                            }

                            // if the method was object and we found none, then we'll call that a usage error.
                            if (objectExtractionResults.actual == null)
                            {
                                actContributors = null;
                                actualFrame.Valid = false;
                                return Strings.Invalid_inputs;
                            }
                        }
                    }

                    (primaryVec, secondaryVec, origin) = objectExtractionResults.GetComponents();

                    // For origin datum, if its only one, we don't need the axes
                    var bestOrigin = ExtractOrigin(coreNomOriginContents, coreActOriginContents,
                        nomContributors, actContributors, null, null);
                    // The object origin stays only when neither side of the separate origin bucket
                    // gave a point.
                    if (bestOrigin.actual != null || bestOrigin.nominal != null)
                    {
                        origin = bestOrigin;
                    }

                    break;
                }

            case FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes:
                {
                    // Get a vector from the primary input object. Add to the general contributor system.
                    // This vector will be used as primary axis and origin, secondary inputs to create secondary axis
                    nomContributors = new HashSet<INTransform>();
                    actContributors = new HashSet<INTransform>();

                    // We have to try to extract the origin first because the other toys
                    // may be projected onto the origin if requested.
                    var bestNomOrigin = ExtractOrigin(coreNomOriginContents, coreActOriginContents,
                        nomContributors, actContributors, null, null);

                    primaryVec = DataExtractionHelpers.ExtractAxisFromBucket(coreNomPrimaryContents,
                        coreActPrimaryContents, bestNomOrigin, nomContributors, actContributors);
                    secondaryVec = DataExtractionHelpers.ExtractAxisFromBucket(coreNomSecondaryContents,
                        coreActSecondaryContents, bestNomOrigin, nomContributors, actContributors);

                    // The second pass has both axes, so a line or plane origin can now be
                    // projected; this result replaces the first pass.
                    origin = ExtractOrigin(coreNomOriginContents, coreActOriginContents,
                        nomContributors, actContributors, primaryVec, secondaryVec);

                    // For this method, we need a primary vector, a secondary vector and an origin
                    if (primaryVec.nominal == null || secondaryVec.nominal == null || origin.nominal == null)
                    {
                        nomContributors = null;
                        parentConstruction.DeleteComputedNominal(toyRemover);
                        computedNominalFrame = null;
                    }
                    else
                    {
                        computedNominalFrame ??= MakeComputedNominalFrame(bld, toyRemover);
                        computedNominalFrame.Valid = true;
                    }

                    // If its invalid, we need to know why...
                    if (computedNominalFrame == null || !computedNominalFrame.Valid)
                    {
                        nomContributors = null;
                        if (primaryVec.actual == null || secondaryVec.actual == null || origin.actual == null)
                        {
                            actContributors = null;
                        }

                        if (primaryVec.actual == null)
                        {
                            actualFrame.Valid = false;
                            return Strings.Missing_valid_primary_axis_object;
                        }

                        if (secondaryVec.actual == null)
                        {
                            actualFrame.Valid = false;
                            return Strings.Missing_valid_secondary_axis_object;
                        }

                        if (origin.actual == null)
                        {
                            actualFrame.Valid = false;
                            return Strings.Missing_valid_origin_object;
                        }
                    }

                    break;
                }
            default:
                {
                    throw new InvalidOperationException();
                }
        }

        // Make nominal frame, if its valid
        if (computedNominalFrame != null &&
            MakeFrameFromExtractedItems(primaryVec.nominal, secondaryVec.nominal, origin.nominal, out var newNominalFrame))
        {
            computedNominalFrame.SetFrame(newNominalFrame);
            computedNominalFrame.Valid = true;
        }
        else if (computedNominalFrame != null)
        {
            computedNominalFrame.Valid = false;
        }

        // Build the actual frame
        if (primaryVec.actual?.axis == null ||
            secondaryVec.actual?.axis == null ||
            origin.actual == null)
        {
            actContributors = null;
            actualFrame.Valid = false;
            return Strings.Missing_data_to_define_actual_frame;
        }

        // Compute and set the actual frame
        if (MakeFrameFromExtractedItems(primaryVec.actual, secondaryVec.actual, origin.actual,
                out var newActualFrame))
        {
            actualFrame.SetFrame(newActualFrame);
            actualFrame.Valid = true;
        }
        else
        {
            actualFrame.Valid = false;
            return Strings.Invalid_frame_definition;
        }

        return null;    // no error
    }

    /// <summary>
    /// Returns an error only when the bucket holds something other than exactly one transform; an
    /// invalid physical toy gives a null item with no error, which the caller treats as an invalid
    /// frame rather than a usage error.
    /// </summary>
    private string MakeExtractionItem(InputBucketContents primary, HashSet<INTransform> contributors, 
        out ObjectExtractionItem res)
    {
        // Exit on conditions that leave us without a perfect building
        if (primary.AllToys.Count != 1 || primary.Transforms.Count != 1)
        {
            res = null;
            return Strings.Missing_a_single_object;
        }

        // Get the single INTransform object
        var transform = primary.Transforms[0];

        // If its a physical toy, return if its valid
        if (transform is PhysicalToy { Valid: false } asPhysToy)
        {
            res = null;
            return null;
        }

        // If its a physical toy, add its history to the contributors
        if (transform is PhysicalToy contributor)
        {
            contributors.UnionWith(contributor.GetContributors());
        }

        // Construct the result
        res = new ObjectExtractionItem { objectFrame = transform.Transform.MakeCopy(), };

        return null; // no error
    }

    private string MakeAverageFrames(InputBucketContents primary, ref HashSet<INTransform> contributors,
        out NTransform transform)
    {
        var inputTransforms = primary.Transforms;
        // Exit on conditions that leave us without a perfect building
        if (!inputTransforms.Any() || primary.AllToys.Count > inputTransforms.Count)
        {
            transform = null;
            return Strings.Invalid_inputs;
        }

        // Can't do drill containers in transform averaging yet
        var contents = inputTransforms.OfType<PhysicalToy>().ToList();
        if (contents.Any(physToy => !physToy.Valid))
        {
            transform = null;
            return null;
        }

        // A new set is assigned through the ref, so an early exit above leaves the caller's set
        // unchanged.
        contributors = new HashSet<INTransform>();

        // Combine all 
        foreach (var tg in contents)
        {
            contributors.UnionWith(tg.GetContributors());
        }

        // The average is rebuilt through the frame factory so the stored origin values, rotation
        // angles and translate order apply as in the other methods; the average's X and Y axes
        // stand in as the defining axes.
        var newAvg = NTransform.Average(inputTransforms.Select(nt => nt.Transform).ToList());
        FrameFactory.MakeFrame(newAvg.GetTranslation(),
            TypedSettings.DesiredOriginValues,
            TypedSettings.FrameRotationAngles,
            TypedSettings.TranslateBeforeRotating,
            newAvg.GetXAxis(), NVector3.Component.X, newAvg.GetYAxis(), NVector3.Component.Y, out transform,
            out _);
        return null;
    }

    private FrameToy MakeComputedNominalFrame(MetrologyBuilding bld,
        IRemoveFromBuilding toyRemover)
    {
        var newComputedNominalFrame = new FrameToy();
        // The name joins the construction name with a localized suffix separated by a space.
        newComputedNominalFrame.Name = parentConstruction.Name + @" " + Strings.Computed_Nominal;
        // Registers the new toy in the building as this construction's computed nominal before it
        // gets a frame.
        parentConstruction.SetComputedNominal(bld, newComputedNominalFrame, false, toyRemover);

        return newComputedNominalFrame;
    }

    /// <summary>
    /// Makes the input containers for the primary axis, secondary axis and origin inputs
    /// </summary>
    /// <param name="construction">For making input container toys</param>
    public override void MakeInputContainers(Construction construction)
    {
        // The base containers are created first; these three calls add each container only if it
        // is missing, so repeat calls are harmless.
        base.MakeInputContainers(construction);
        var inputData = construction.GetInputBucket();

        // Create the container toys
        inputData.GetPrescribedChildsToyOrAdd(PrescribedChild.NominalPrimary);
        inputData.GetPrescribedChildsToyOrAdd(PrescribedChild.NominalSecondary);
        inputData.GetPrescribedChildsToyOrAdd(PrescribedChild.NominalOrigin);
    }

    /// <summary>
    /// Some behaviors, particularly those that operator on a single object,
    /// have a single input bucket. This returns true if this is such a behavior.
    /// </summary>
    /// <returns></returns>
    public override bool HasSingleInputBucket() => false;

    /// <summary>
    /// This function takes the given inputs for origins, does its best to perform the given options and returns extracted
    /// way for future consumption. If either of the primary/secondary inputs are present, treat them as the origin agnositic vector of
    /// the axis. Then consume the given origin object as a guide and project the secondary item about the primary item. Otherwise, just
    /// consume the given origin list and return only the origin
    /// </summary>
    /// <param name="nominals"></param>
    /// <param name="actuals"></param>
    /// <param name="nomContributors"></param>
    /// <param name="actContributors"></param>
    /// <param name="primaryVec"></param>
    /// <param name="secondaryVec"></param>
    /// <returns></returns>
    private static OriginExtractionResults ExtractOrigin(
        InputBucketContents nominals,
        InputBucketContents actuals,
        HashSet<INTransform> nomContributors, HashSet<INTransform> actContributors,
        DataExtractionHelpers.AxisExtractionResults primaryVec,
        DataExtractionHelpers.AxisExtractionResults secondaryVec
    )
    {
        var result = new OriginExtractionResults();
        // Nominal and actual are extracted independently, each adding to its own contributor set,
        // so one side can succeed while the other fails.
        result.nominal = ExtractOriginFromToys(primaryVec?.nominal, secondaryVec?.nominal, nominals, nomContributors);
        result.actual = ExtractOriginFromToys(primaryVec?.actual, secondaryVec?.actual, actuals, actContributors);
        return result;
    }

    /// <summary>
    /// Helper function
    /// </summary>
    /// <param name="primaryVec"></param>
    /// <param name="secondaryVec"></param>
    /// <param name="bucketContents"></param>
    /// <param name="contributors"></param>
    /// <returns></returns>
    private static OriginExtractionItem? ExtractOriginFromToys(
        DataExtractionHelpers.AxisExtractionItem? primaryVec,
        DataExtractionHelpers.AxisExtractionItem? secondaryVec,
        InputBucketContents bucketContents,
        HashSet<INTransform> contributors)
    {
        // Its reasonable to only shift the datums in the same exact toys that are being used for the datums.
        // This is not done for all toys usually because they may contain many different geometries that
        // were taught from many different measurements, but for origin, its not expected to be so loose
        // Conclusion: Origin must be 1 single toy of 1 single type
        if (bucketContents.AllToys.Count != 1)
            return null;

        // Toys that are not physical are never rejected here; only an explicit Valid of false
        // fails.
        if (bucketContents.AllToys.Any(toy => toy is PhysicalToy { Valid: false })) // Fails only if valid is set
            return null;

        var orig = new OriginExtractionItem { };

        // Just get the current reducible if its a point type
        if (bucketContents.PointReducibles.Count == 1)
        {
            var pToy = bucketContents.PointReducibles[0];

            // Contributor is used for remembering who created who (see above)
            if (pToy is PhysicalToy physpToy)
            {
                contributors.UnionWith(physpToy.GetContributors());
            }

            orig.origin = pToy.GetReduciblePoint();

            // Set the geometry agnostic point for future averaging building if it is a pointToy
            var ptToy = (pToy as PointToy);
            if (ptToy != null)
                orig.geometry = ptToy;

            return orig;
        }

        // We can project a line onto the given axis, as the primary axis defines the axis. Use the primary axis
        // even if not given because it doesn't matter which we use to project onto things with
        if (bucketContents.Lines.Count == 1)
        {
            // A line origin needs the secondary axis to come from a line; without it the origin is
            // missing, not guessed.
            if (secondaryVec?.geometry is not Line)
                return null;

            var lineToy = bucketContents.Lines[0];

            //STANDARD:: ASME Y14.5M-2009 / 21.6.2.3

            //Consume inputs for final foundational point will be a point even if the inputs are two different geometries
            // Probably looks best to use the secondary axis to project onto. We only want the origin
            var newPt = default(NVector3);
            string error = null;
            // The origin is where the secondary axis line and the input line meet; on failure no
            // contributors are added.
            if (PointFactory.TryToMakePoint(new Line { Transform = secondaryVec.axis }, lineToy.LineGeom,
                    ref newPt, ref error))
            {
                contributors.UnionWith(lineToy.GetContributors());
                { orig.origin = newPt; }
                return orig;
            }
            else
                return null;
        }

        // Use the primary axis to project onto a plane. This yields a vector in the direction of the secondary axis
        if (bucketContents.Planes.Count == 1)
        {
            // A plane origin needs both axes and both must come from planes; the point is where
            // the three planes meet.
            if (primaryVec == null || secondaryVec == null)
                return null;
            if (primaryVec.geometry is not Plane || secondaryVec.geometry is not Plane)
                return null;

            var planeToy = bucketContents.Planes[0];
            // We project to the secondary to get a LINE, then rebuild a point:
            // Either {X=0,Y=0} or {Y=0,Z=0}
            // This is the same as what would be decon'd. 
            // Then done in the fix above
            var newPt = default(NVector3);
            string error = null;
            if (PointFactory.TryToMakePoint(new Plane(primaryVec.axis),
                new Plane(secondaryVec.axis),
                planeToy.BoundedPlaneGeom, ref newPt, ref error)
                )
            {
                contributors.UnionWith(planeToy.GetContributors());
                { orig.origin = newPt; }
                return orig;
            }
        }

        // A plane with no intersection point, or any other geometry type, gives no origin.
        return null;
    }

    /// <summary>
    /// Convenience class for passing results back and forth in this class
    /// </summary>
    private class ObjectExtractionResults
    {
        public ObjectExtractionItem nominal;
        /// <summary>
        /// The actual item starts non-null but its frame is null, so it yields null components
        /// until extraction fills it.
        /// </summary>
        public ObjectExtractionItem actual = new ObjectExtractionItem();

        /// <summary>
        /// Convenience function for making the axes and origins
        /// </summary>
        /// <returns></returns>
        public (DataExtractionHelpers.AxisExtractionResults primary, DataExtractionHelpers.AxisExtractionResults secondary, OriginExtractionResults origin)
            GetComponents()
        {
            // Each result object is new, so the caller never shares instances with the extracted
            // items.
            var primaryVec = new DataExtractionHelpers.AxisExtractionResults();
            var secondaryVec = new DataExtractionHelpers.AxisExtractionResults();
            var origin = new OriginExtractionResults();
            if (actual != null)
            {
                var (act, actSec, actOrig) = actual.GetComponents();
                primaryVec.actual = act;
                secondaryVec.actual = actSec;
                origin.actual = actOrig;
            }

            if (nominal != null)
            {
                var (nom, nomSec, nomOrig) = nominal.GetComponents();
                primaryVec.nominal = nom;
                secondaryVec.nominal = nomSec;
                origin.nominal = nomOrig;
            }

            return (primaryVec, secondaryVec, origin);
        }
    }

    /// <summary>
    /// Allows creation of an item via object extraction
    /// </summary>
    public class ObjectExtractionItem
    {
        /// <summary>
        /// The frame built halfway between two planes, cones, or cylinders
        /// </summary>
        public NTransform objectFrame;

        /// <summary>
        /// Returns the components needed to make a Datum in this class
        /// </summary>
        /// <returns></returns>
        public (DataExtractionHelpers.AxisExtractionItem primary, DataExtractionHelpers.AxisExtractionItem secondary, OriginExtractionItem origin)
            GetComponents()
        {
            // Special case - return nothing if its not there
            if (objectFrame == null)
                return (null, null, null);

            // The primary axis is the frame as it stands; the secondary is the same frame turned
            // ninety degrees about Y, so both axes come from one object.
            var datumFrame = objectFrame.MakeCopy();
            var flippedDatumFrame = objectFrame.MakeCopy();
            flippedDatumFrame.Flip90DegAboutY();

            var primaryVec = new DataExtractionHelpers.AxisExtractionItem { axis = datumFrame };
            var secondaryVec = new DataExtractionHelpers.AxisExtractionItem { axis = flippedDatumFrame };
            // The origin is the object frame's translation.
            var origin = new OriginExtractionItem { origin = objectFrame.GetTranslation() };

            return (primaryVec, secondaryVec, origin);
        }
    }
}

public class OriginExtractionResults
{
    public OriginExtractionItem nominal;
    /// <summary>
    /// The actual starts as an empty item while the nominal starts null, so a null check tells
    /// these sides apart differently.
    /// </summary>
    public OriginExtractionItem actual = new OriginExtractionItem();
}

public class OriginExtractionItem
{
    public NVector3 origin;

    /// <summary>
    /// Since its not so common to let the origin be a center instead of a face, allow the deconstruction factory
    /// to remember which GVector was used to create it for the purposes of averaging
    /// </summary>
    public PointToy geometry;
}
