/*
 * Scripts the creation of a frame alignment whose frame is a wizard-driven construction inside the
 * alignment. SetInputs reads the construction method back from an existing frame construction.
 * AddAlignmentInputs writes the script inputs into that construction: it checks the method and
 * updates the wizard settings through SetFrameSettingsCommand when they differ. It then copies the
 * primary axis, secondary axis and origin cubbies into the construction's buckets. The
 * _frameConstructionMethod field carries the typed method between these steps and sets the input
 * limits in ValidateBucketInputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Settings.Base;

namespace BrasaVel.Actions.Alignments
{
    // ReSharper disable once InconsistentNaming
    [Category("Alignment")]
    [ExposeToScripting(Description = "Adds a Frame alignment.")]
    public class IN_AddFrameAlignment : IN_AddAlignment
    {
        /// <summary>
        /// Typed form of the construction method, taken from the wizard settings in SetInputs or
        /// from the parsed FrameConstructionMethod string in AddAlignmentInputs.
        /// ValidateBucketInputs reads whatever value the field holds when it is called.
        /// </summary>
        private GARSALIA.Data.Metrology.FrameWizardBehaviorSettings.FrameWizardMethod _frameConstructionMethod;
        #region Inputs

        /// <summary>
        /// Frame construction method
        /// </summary>
        [EnumInput("Frame construction method", typeof(FrameWizardBehaviorSettings.FrameWizardMethod),
            2, false, "FromAxes", ExcludeFromValidation = true)]
        public string FrameConstructionMethod { get; set; } = Enum.GetName(
            typeof(FrameWizardBehaviorSettings.FrameWizardMethod), FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes);

        /// <summary>
        /// Primary axis feature(s) or object
        /// </summary>
        [CanBeNull]
        [ConstructionFromViewModelBucketInput("Primary axis feature(s) or object",
            typeof(FrameAlignmentViewModel), PrescribedChild.Alignment_PrimaryAxis,
            position: 3, MappedArgument = nameof(FrameAlignmentViewModel.FrameConstruction))]
        public List<string> PrimaryAxis { get; set; }

        /// <summary>
        /// Secondary axis feature(s).  Not applicable for construction By Object.
        /// </summary>
        [CanBeNull]
        [ConstructionFromViewModelBucketInput("Secondary axis feature(s).  Not applicable for construction By Object.",
            typeof(FrameAlignmentViewModel), PrescribedChild.Alignment_SecondaryAxis,
            position: 4, MappedArgument = nameof(FrameAlignmentViewModel.FrameConstruction))]
        public List<string> SecondaryAxis { get; set; }

        /// <summary>
        /// Frame origin.  Optional for construction By Object.
        /// </summary>
        [CanBeNull]
        [ConstructionFromViewModelBucketSingleInput("Frame origin.  Optional for construction By Object.",
            typeof(FrameAlignmentViewModel), PrescribedChild.Alignment_FrameOrigin,
            position: 5, MappedArgument = nameof(FrameAlignmentViewModel.FrameConstruction))]
        public string Origin { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Every constructor sets _alignmentBehavior to a frame-to-frame behavior; here the inputs
        /// keep their defaults.
        /// </summary>
        public IN_AddFrameAlignment()
        {
            _alignmentBehavior = new AlignmentFrameToFrame();
        }

        /// <summary>
        /// Single-instrument overload: the method name, axes and origin are stored as given and are
        /// resolved only when the inputs are added.
        /// </summary>
        [MultiConstructor("SingleInstrument")]
        public IN_AddFrameAlignment(string instrument, bool setAsActive = true,
            string frameConstructionMethod = "FromAxes",
            List<string> primaryAxis = null, List<string> secondaryAxis = null, string origin = null) :
            base(instrument, setAsActive)
        {
            _alignmentBehavior = new AlignmentFrameToFrame();
            FrameConstructionMethod = frameConstructionMethod;
            PrimaryAxis = primaryAxis;
            SecondaryAxis = secondaryAxis;
            Origin = origin;
        }

        /// <summary>
        /// Same as the single-instrument overload, but it hands a list of instruments to the base
        /// constructor.
        /// </summary>
        [MultiConstructor("MultiInstrument")]
        public IN_AddFrameAlignment(List<string> instruments, bool setAsActive = true,
            string frameConstructionMethod = "FromAxes",
            List<string> primaryAxis = null, List<string> secondaryAxis = null, string origin = null) :
            base(instruments, setAsActive)
        {
            _alignmentBehavior = new AlignmentFrameToFrame();
            FrameConstructionMethod = frameConstructionMethod;
            PrimaryAxis = primaryAxis;
            SecondaryAxis = secondaryAxis;
            Origin = origin;
        }
        #endregion

        protected override void SetInputs(AddAlignmentCommand cmd, IN_AddAlignment scriptCmd)
        {
            base.SetInputs(cmd, scriptCmd);
            // The method is updated only for a frame alignment whose construction has a
            // FrameWizardBehavior with non-null settings; otherwise FrameConstructionMethod keeps
            // its current value.
            if (cmd.AlignmentToy?.GetViewModel(CurrentFacade) is
                FrameAlignmentViewModel frameAlignmentViewModel)
            {
                if ((frameAlignmentViewModel.FrameConstruction?.GetToy() as Construction)?.Behavior is FrameWizardBehavior frameWizardBehavior &&
                    frameWizardBehavior.TypedSettings is { } wizardSettings)
                {
                    _frameConstructionMethod = wizardSettings.DesiredMethod;
                    // The culture setting is switched to "en" only for the name lookup and is put
                    // back right after, leaving the previous culture in place for everything else.
                    string originalCulture = OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture;
                    OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = "en";
                    FrameConstructionMethod = Enum.GetName(
                        typeof(FrameWizardBehaviorSettings.FrameWizardMethod), _frameConstructionMethod);
                    OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = originalCulture;
                }
            }
        }

        protected override void AddAlignmentInputs()
        {
            // Only do if we are creating.
            var alignmentToy = _typedMappedCommand?.AlignmentToy;
            // Each early return below leaves the alignment without frame inputs: when there is no
            // alignment toy, no frame construction in its view model, or no wizard method to
            // compare against.
            if (alignmentToy == null)
            {
                return;
            }

            var frameConstruction = ((FrameAlignmentViewModel)alignmentToy.GetViewModel(CurrentFacade)).FrameConstruction;
            if (frameConstruction == null)
            {
                return;
            }

            var wizardSettings = (((Construction)frameConstruction.GetToy()).Behavior as FrameWizardBehavior)?.TypedSettings;
            var desiredFrameToyState = wizardSettings?.DesiredMethod;
            if (!desiredFrameToyState.HasValue)
            {
                return;
            }

            // Construction method must match with what user desires
            InputValidator.Parse<FrameWizardBehaviorSettings.FrameWizardMethod>(() => FrameConstructionMethod, out Enum constructionMethod);
            InputValidator.Parse(() => PrimaryAxis, out List<Cubby> primaryCubbies);
            var inputsValidated =  ValidateBucketInputs("primary", primaryCubbies);
            _frameConstructionMethod = (FrameWizardBehaviorSettings.FrameWizardMethod)constructionMethod;
            // From Object needs exactly one primary entry. An empty result throws the first
            // message and more than one throws the second, both at Failure level.
            if (_frameConstructionMethod == FrameWizardBehaviorSettings.FrameWizardMethod.FromObject)
            {
                if (!inputsValidated.Any())
                {
                    throw new ScriptCommandException("At least one primary axis object required",
                        ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                if (inputsValidated.Count != 1)
                {
                    throw new ScriptCommandException("Only one primary axis object allowed when construction frame alignment From Object.",
                        ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
            }
            
            // The wizard settings object is changed and applied through SetFrameSettingsCommand
            // only when the requested method differs, so a matching method runs no extra command.
            if (desiredFrameToyState != _frameConstructionMethod)
            {
                wizardSettings.DesiredMethod = _frameConstructionMethod;
                var settingsCommand = new SetFrameSettingsCommand(_typedMappedCommand.Facade,
                    (Construction)frameConstruction.GetToy(), wizardSettings);
                RunSync(settingsCommand);
            }
            // Secondary inputs are filtered after the method has been stored, so their limits
            // follow the requested method.
            InputValidator.Parse(() => SecondaryAxis, out List<Cubby> secondaryCubbies);
            var secondaryInputsValidated =  ValidateBucketInputs("secondary", secondaryCubbies);
            // The origin resolves to at most one cubby and is copied into the origin bucket
            // whenever it resolves.
            InputValidator.Parse(() => Origin, out Cubby originCubby);
            // Add primary axis.
            if (inputsValidated != null && inputsValidated.Any())
            {
                // The copy uses only the validated primary cubbies.
                var copyCommand = new CopyCommand(_typedMappedCommand.Facade,
                    inputsValidated, ((Construction)frameConstruction.GetToy()).GetPrimaryBucket());
                // Each filled bucket gets its own CopyCommand run synchronously, so an empty
                // secondary list or a missing origin only skips that copy.
                RunSync(copyCommand);
            }
            // Add secondary axis.
            if (secondaryInputsValidated is { } && secondaryInputsValidated.Any())
            {
                var copyCommand = new CopyCommand(_typedMappedCommand.Facade,
                    secondaryInputsValidated, ((Construction)frameConstruction.GetToy()).GetSecondaryBucket());
                RunSync(copyCommand);
            }
            // Origin
            if (originCubby != null)
            {
                var copyCommand = new CopyCommand(_typedMappedCommand.Facade,
                    originCubby.YieldList(), ((Construction)frameConstruction.GetToy()).GetOriginBucket());
                RunSync(copyCommand);
            }
        }

        /// <summary>
        /// Returns an empty list for null input. Limit is 1 for From Object or the origin bucket,
        /// unlimited for From Axes, otherwise 2; inputs past the limit are ignored.
        /// </summary>
        private List<Cubby> ValidateBucketInputs(string bucketName, List<Cubby> inputsGiven)
        {
            // Results keep the input order. A cubby is accepted only when its toy is a
            // construction that meets the rule below, or is itself point-reducible; other toys are
            // dropped without error.
            List<Cubby> validCubbies = new();
            if (inputsGiven == null)
            {
                return validCubbies;
            }
            
            // With From Object, maxSize is 1. With a method that is neither From Object nor From
            // Axes, "secondary" gives 2 and "origin" gives 1. From Axes then overrides any of
            // these to Int32.MaxValue. The "origin" match is case-sensitive.
            int maxSize = _frameConstructionMethod == FrameWizardBehaviorSettings.FrameWizardMethod.FromObject ||
                          bucketName.Equals("origin") ? 1 : 2;

            if (_frameConstructionMethod == FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes)
            {
                maxSize = Int32.MaxValue;
            }
            // Take caps how many inputs are examined, not how many are accepted, so a rejected
            // entry still uses a slot. For example, with limit 2 and inputs [point-reducible P,
            // non-reducible construction C, point Q], P is kept and C is refused because the list
            // is not empty. Q is never examined, giving [P].
            foreach (var cubby in inputsGiven.Take(maxSize))
            {
                var toy = cubby.GetToy();

                if (toy is Construction construction)
                {
                    if (validCubbies.Count != maxSize)
                    {
                        // A construction whose actual is not point-reducible is accepted only as
                        // the first entry, except under From Axes where every construction is
                        // taken.
                        if (construction.GetActual() is IPointReducible ||
                            _frameConstructionMethod == FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes)
                        {
                            validCubbies.Add(cubby);
                        }
                        else if (validCubbies.Count == 0)
                        {
                            validCubbies.Add(cubby);
                        }
                    }
                }
                else
                {
                    // A non-construction toy is judged on the toy itself, whereas a construction
                    // is judged on its actual.
                    if (toy is IPointReducible)
                    {
                        validCubbies.Add(cubby);
                    }
                }
            }

            return validCubbies;
        }
        /// <summary>
        /// Tells autocompletion which enum supplies the values for FrameConstructionMethod; any
        /// other property gets no enum. The new modifier hides the base-class member of the same
        /// name.
        /// </summary>
        [AutoCompleteEnum]
        new public static (Type enumType, List<string> _) AutoCompleteSource(IFacade _, string propertyName) =>
            propertyName == nameof(FrameConstructionMethod) ?
                (typeof(FrameWizardBehaviorSettings.FrameWizardMethod), null) : (null, null);
    }
}
