/*
 * Presents a network alignment toy in the UI. It exposes settings, fit details and fit summaries
 * for both the last and the nominal fit results, plus three prompt-driven input buckets for
 * instruments, point groups and nominal points. CommonInit builds the grouping containers and runs
 * from the public constructor and from OnFacadeAssigned. The serialization constructor does no
 * setup, so a restored instance has no containers until OnFacadeAssigned runs. Each bindable is
 * created on first read and cached, and OnDeleted forwards deletion to whichever fit-detail
 * bindables exist.
 */
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
    /// <summary>
    /// Facade for a Network Alignment.
    /// </summary>
    [Blur("NetworkAlignmentViewModel")]
    public class NetworkAlignmentViewModel : AlignmentToyViewModel
    {
        /// <summary>
        /// Backing caches for the lazily built properties below; each stays null until its property
        /// is first read.
        /// </summary>
        private NetworkAlignmentSettingsBindable _settingsBindable;
        private FitSummaryAlignmentBindable _fitSummaryAlignmentBindable;
        private AlignmentNetworkErrorItemsWithItemsBindable _fitDetailsBindable;
        private PromptInputsWrapper _networkAlignmentInputBucket;
        private PromptInputsWrapper _pointInputBucket;
        private AlignmentNetworkNominalFitDetailsBindable _alignmentNetworkNominalFitDetailsBindable;
        private PromptInputsWrapper _nominalInputBucket;
        private FitSummaryAlignmentBindable _nominalFitSummaryAlignmentBindable;

        public NetworkAlignmentViewModel(GARSALIA.Data.Metrology.Alignment toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Leaves the containers unset; they are only built once OnFacadeAssigned calls CommonInit.
        /// </summary>
        protected NetworkAlignmentViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();

            // CommonInit creates new container instances each time, so calling it again resets
            // their expanded state to the defaults set there.
            CommonInit();
        }

        private void CommonInit()
        {
            // IsVisible always returns false, so the advanced container is never shown.
            AdvancedContainer = new ContainerDetail
            {
                IsExpanded = false,
                IsVisible = () => false
            };

            // The lock predicates read LockedByUser each time they are evaluated, so a later lock
            // change applies without rebuilding the container.
            NominalDetailsGroup = new ContainerDetail
            {
                IsExpanded = false,
                IsContentLocked = () => LockedByUser
            };

            InputsGroup = new ContainerDetail
            {
                IsExpanded = true,
                IsContentLocked = () => LockedByUser
            };
        }

        [Container(Group.NominalBestFitDetails, Group.None, 1000, Order = 60)]
        public ContainerDetail NominalDetailsGroup { get; private set; }

        [Container(Group.Inputs, Group.None, 1000, Order = 20)]
        public ContainerDetail InputsGroup { get; private set; }

        [Drillable()]
        public NetworkAlignmentSettingsBindable SettingsBindable => _settingsBindable
                                                                    ??= new NetworkAlignmentSettingsBindable(Facade, Toy.YieldList());

        /// <summary>
        /// The "as" cast passes null to the bindable if the toy is not an AlignmentNetwork.
        /// </summary>
        [Property(Group.Details, false, 0, "ErrorItemWithItemsBindableTemplate")]
        public AlignmentNetworkErrorItemsWithItemsBindable FitDetailsBindable
            => _fitDetailsBindable ??= new AlignmentNetworkErrorItemsWithItemsBindable(Facade, Toy as AlignmentNetwork);

        /// <summary>
        /// Shares the FitDetailsBindable instance, creating it if needed, and reads LastFitResults
        /// through a delegate so each evaluation sees the current results.
        /// </summary>
        [Property(Group.Summary, false, 0, PreferedTemplates.AlignmentFitSummaryTemplate)]
        public FitSummaryAlignmentBindable FitSummaryAlignmentBindable =>
        _fitSummaryAlignmentBindable ??= new FitSummaryAlignmentBindable(
            Facade,
            Toy,
            FitDetailsBindable,
            () => AlignmentNetwork.LastFitResults,
            IsOutsideTolerance
        );

        [Property(Group.NominalBestFitDetails, false, 10, "FitDetailsTemplate")]
        public AlignmentNetworkNominalFitDetailsBindable AlignmentNetworkNominalFitDetailsBindable => _alignmentNetworkNominalFitDetailsBindable
                                                                                                      ??= new AlignmentNetworkNominalFitDetailsBindable(Facade, Toy as AlignmentNetwork);

        /// <summary>
        /// Same pattern as the main summary, but paired with the nominal details bindable and
        /// NominalFitResults.
        /// </summary>
        [Property(Group.NominalBestFitDetails, false, 0, PreferedTemplates.AlignmentFitSummaryTemplate)]
        public FitSummaryAlignmentBindable NominalFitSummaryAlignmentBindable =>
        _nominalFitSummaryAlignmentBindable ??= new FitSummaryAlignmentBindable(
            Facade,
            Toy,
            AlignmentNetworkNominalFitDetailsBindable,
            () => AlignmentNetwork.NominalFitResults,
            IsOutsideTolerance
        );

        /// <summary>
        /// A hard cast, so it throws InvalidCastException for a toy that is not an
        /// AlignmentNetwork, unlike the "as" casts above.
        /// </summary>
        private AlignmentNetwork AlignmentNetwork => (AlignmentNetwork)Toy;

        /// <summary>
        /// Each bucket supplies the network as source, one of its input buckets as content, an add
        /// step for prompting, label and prompt texts, and an edit predicate that is true only when
        /// the toy is neither locked nor frozen.
        /// </summary>
        [Property(Intersectable = false, Group = Group.Inputs, Order = 10, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper NetworkAlignmentInputBucket =>
            _networkAlignmentInputBucket ??= new PromptInputsWrapper(Facade,
                () => AlignmentNetwork.Yield(),
                _ => AlignmentNetwork.GetInstrumentsBucket().Yield(),
                _ => new AddInstrumentsToNetworkAlignmentStep(Facade, () => AlignmentNetwork).Yield(),
                () => Strings.Instruments,
                () => PromptingStrings.SelectInstrumentsForNetworkAlignmentPrompt,
                _ => !Toy.Locked && !Toy.IsFrozen
            );

        [Property(Group = Group.Inputs, Order = 20, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper PointInputBucket =>
            _pointInputBucket ??= new PromptInputsWrapper(Facade,
                () => AlignmentNetwork.Yield(),
                _ => AlignmentNetwork.GetPointGroupsBucket().Yield(),
                _ => new AddPointGroupsToNetworkAlignmentStep(Facade, () => AlignmentNetwork).Yield(),
                () => Strings.Point_Groups,
                () => PromptingStrings.ChoosePointGroupsForNetworkPrompt,
                _ => !Toy.Locked && !Toy.IsFrozen
            );

        [Property(Group = Group.Inputs, Order = 30, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper NominalInputBucket =>
            _nominalInputBucket ??= new PromptInputsWrapper(Facade,
                () => AlignmentNetwork.Yield(),
                _ => AlignmentNetwork.GetNominalPointsBucket().Yield(),
                _ => new AddNominalPointGroupsToNetworkAlignmentStep(Facade, () => AlignmentNetwork).Yield(),
                () => UI.Localization.PropertyStrings.Nominal_Points,
                () => PromptingStrings.SelectBundleReferencePoints,
                _ => !Toy.Locked && !Toy.IsFrozen
            );

        public override string IconResource => "BundleAlignmentIcon";

        /// <summary>
        /// Null-conditional calls notify only bindables that were actually created; the base call
        /// runs last.
        /// </summary>
        public override void OnDeleted()
        {
            _alignmentNetworkNominalFitDetailsBindable?.OnDeleted();
            _fitDetailsBindable?.OnDeleted();
            base.OnDeleted();
        }
    }
}
