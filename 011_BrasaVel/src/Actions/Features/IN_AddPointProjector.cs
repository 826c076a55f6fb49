/*
 * Adds a point projector through the IN_AddFeature base and then configures it in HarvestResults
 * with follow-up commands run through RunSync. Point and reference paths are copied into the
 * projector's Points and Reference buckets, and the construction method and offset mode are set
 * from their enum names. An offset amount is applied only in the override case.
 * OnSetThisFromCommand reads an existing projector back into the same string properties, and two
 * static helpers supply script auto-completion for the operation and mode inputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;

namespace BrasaVel.Actions.Features
{
    [Category("Analysis")]
    [ExposeToScripting(Description = "Adds a Point Projector.")]
    public class IN_AddPointProjector : IN_AddFeature
    {
        /// <summary>
        /// Held as an enum name and parsed into ConstructionMethod in HarvestResults. A name that
        /// does not parse leaves the method at that enum's default value.
        /// </summary>
        [EnumInput("Projection Operation", typeof(ConstructionBehavior), 7, false, "ProjectToReference", ExcludeFromValidation = true)]
        public string ProjectionOperation { get; set; } = "ProjectToReference";

        [EnumInput("Projection Mode.  Only applicable if Operation is OffsetAlongNormal.", typeof(PointOffsetMode), 8, false, "PointOffset", ExcludeFromValidation = true)]
        public string ProjectionMode { get; set; } = "PointOffset";

        /// <summary>
        /// Defaults to NaN, which HarvestResults treats as no amount to write. The parameterized
        /// constructor instead defaults it to 0.0.
        /// </summary>
        [Input("Offset value.  Only applicable if ProjectionOperation is OffsetAlongNormal and ProjectionMode is PointOffsetOverride.", 9, false, "0.0", ExcludeFromValidation = true)]
        public double OffsetValue { get; set; } = double.NaN;

        /// <summary>
        /// This path sets the behavior field directly, while the other constructor hands a new
        /// PointProjectorBehavior to the base constructor.
        /// </summary>
        public IN_AddPointProjector()
        {
            _behavior = new PointProjectorBehavior();
        }

        public IN_AddPointProjector(string parent = null, List<string> inputs = null, string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = false, List<string> points = null, List<string> references = null, string projectionOperation = "ProjectToReference", string projectionMode = "PointOffset", double offsetValue = default) : base(new PointProjectorBehavior() , parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
        {
            Points = points;
            References = references;
            ProjectionOperation = projectionOperation;
            ProjectionMode = projectionMode;
            OffsetValue = offsetValue;
        }

        [BucketInput("Points reference(s)", PrescribedChild.Points, null, 5, false, ExcludeFromValidation = true)]
        [CanBeNull]
        public List<string> Points { get; set; }

        [BucketInput("Reference object(s)", PrescribedChild.Reference, null, 6, false, ExcludeFromValidation = true)]
        [CanBeNull]
        public List<string> References { get; set; }

        protected override void OnSetThisFromCommand(CreateConstructionCommand cmd)
        {
            var newPointProjector = cmd.NewToy;
            if (newPointProjector == null)
                return;

            // Clears the base Input, because this class reports its inputs through Points and
            // References, which are filled below.
            Input = null;

            // Buckets are read only when the command recorded created cubbies. Each list is
            // replaced only when its bucket has children, so an empty bucket leaves the earlier
            // value in place.
            if (cmd.CreatedCubbies != null && cmd.CreatedCubbies.Any())
            {
                var inputPointsBucket = newPointProjector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.Points);
                if (inputPointsBucket.Children.Any())
                {
                    Points = inputPointsBucket.Children.Select(c => c.Data.GetPath(false)).ToList();
                }

                var inputRefsBucket = newPointProjector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.Reference);
                if (inputRefsBucket.Children.Any())
                {
                    References = inputRefsBucket.Children.Select(c => c.Data.GetPath(false)).ToList();
                }
            }

            ConstructionMethod method = newPointProjector.Behavior.DesiredConstructionMethod;

            // Storing the enum name lets the value round-trip through the Enum.TryParse in
            // HarvestResults.
            ProjectionOperation = Enum.GetName(typeof(ConstructionMethod), method);

            var pointOffsetMode = ((PointProjectorBehavior)newPointProjector.Behavior).PointProjectorBehaviorSettings.PointOffsetMode;
            ProjectionMode = Enum.GetName(typeof(PointOffsetMode), pointOffsetMode);

        }

        protected override void HarvestResults()
        {
            // The base harvest runs first. Every step below needs the new toy and returns early
            // without it.
            base.HarvestResults();

            var newPointProjector = _command?.NewToy;
            if (newPointProjector == null)
                return;

            // Paths are turned into cubbies only after creation and copied into the matching
            // prescribed bucket. A null or empty list skips its copy.
            InputValidator.Parse(() => Points, out List<Cubby> inputs);
            InputValidator.Parse(() => References, out List<Cubby> references);

            if (inputs != null && inputs.Any())
            {
                var inputBucket = newPointProjector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.Points);
                RunSync(new CopyCommand(_command.Facade, inputs, inputBucket));
            }

            if (references != null && references.Any())
            {
                var inputBucket = newPointProjector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.Reference);
                RunSync(new CopyCommand(_command.Facade, references, inputBucket));
            }

            // Set the Projection Operation
            _ = Enum.TryParse(ProjectionOperation, out ConstructionMethod op);

            // The method is changed through a command on a one-element list holding the projector,
            // not by writing the behavior directly.
            var changeOperation = new SetConstructionMethodCommand(_command.Facade, newPointProjector.YieldList(), op);
            RunSync(changeOperation);
            
            // The mode is parsed the same way, so a bad name falls back to the PointOffsetMode
            // default before it is written into the behavior settings.
            _ = Enum.TryParse(ProjectionMode, out PointOffsetMode mode);
            var changeOffsetMode = new SetPropertyOrFieldCommand(_command.Facade, ((PointProjectorBehavior)newPointProjector.Behavior).PointProjectorBehaviorSettings, nameof(PointProjectorBehaviorSettings.PointOffsetMode), mode, newPointProjector);
            RunSync(changeOffsetMode);


            // The amount is written only when all three conditions hold. For example,
            // OffsetAlongNormal, PointOffsetOverride and 2.5 set PointOffsetOverrideAmount to 2.5.
            // A NaN or infinite value, or any other method or mode, leaves the amount untouched.
            if (op == ConstructionMethod.OffsetAlongNormal
                && mode == PointOffsetMode.PointOffsetOverride
                && !OffsetValue.IsNaNOrInfinity())
            {
                var changeOffsetAmount = new SetPropertyOrFieldCommand(_command.Facade, ((PointProjectorBehavior)newPointProjector.Behavior).PointProjectorBehaviorSettings, nameof(PointProjectorBehaviorSettings.PointOffsetOverrideAmount), OffsetValue, newPointProjector);
                RunSync(changeOffsetAmount);
            }

            // The as cast yields null when the view model is not a PointProjectorViewModel, and
            // that null is what IN_PointProjector then receives.
            var pointProjectorViewModel = _command.Facade.ViewModelManager.ViewModelForToy(newPointProjector) as UI.BusinessLogic.ViewModels.Toys.PointProjectorViewModel;

            // We do not need a to wait for features to run, because running it does not give us any new information
            // We do not need to wait for ClearDrag, because we are directly changing the VM instead.
            // We do not need to wait for AfterTransformation/ExecutionLogic, because it will have an effect on the cloud but does not change any UI-visible state.

            Actual = new IN_PointProjector(pointProjectorViewModel);
        }

        [Output("Measurement result of the input")]
        public IN_Data Actual { get; private set; }

        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            // Offers exactly two values for ProjectionOperation, each an enum name paired with a
            // readable description. Every other property gets null.
            if (propertyName == nameof(ProjectionOperation))
            {
                var autosuggestItem = new AutoCompleteItem(typeof(string))
                {
                    new ValueDetail()
                    {
                        Value = Enum.GetName(typeof(ConstructionMethod), ConstructionMethod.ProjectToReference),
                        Description = "Project to Reference",
                    },

                    new ValueDetail()
                    {
                        Value = Enum.GetName(typeof(ConstructionMethod), ConstructionMethod.OffsetAlongNormal),
                        Description = "Offset Along Normal",
                    },
                };

                var result = new AutoCompleteItems
                {
                    autosuggestItem,
                };
                return result;
            }
            return null;
        }

        [AutoCompleteEnum]
        public static (Type, List<string>) AutoCompleteSource(IFacade facade, string propertyName)
        {
            // Only ProjectionMode is completed from an enum, using the whole PointOffsetMode type
            // with no value list. Every other property gets (null, null).
            return propertyName switch
            {
                nameof(ProjectionMode) => (typeof(PointOffsetMode), null),
                _ => (null, null)
            };
        }
    }
}
