/*
 * View model for a measurement trigger toy. It builds four display properties: an output-mode
 * selector, an add-watch-window button, a frozen flag and an input-bucket editor. The public
 * constructor builds them at once; the serializer path builds them in OnFacadeAssigned, once
 * Facade exists. The instance registers itself as a command reactor, unregisters on delete and
 * registers again on restore. After commands run, it reconciles the toy's output nodes with its
 * current triggers and returns create or delete commands. It then marks the toy dirty and requests
 * a sweep. When cleaned, it shows or removes a warning toast keyed to itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Instruments;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.GDT;
using GARSALIA.Core;
using UI.Localization;
using ElementTemplateNames = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("MeasurementTriggerToyViewModel", 0)]
    public class MeasurementTriggerToyViewModel
        : MeasurementTargetViewModel<MeasurementTriggerToy>, IReactToCommands, IRespondToCleaningViewModel
    {
        private SelectableValue<MeasurementTriggerOutputMode> _outputModeDisplay;
        private PromptInputsWrapper _inputBucketsWrapper;
        /// <summary>
        /// Built once from the enum and shared by every instance; it supplies the selector's option
        /// list.
        /// </summary>
        private static readonly List<MeasurementTriggerOutputMode> _outputModes = new List<MeasurementTriggerOutputMode>(
            typeof(MeasurementTriggerOutputMode).GetEnumValues().Cast<MeasurementTriggerOutputMode>());
        private ButtonValue _createAndOpenWatchWindowDisplay;

        public MeasurementTriggerToyViewModel(MeasurementTriggerToy toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Does not call CommonInit, because the displays need Facade; OnFacadeAssigned does that
        /// work on this path.
        /// </summary>
        protected MeasurementTriggerToyViewModel(BlurSerializer s)
            : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// Lambdas here read Toy and Facade when invoked, not at construction. The reactor
        /// registration at the end must be matched by the removal in OnDeleted.
        /// </summary>
        private void CommonInit()
        {
            // A user change produces a ChangeTriggerOutputModeCommand for this toy with the new
            // selection. Option names come from each enum value's localization key. Editing is
            // disabled while the toy is locked.
            _outputModeDisplay = new SelectableValue<MeasurementTriggerOutputMode>(
                false,
                () => _outputModes,
                () => Toy.OutputMode,
                () => UI.Localization.PropertyStrings.OutputMode,
                DisplayPropertyTooltip.None,
                null,
                null,
                null)
            {
                OnUserChanged = () => new ChangeTriggerOutputModeCommand(Facade, Toy.YieldList(), _outputModeDisplay.CurrentSelection),
                NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(null),
                EnabledCheck = () => !Toy.Locked
            };

            _createAndOpenWatchWindowDisplay = new ButtonValue(
                () => UI.Localization.PropertyStrings.Add_Watch_Window,
                () => UI.Localization.PropertyStrings.Add_Watch_Window,
                DisplayPropertyTooltip.None,
                HorizontalAlignment.Center)
            {
                OnUserClicked = () =>
                {
                    var projectionTargets = new List<IProjectionTarget>();
                    // Only triggers whose toy is an IProjectionTarget are kept; the others are
                    // dropped by the cast-and-filter.
                    projectionTargets.AddRange(Toy.GetCurrentTriggerCubbies().Select(cub => cub.GetToy() as IProjectionTarget).Where(t => t != null));

                    // The holder is shared by both steps, so the instrument picked in the first
                    // step reaches the watch-window step.
                    var instrumentHolder = new ToyHolder<Instrument>();

                    var steps = new List<IPromptStep>();

                    steps.Add(new SelectInstrumentStep(Facade, instrumentHolder, null));

                    steps.Add(new CreateAndShowWatchWindowStep(Facade, projectionTargets, instrumentHolder));

                    Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => UI.Localization.PropertyStrings.Add_Watch_Window));

                    // The click returns no command; the work happens through the prompt workflow
                    // started above.
                    return null;
                },
                EnabledCheck = () => !Toy.Locked
            };

            IsFrozenDisplay = GetFrozenDisplayProperty();

            // Registration lets GetCommandReactionOrNull and AfterReactionsExecuted run after
            // commands.
            Facade.FacadeContentInfo.AddCommandReactor(this);
        }

        public override void OnDeleted()
        {
            // Unregistered before base deletion so a deleted view model no longer reacts to
            // commands.
            Facade.FacadeContentInfo.RemoveCommandReactor(this);
            base.OnDeleted();
        }

        public override void OnRestored()
        {
            base.OnRestored();

            // Restoring undoes the removal done in OnDeleted.
            Facade.FacadeContentInfo.AddCommandReactor(this);
        }
        public void OnCleaned()
        {
            // A non-null InvalidComputationReason shows an update-rate warning. Otherwise any
            // toast for this instance is removed.
            if (Toy.InvalidComputationReason != null)
            {
                ShowToastPayload payload = new ShowToastPayload(UI.Localization.PropertyStrings.UpdateRateTooHigh, UI.Localization.PropertyStrings.UpdateRateTooHighMessage, ToastSeverity.Warning);
                payload.ToastDuration = TimeSpan.Zero;
                // Using this as the toast ID lets the KillToastEvent, published with this, refer
                // to the same toast.
                payload.ToastID = this;

                Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
            }
            else
            {
                Aggregator.GetEvent<KillToastEvent>().Publish(this);
            }
        }

        public override string IconResource => ElementTemplateNames.MeasurementTriggerIcon;

        [Property(Group.None, intersect: true, order: 5, preferedTemplate: ElementTemplateNames.BoolEntryLabelLeft)]
        public BoolValue IsFrozenDisplay { get; private set; }

        [Property(Group.None, intersect: true, order: 15, preferedTemplate: ElementTemplateNames.SelectableValueLabelLeft)]
        public SelectableValue<MeasurementTriggerOutputMode> OutputModeDisplay => _outputModeDisplay;

        [Property(Group.None, intersect: true, order: 20, preferedTemplate: ElementTemplateNames.WrappedPhysicalToyInputsDataTemplateWithoutXYZ, tabOrder: 1000)]
        public PromptInputsWrapper InputBucketsWrapper
        {
            get
            {
                // Created on first read and then reused. The source is this toy alone, the shown
                // items are its triggers bucket, adding goes through
                // AddToMeasurementTriggerInputBucketStep, and editing is allowed only when every
                // source toy is unlocked.
                return _inputBucketsWrapper ?? (_inputBucketsWrapper = new PromptInputsWrapper(Facade, () => Toy.Yield(), sourceData => sourceData.Cast<MeasurementTriggerToy>().Select(mt => mt.GetTriggersBucket()), sourceData =>
                {
                    return new AddToMeasurementTriggerInputBucketStep(Facade, sourceData.Cast<MeasurementTriggerToy>().ToList(), () => sourceData.Cast<MeasurementTriggerToy>().Select<MeasurementTriggerToy, Toy>(mt => mt.GetTriggersBucket()).ToList()).Yield();
                }, () => UI.Localization.PropertyStrings.Inputs,
                   () => UI.Localization.PropertyStrings.AddTriggers,
                   sourceData => sourceData.All(t => !t.Locked)));
            }
        }
        
        [Property(Group.None, intersect: true, order: 30, preferedTemplate: ElementTemplateNames.ButtonNoLabel, tabOrder: 1000)]
        public ButtonValue CreateAndOpenWatchWindowDisplay => _createAndOpenWatchWindowDisplay;

        //Do stuff in a Reaction
        public List<ICommandBase> GetCommandReactionOrNull()
        {
            // Collects create and delete commands, then returns null rather than an empty list
            // when there is nothing to do.
            var result = new List<ICommandBase>();

            var existingOutputs = Toy.GetOutputCubbies();
            var deleteCubbies = new List<Cubby>();
            // In AllTogether mode the results share the output node, so every per-trigger output node is
            // deleted and no new ones are created.
            if (Toy.OutputMode == MeasurementTriggerOutputMode.AllTogether)
            {
                deleteCubbies = existingOutputs;
            }
            else
            {
                var currentTriggers = Toy.GetCurrentTriggerCubbies();
                // Only negative tags count as assigned output slots. Any existing output whose tag
                // matches none of them is deleted.
                var negativeChildTags = currentTriggers.Select(cub => cub.ChildTag).Where(id => id < 0).ToList();
                foreach (var cub in existingOutputs)
                {
                    var childTag = cub.ChildTag;
                    if (!negativeChildTags.Contains(childTag))
                    {
                        deleteCubbies.Add(cub);
                    }
                }

                var newCubbies = new List<Cubby>();
                foreach (var cub in currentTriggers)
                {
                    var trigger = cub.GetToy();
                    var thisTag = cub.ChildTag;
                    // A trigger still tagged Positive gets the current BucketId as its tag, and
                    // BucketId then advances by one. For example, with BucketId 7 the cubby gets
                    // tag 7 and BucketId becomes 8, so later triggers in the same pass get
                    // distinct tags.
                    if (thisTag == PrescribedChild.Positive)
                    {
                        cub.ChildTag = (PrescribedChild)Toy.BucketId++;
                        newCubbies.Add(new Cubby(
                                               new Node(true)
                                               {
                                                   Name = trigger.Name,
                                                   MyComputable = Toy
                                               }, cub.ChildTag));
                    }
                    else
                    {
                        // A trigger that already has a tag but no matching output has its output
                        // node recreated under the same tag.
                        var existing = existingOutputs.FirstOrDefault(cub => cub.ChildTag == thisTag);
                        if (existing == null)
                        {
                            newCubbies.Add(new Cubby(new Node(true) { Name = trigger.Name }, cub.ChildTag));
                        }
                    }
                }

                if (newCubbies.Any())
                {
                    // Create is added before delete, so the create command comes first in the
                    // returned list.
                    result.Add(new CreateTriggerOutputNodeCommand(Facade, Toy, newCubbies));
                }
            }

            if(deleteCubbies.Any())
            {
                result.Add(new DeleteCommand(Facade, deleteCubbies, DeletionMode.DeleteAll));
            }

            return result.Any() ? result : null;
        }
        public void AfterReactionsExecuted()
        {
            // Runs after the reaction commands so the toy is recomputed with its updated output
            // nodes.
            Facade.Building.ComputeEngine.MarkDirty(Toy, false);
            Facade.RequestSweep();
        }
    }
}
