/*
 * Presents an alignment as a view model: it builds collapsible containers and two checkbox values
 * bound to the alignment, derives a status icon and tooltip from the alignment's dirty flag and
 * state, and publishes toasts after recomputation. CommonInit must run once a facade exists,
 * either from the main constructor or, for deserialized instances, from OnFacadeAssigned.
 * _lastAlignmentState is seeded in CommonInit and updated on each OnCleaned call, so the
 * "approximate" toast fires only when the state changes into Approximate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.AlignmentUserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
    [Blur("AlignmentToyViewModel")]
    public abstract class AlignmentToyViewModel : ToyViewModel<Alignment>, IHaveToleranceProvider, IToyViewModel<IHaveColorizedOutput>, IRespondToCleaningViewModel
    {
        /// <summary>
        /// The alignment state seen at the last cleaning, or at initialization; OnCleaned compares
        /// against it to detect a change into Approximate.
        /// </summary>
        private AlignmentState _lastAlignmentState;
        /// <summary>
        /// Lazily created backing value for MakeVectorGroup. CommonInit reads MakeVectorGroup for
        /// the vector container's initial expansion, which creates this value there.
        /// </summary>
        private BoolValue _makeVectorGroup;

        protected AlignmentToyViewModel(Alignment toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }

        private void CommonInit()
        {
            // The container's checkbox is bound to MakeVectorGroup, so it starts expanded only
            // when vector group output is enabled on the alignment.
            VectorsGroup = new ContainerDetailWithCheckBox(() => MakeVectorGroup, "CheckBoxExpanderStyle", false)
            {
                IsExpanded = MakeVectorGroup.BuildingValue,
                IsContentLocked = () => LockedByUser
            };

            SummaryContainer = new ContainerDetail()
            {
                IsExpanded = true,
                IsContentLocked = () => LockedByUser
            };
            DetailsContainer = new ContainerDetail()
            {
                IsExpanded = false,
                IsContentLocked = () => LockedByUser
            };
            AdvancedContainer = new ContainerDetail()
            {
                IsExpanded = false,
                IsContentLocked = () => LockedByUser
            };

            // The command inverts the checkbox: checking Frozen sends active = false. The value is
            // disabled inside an active prompt. Otherwise it is editable when the alignment's
            // nearest ContextNode ancestor is an SPCSampleNode, even if locked, or when the user
            // has not locked it.
            IsFrozenDisplay = new BoolValue(() => PropertyStrings.Frozen, DisplayPropertyTooltip.None)
            {
                DataSource = () => Toy.IsFrozen,
                CommandWhenChanged = (val) => new SetAlignmentActiveCommand(Facade, Toy, !val),
                EnabledCheck = () => !DisableForPrompt && (Toy.GetFirstInstanceOfTypeInPathsToRoot<ContextNode>() is SPCSampleNode || !LockedByUser)
            };

            // Seeding with the current state stops an alignment that is already approximate from
            // raising a toast on its first cleaning.
            _lastAlignmentState = Toy.State;
        }

        protected AlignmentToyViewModel(BlurSerializer s)
            : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();

            // Deserialized instances reach CommonInit only here, after the base call has
            // completed.
            CommonInit();
        }

        public override AdornmentIcon AdornmentIcon
        {
            get
            {
                // A dirty alignment takes precedence over every state: it shows Working while
                // computing and RecomputeNeeded otherwise, both with the recomputation tooltip.
                if (Toy.Dirty)
                {
                    AdornmentToolTip = PropertyStrings.Entity_is_awaiting_recomputation_;
                    if (IsComputing) return AdornmentIcon.Working;
                    return AdornmentIcon.RecomputeNeeded;
                }

                // TooFewReferences shows the stored reason as is, while ComputationFailed
                // translates it. Active and any unlisted state fall through to the checks below.
                switch (Toy.State)
                {
                    case AlignmentState.Approximate:
                        AdornmentToolTip = PropertyStrings.Alignment_is_approximate_;
                        return AdornmentIcon.Approximate;

                    case AlignmentState.NominalsContainMovingObjects:
                        AdornmentToolTip = BuildingStrings.AlignmentNominalsContainMovingObjects;
                        return AdornmentIcon.Problem;

                    case AlignmentState.ActualsContainFixedObjects:
                        AdornmentToolTip = BuildingStrings.AlignmentActualsContainFixedObjects;
                        return AdornmentIcon.Problem;

                    case AlignmentState.TooFewReferences:
                        AdornmentToolTip = Toy.InvalidComputationReason;
                        return AdornmentIcon.TooFewReferences;

                    case AlignmentState.ComputationFailed:
                        AdornmentToolTip = Toy.InvalidComputationReason.Translate();
                        return AdornmentIcon.Invalid;

                }

                // When the control node is not active, the same cubby is looked up under the
                // control node. If no control alignment is found, the null IsFrozen differs from
                // either true or false, so the Problem icon is shown.
                if (!Facade.SPCManager.ControlNodeIsActive)
                {
                    // The frozen state of the control alignment must agree with this sample alignment's:
                    var controlAlign = Facade.Building.GetEquivalentCubbyForContext(Toy.GetFirstHolderOfMe(), Facade.SPCManager.ControlNode).GetToy() as Alignment;
                    if (controlAlign?.IsFrozen != Toy.IsFrozen)
                    {
                        AdornmentToolTip = PropertyStrings.Sample_Alignment_Differs_From_Control;
                        return AdornmentIcon.Problem;
                    }
                }

                // Alignment is good:
                if (Toy.State == AlignmentState.Active)
                    return AdornmentIcon.None;

                // Any state that is neither Active nor handled above ends here as Invalid, with
                // the translated reason.
                AdornmentToolTip = Toy.InvalidComputationReason.Translate();
                return AdornmentIcon.Invalid;
            }
        }

        public void OnCleaned()
        {
            // Frozen alignments raise no toast, but their state is still recorded below.
            if (!Toy.IsFrozen)
            {
                if (Toy.State == AlignmentState.Active || Toy.State == AlignmentState.NominalsContainMovingObjects || Toy.State == AlignmentState.ActualsContainFixedObjects)
                {
                    // Active and both object-mismatch states build a payload that may carry no
                    // message; it is published only when a message exists.
                    var toast = new AlignmentShowToastPayload(Toy);
                    if (toast.ToastMessage != null)
                        Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
                }
                else if (Toy.State == AlignmentState.Approximate && Toy.State != _lastAlignmentState)
                {
                    // Alignment has just become approximate, display a toast that says so
                    var toastPayload = new ShowToastPayload(string.Format(PropertyStrings.Alignment___0___is_approximate_, Toy.Name), ToastSeverity.Info)
                    {
                        ToastID = Toy
                    };
                    Aggregator.GetEvent<ShowToastEvent>().Publish(toastPayload);
                }
            }

            // Recorded on every call, frozen or not, so the next change is measured from the
            // latest cleaning.
            _lastAlignmentState = Toy.State;
        }

        public override HashSet<Type> GetMenuItems()
        {
            var set = base.GetMenuItems();

            // Adds the alignment-specific user actions to the menu types supplied by the base view
            // model.
            set.Add(typeof(MakeAlignmentActiveUserAction));
            set.Add(typeof(AddPlayAlignmentUserAction));

            return set;
        }

        /// <summary>
        /// If this VM is created within a prompt, then disallow changing the alignment mode
        /// </summary>
        public bool DisableForPrompt { get; set; }

        public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
        {
            base.OnViewModelCreatedWithinPrompt(promptIsActive);

            // IsFrozenDisplay's EnabledCheck reads DisableForPrompt, so it is refreshed right
            // after the flag changes.
            DisableForPrompt = promptIsActive;
            Facade.RequestRefresh(IsFrozenDisplay);
        }

        [Property(Group.None, order: 20, intersectable: false, compositeGroup: CompositeGroup.AlignmentActiveInstrument)]
        public List<IToyViewModel> Instruments
        {
            get
            {
                var instr = Toy.GetInstruments();
                // If GetInstruments returns null, the property is null rather than an empty list;
                // each instrument is mapped to its view model.
                return instr?.Select(i => Facade.ViewModelManager.ViewModelForToy(i)).ToList();
            }
        }

        public ISetHighTolerance GetTolerance()
        {
            return ToleranceProvider.GetTolerance();
        }

        protected bool IsOutsideTolerance(double val)
        {
            // Uses the tolerance from ToleranceProvider, which is the alignment itself.
            return GetTolerance().IsOutsideTolerance(val);
        }

        #region Properties

        [Container(Group.Summary, order: 20)]
        public ContainerDetail SummaryContainer { get; private set; }

        [Container(Group.Details, order: 30)]
        public ContainerDetail DetailsContainer { get; private set; }

        [Container(Group.Advanced, order: 40)]
        public ContainerDetail AdvancedContainer { get; protected set; }

        [Container(Group.Vectors, order: 50)]
        public ContainerDetailWithCheckBox VectorsGroup { get; private set; }

        [Property(Group.None, order: 2, intersectable: true, compositeGroup: CompositeGroup.AlignmentActiveInstrument)]
        public BoolValue IsFrozenDisplay { get; private set; }

        /// <summary>
        /// Gets the view models of the instruments that the current alignment links together,
        /// shown in the combined scale group.
        /// </summary>
        [Property(Group.Advanced, order: 10, compositeGroup: CompositeGroup.AlignmentCombinedScale)]
        public virtual List<IToyViewModel> InstrumentsForScale
        {
            get
            {
                var instr = Toy.GetInstruments();
                // Same mapping as Instruments, but virtual and shown in the combined-scale group.
                return instr?.Select(i => Facade.ViewModelManager.ViewModelForToy(i)).ToList();
            }
        }

        [Refreshable]
        public BoolValue MakeVectorGroup
        {
            get
            {
                if (_makeVectorGroup == null)
                {
                    // Bound to the vector-group output setting. A change sends
                    // SetMakeOutputCommand for this single alignment, wrapped as a sequence by
                    // Yield.
                    _makeVectorGroup = new BoolValue(() => Strings.Make_Vector_Group, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => Toy.OutputSettings.GetMakeOutput(PrescribedChild.Groups__XML_Vector_Groups),
                        CommandWhenChanged = val => new SetMakeOutputCommand(Facade, Toy.Yield(), val, PrescribedChild.Groups__XML_Vector_Groups),
                        EnabledCheck = () => !LockedByUser
                    };
                }

                return _makeVectorGroup;
            }
        }

        public ISetToleranceDeviationProvider ToleranceProvider => Toy;

        #endregion

        #region IToyViewModel<IHaveColorizedOutput> members

        public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
        {
            return Toy;
        }

        /// <summary>
        /// The explicit interface member returns the same alignment as
        /// GetToyThatCreatesColorizedOutput.
        /// </summary>
        IHaveColorizedOutput IToyViewModel<IHaveColorizedOutput>.Toy => Toy;

        #endregion

        /// <summary>
        /// Passes the shared list of renamed toys unchanged to both rename calls, for the vector
        /// group child and then the alignment-references child.
        /// </summary>
        public void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
        {
            // Rename the prescribed vector group and alignment references along with this alignment.
            RenamePrescribedChildIfApplicable(PrescribedChild.Groups__XML_Vector_Groups, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.Links__XML_Alignment_Refs, runningListOfToysThatWereRenamed);
        }
    }
}
