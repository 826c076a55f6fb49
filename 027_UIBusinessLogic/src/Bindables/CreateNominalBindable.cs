/*
 * Offers ways to give a construction a nominal when it has none: a label, a flag that reports
 * whether the nominal is missing, and four buttons for manual entry, extraction from CAD, picking
 * an existing feature or taking the measured actual. Each display value is built lazily on first
 * access and cached. Its enable, visibility and click delegates read the construction's current
 * state each time they run, so nothing is fixed at creation. A facade event subscription made in
 * the constructor refreshes the CAD button when CAD availability changes, and OnDispose releases
 * it.
 */
using System;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class CreateNominalBindable : RefreshableVmBase
    {
        /// <summary>
        /// Subscription handle for the CAD-availability event; it stays open for the lifetime of
        /// this object and is disposed only in OnDispose.
        /// </summary>
        private readonly IDisposable _cadToyExistenceInFacadeEventToken;
        private readonly Construction _construction;
        private readonly IFacade _facade;

        private LabelValue _createNominalLabel;
        private BoolValue _noNominal;
        private ButtonValue _enterManually;
        private ButtonValue _extractFromCad;
        private ButtonValue _fromExistingFeature;
        private ButtonValue _fromActual;

        /// <summary>
        /// Computed rather than stored, so ProcessorRefresh raises a change for it explicitly;
        /// every value here folds it into its EnabledCheck.
        /// </summary>
        public bool IsNotLocked => !_construction.Locked;

        public CreateNominalBindable(Construction toy, IFacade facade)
        {
            _facade = facade;
            _construction = toy;

            // The lambda reads _extractFromCad when the event fires, not when subscribing, so it
            // passes whatever button exists at that moment; before the ExtractFromCad getter first
            // runs that field is still null.
            _cadToyExistenceInFacadeEventToken = _facade
                .EventAggregator.GetEvent<CadToyExistenceInFacadeChangedEvent>()
                .Subscribe(_ => _facade.RequestRefresh(_extractFromCad));
        }

        [Property(Group.None, true,
            Composite = CompositeGroup.CreateNominal, Order = 0)]
        public LabelValue CreateNominalLabel
        {
            get
            {
                // The ??= builds the label once and then returns the cached instance on every
                // later get.
                return _createNominalLabel ??= new LabelValue(() => XamlStrings.Define){
                    EnabledCheck = () => IsNotLocked
                };
            }
        }

        /// <summary>
        /// DataSource is true exactly while GetNominal returns null, and the flag shares the
        /// visibility rule of the create buttons.
        /// </summary>
        [Property(Group.None, true,
            Composite = CompositeGroup.CreateNominal, Order = 0)]
        public BoolValue NoNominal => _noNominal ??= new BoolValue(() => string.Empty, DisplayPropertyTooltip.None) {
            DataSource = () => _construction.GetNominal() == null,
            OnUserChanged = () => null,
            VisibilityCheck = ShowCreateButtons,
            EnabledCheck = () => IsNotLocked
        };

        [Property(Group.None, true,
            Composite = CompositeGroup.CreateNominal, Order = 0)]
        public ButtonValue EnterManually
        {
            get
            {
                if (_enterManually == null)
                {
                    // The list is taken once, when the button is first built, and every click
                    // creates its command from that same list.
                    var cons = _construction.YieldList();
                    // Enabled only when the actual behavior is known, the behavior is neither CAD
                    // feature nor CAD curve, and the construction is unlocked; for example, an
                    // unlocked construction with CADCurveBehavior still gets a disabled button.
                    _enterManually = new ButtonValue(
                        null,
                        () => Strings.Manual_Entry,
                        DisplayPropertyTooltip.None, HorizontalAlignment.Stretch) {
                        EnabledCheck = () => _construction.GetActualBehavior() is not UnknownBehavior && _construction.Behavior is not (CADFeatureBehavior or CADCurveBehavior) && IsNotLocked, //we don't enable if it's unknown  or CAD feature
                        OnUserClicked = () => new CreateNominalByEnteringManuallyCommand(_facade, cons),
                        VisibilityCheck = ShowCreateButtons
                    };
                }

                return _enterManually;
            }
        }

        [Property(Group.None, true,
            Composite = CompositeGroup.CreateNominal, Order = 0)]
        public ButtonValue ExtractFromCad
        {
            get
            {
                if (_extractFromCad == null)
                {
                    // Data yields only this construction; the click handler reads Data at click
                    // time and filters it to Construction instances.
                    _extractFromCad = new ButtonValue(
                        () => Strings.From_CAD,
                        () => Strings.From_CAD,
                        DisplayPropertyTooltip.None, HorizontalAlignment.Stretch) {
                        EnabledCheck = () => _facade.FacadeContentInfo.CadExistsInFacade && IsNotLocked,
                        OnUserClicked = () =>
                        {
                            // In a cross-section context the nominal is set through a prompt step
                            // so the spline cut happens when that step runs; any other context
                            // opens the extract-from-CAD dialog instead.
                            if (_facade.UIContext is CrossSectionCutToyViewModel)
                            {
                                //cross section special prompt method since we want to control when the spline is cut.
                                SetNominalFromCutSplineStep lastStep = new SetNominalFromCutSplineStep(_facade,
                                    Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel,
                                    _extractFromCad.Data.Invoke().OfType<Construction>());

                                //seems this is a bit of a hack, but the IWorkflow was handling the return except we wanted to not create a command here yet
                                _facade.PromptingManager.BeginPrompt(
                                    new PromptWorkflow(_facade, lastStep, () => CommandStrings.Extract_CrossSection_Features));
                            }
                            else
                            {
                                // The callback uses only the first extracted toy; if the dialog
                                // returns none, phys is null and is passed to SetNominalCommand as
                                // such.
                                var exFromCadVm = new ExtractFeaturesFromCadViewModel(_facade, false, async physToys =>
                                {
                                    var phys = physToys.FirstOrDefault();
                                    var command = new SetNominalCommand(_facade,
                                        _extractFromCad.Data.Invoke().OfType<Construction>(),phys);
                                    // The await runs inside the dialog's callback, while
                                    // ShowAndForget lets the click handler return without waiting
                                    // for it.
                                    await command.Run();
                                });
                                exFromCadVm.ShowAndForget();
                            }
                            // Both branches start their work through a prompt or dialog, so no
                            // command is handed back to the button.
                            return null;
                        },
                        VisibilityCheck = ShowCreateButtons,
                        Data = () => _construction.Yield(),
                    };
                }

                return _extractFromCad;
            }
        }

        [Property(Group.None, true,
            Composite = CompositeGroup.CreateNominal, Order = 0)]
        public ButtonValue FromExistingFeature
        {
            get
            {
                if (_fromExistingFeature == null)
                {
                    _fromExistingFeature = new ButtonValue(
                        () => Strings.Pick,
                        () => Strings.Pick,
                        DisplayPropertyTooltip.None,
                        HorizontalAlignment.Stretch) {
                        Data = () => _construction.Yield(),
                        OnUserClicked = () =>
                        {
                            // Materialised with ToList so the step receives a concrete collection
                            // taken at click time.
                            var constructions = _fromExistingFeature.Data
                                .Invoke()
                                .OfType<Construction>()
                                .ToList();

                            var step = new CreateNominalFromExistingStep(_facade, constructions);
                            var workflow = new PromptWorkflow(_facade, step, () => Strings.Set_Nominal);

                            _facade.PromptingManager.BeginPrompt(workflow);
                            return null;
                        },
                        VisibilityCheck = ShowCreateButtons,
                        EnabledCheck = () => IsNotLocked
                    };
                }

                return _fromExistingFeature;
            }
        }

        [Property(Group.None, true,
            Composite = CompositeGroup.CreateNominal, Order = 0)]
        public ButtonValue FromActual
        {
            get
            {
                if (_fromActual == null)
                {
                    _fromActual = new ButtonValue(
                        null,
                        () => PropertyStrings.From_Measured,
                        DisplayPropertyTooltip.None, HorizontalAlignment.Stretch) {
                        Data = () => _construction.Yield(),
                        VisibilityCheck = ShowCreateButtons
                    };
                    // The command is built from the constructions in Data when the button is
                    // clicked.
                    _fromActual.OnUserClicked = () =>
                        new CreateNominalFromActualCommand(_facade, _fromActual.Data.Invoke().OfType<Construction>().ToList());
                    // Checks run in order: locked, then CAD feature or curve behavior, then the
                    // actual toy; for example, an unlocked plane whose actual physical toy is
                    // present but not Valid stays disabled.
                    _fromActual.EnabledCheck = () =>
                    {
                        if (!IsNotLocked)
                            return false;

                        if(_construction.Behavior is CADFeatureBehavior or CADCurveBehavior)
                            return false; // not relevant

                        var actualPt = _construction.GetActualPhysicalToy();

                        // Requires an actual physical toy that exists, is valid and is not an
                        // UnknownToy.
                        return actualPt is not null && actualPt.Valid && actualPt is not UnknownToy;
                    };
                }

                return _fromActual;
            }
        }

        /// <summary>
        /// Besides the base refresh, NoNominal and IsNotLocked are re-announced because both are
        /// derived from the construction rather than stored.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(NoNominal));
            RaisePropertyChanged(nameof(IsNotLocked));
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The base cleanup runs first, then the event subscription is released so the facade
            // stops calling back into this object.
            _cadToyExistenceInFacadeEventToken.Dispose();
        }

        /// <summary>
        /// Shared visibility rule: surface comparison points never show these values; for any other
        /// construction they show only while GetNominal returns null, so all of them hide once a
        /// nominal exists.
        /// </summary>
        private bool ShowCreateButtons()
        {
            // The as cast yields null for a construction that is not a GeometryConstruction, and
            // that null is what IsSurfaceComparisonPoint receives.
            if (_construction.GetActualBehavior() is PointBehavior &&
                PointBehavior.IsSurfaceComparisonPoint(_construction as GeometryConstruction))
                    return false;

            return _construction.GetNominal() == null;
        }
    }
}
