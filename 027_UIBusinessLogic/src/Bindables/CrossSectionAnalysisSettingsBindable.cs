/*
 * Exposes one cross-section analysis's settings and results to property panels as lazily built
 * display values. Each value reads through a DataSource delegate on the analysis or its Settings.
 * User edits come back as command objects (SetPropertyOrFieldCommand, FreezeOrThawCommand) rather
 * than direct writes. Buttons start prompt workflows or open dialogs, and most controls are
 * disabled while the analysis is locked or its toy view model disables input for a prompt. The cut
 * list and the selected cut are shared state: changing the selection updates _selectedCutToy and
 * asks the facade to refresh the view and copy buttons that depend on it.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Displays;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    /// <summary>
    /// The viewmodel controling the cross section analysis settings
    /// </summary>
    public class CrossSectionAnalysisSettingsBindable : RefreshableVmBase
    {
        #region fields

        /// <summary>
        /// Set to the first cut when CutToys is first built and to the user's pick afterwards;
        /// OnMakeCopies reads it and is only enabled while it is non-null.
        /// </summary>
        private ResultItemBindable _selectedCutToy;
        private readonly IFacade _facade;
        /// <summary>
        /// Handed unchanged to every ResultItemBindable created in InputList.
        /// </summary>
        private readonly System.Func<double, bool> _isOutsideTolerance;
        private UnitlessValue _autoRejectionSigma;
        private EditLinearToleranceButtonViewModel _editTolerance;
        private IntValue _maxPointCount;
        private LengthValue _sectionThickness;
        private LengthValue _sectionVoxelSize;
        private BoolValue _isFrozen;
        /// <summary>
        /// Built eagerly in the constructor, unlike the other display values, which are created on
        /// first access.
        /// </summary>
        private readonly BoolValue _ignoreEdgeProjectionsDisplay;
        private CollectionValue<ResultItemBindable> _cutToys;
        private ButtonValue _viewSelectedSectionCut;
        private PromptInputsWrapper _actualInputs;
        private readonly CrossSectionAnalysisToyViewModel _analysisToyViewModel;
        private ButtonValue _pickNominal;
        private ButtonValue _onMakeCopies;
        private ButtonValue _onCreateSections;
        private ButtonValue _addInputs;

        #endregion fields

        ///  <summary>
        ///  The viewmodel controling the cross section analysis settings
        ///  </summary>
        public CrossSectionAnalysisSettingsBindable(CrossSectionAnalysis crossSectionAnalysis, IFacade facade, System.Func<double, bool> isOutsideTolerance)
        {
            Toy = crossSectionAnalysis;
            // The explicit cast throws InvalidCastException if the manager returns a view model of
            // another type; DisableForPrompt on this view model gates several buttons below.
            _analysisToyViewModel = (CrossSectionAnalysisToyViewModel)facade.ViewModelManager.ViewModelForToy(Toy);
            _facade = facade;
            _isOutsideTolerance = isOutsideTolerance;
            // Settings is read each time the delegates run, so they follow Toy.Settings as it is
            // at that moment rather than when the constructor ran.
            _ignoreEdgeProjectionsDisplay = new BoolValue(
                () => PropertyStrings.Ignore_Edge_Projections,
                DisplayPropertyTooltip.IgnoreEdgeProjections)
            {
                DataSource = () => Settings.IgnoreEdgeProjections,
                CommandWhenChanged = val => new SetPropertyOrFieldCommand(_facade, Settings, nameof(Settings.IgnoreEdgeProjections), val, Toy),
                EnabledCheck = () => !Toy.Locked
            };
        }

        /// <summary>
        /// The cross section metrology data tied to this VM
        /// </summary>
        public CrossSectionAnalysis Toy
        {
            get;
            private set;
        }

        /// <summary>
        /// The settings tied to the parent toy
        /// </summary>
        public CrossSectionAnalysisSettings Settings => Toy.Settings;

        /// <summary>
        /// The currently selected cut
        /// </summary>
        public ResultItemBindable SelectedCut => _selectedCutToy;

        #region settings panel

        /// <inheritdoc cref="CrossSectionAnalysisSettings.AutoRejectionSigma"/>
        [Refreshable]
        public UnitlessValue AutoRejectionSigma
        {
            get
            {
                // Created once; later reads return the same instance so the panel keeps its
                // bindings.
                if (_autoRejectionSigma != null)
                {
                    return _autoRejectionSigma;
                }
                // The assignment happens before the object is returned, so _autoRejectionSigma is
                // set by the time OnUserChanged runs and reads its BuildingValue, the value the
                // user is entering.
                return _autoRejectionSigma = new UnitlessValue(() => _facade, () => PropertyStrings.Auto_Rejection_Sigma, DisplayPropertyTooltip.None)
                {
                    DataSource = () => Settings.AutoRejectionSigma,
                    OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Settings, nameof(Settings.AutoRejectionSigma), _autoRejectionSigma.BuildingValue, Toy),
                    EnabledCheck = () => !Toy.Locked
                };
            }
        }

        /// <summary>
        /// Inspects if the cross section analysis is frozen
        /// </summary>
        [Property(Group.None, true, 5, null, mapEditable: false, Intersectable = true,
            PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue IsFrozenDisplay => _isFrozen ??= new BoolValue(() => PropertyStrings.Frozen, DisplayPropertyTooltip.None)
        {
            DataSource = () => Toy.IsFrozen,
            CommandWhenChanged = (val) => new FreezeOrThawCommand(_facade, new() { Toy }, val),
            EnabledCheck = () => !Toy.Locked
        };

        /// <summary>
        /// Toggle for ignoring edge projections
        /// </summary>
        [Property(Group.None, true, 7, null, mapEditable: false, Intersectable = true,
            PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue IgnoreEdgeProjectionsDisplay => _ignoreEdgeProjectionsDisplay;

        /// <summary>
        /// ButtonValue for selecting nominal
        /// </summary>
        [Property(Group.None, true, 10, "CapsuleLabelLeft", mapEditable: false)]
        public ButtonValue PickNominal => _pickNominal ??= new ButtonValue(() => Strings.Nominal, () => GetInputToyName(Toy.GetInputNominals()),
            DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
        {
            // Returning null hands no command back to the caller; the work is done by the prompt
            // workflow this starts.
            OnUserClicked = () =>
            {
                // The step is given a delegate rather than the analysis itself, so it resolves Toy
                // when it runs.
                var selectNominalStep = new SelectCrossSectionNominalStep(_facade, () => Toy, false);
                _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, selectNominalStep.YieldList(), () => PromptingStrings.Set_Cross_Section_Nominal));
                return null;
            },
            EnabledCheck = () => !_analysisToyViewModel.DisableForPrompt && !Toy.Locked
        };

        /// <summary>
        /// Prompt inputs
        /// </summary>
        [Property(Group.None, true, 20, "WrappedPhysicalToyInputsDataTemplateWithoutXYZ", mapEditable: false)]
        public PromptInputsWrapper ActualInputs => _actualInputs ??=
        new PromptInputsWrapper(_facade,
            () => Toy.Yield(),
            sourceData => sourceData.Cast<CrossSectionAnalysis>().Select<CrossSectionAnalysis, InputBucket>(c => c.GetMeasurementInputBucket()),
            sourceData =>
            {
                // The step list is built from the sourceData passed in, which comes from
                // Toy.Yield() above, so the cast to CrossSectionAnalysis matches the source.
                return new System.Collections.Generic.List<IPromptStep>()
                {
                    new AddActualsForCrossSectionStep(_facade, () => sourceData.Cast<CrossSectionAnalysis>().ToList())
                };
            },
            () => Strings.Actual,
            () => PromptingStrings.Set_Cross_Section_Actual,
            _ => !_analysisToyViewModel.DisableForPrompt && !Toy.Locked);

        /// <summary>
        /// Edit max tolerance button
        /// </summary>
        [Composite(CompositeGroup.ComparisonSummary, "ToleranceLabelLeft", 30,
            addSeparatorOnTop: true), Drillable]
        public EditLinearToleranceButtonViewModel EditMaxTolerance => _editTolerance ??= new EditLinearToleranceButtonViewModel(_facade, Toy);

        /// <summary>
        /// "Section Thickness"
        /// </summary>
        [Property(Group.None, true, 40, "TextEntryLabelLeft", mapEditable: false)]
        [ExposeFieldToScripting(nameof(Settings.SectionThickness), "Section Thickness", "Set cross section cut thickness", nameof(Settings), typeof(CrossSectionAnalysisSettings), typeof(CrossSectionAnalysisToyViewModel))]
        public LengthValue SectionThickness => _sectionThickness ??= new LengthValue(() => _facade, () => PropertyStrings.Section_Thickness, DisplayPropertyTooltip.None)
        {
            DataSource = () => Settings.SectionThickness,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Settings, nameof(Settings.SectionThickness), _sectionThickness.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        };

        /// <summary>
        /// "Section Voxel Size"
        /// </summary>
        [Property(Group.None, true, 45, "TextEntryLabelLeft", mapEditable: false)]
        [ExposeFieldToScripting(nameof(Settings.SectionVoxelSize), "Section Voxel Size", "Set cross section cut voxel size", nameof(Settings), typeof(CrossSectionAnalysisSettings), typeof(CrossSectionAnalysisToyViewModel))]
        public LengthValue SectionVoxelSize => _sectionVoxelSize ??= new LengthValue(() => _facade, () => PropertyStrings.Voxel_Size, DisplayPropertyTooltip.None)
        {
            DataSource = () => Settings.SectionVoxelSize,
            MinValue = 0.0,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Settings, nameof(Settings.SectionVoxelSize), _sectionVoxelSize.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        };

        /// <summary>
        /// "Max Point Count"
        /// </summary>
        [Property(Group.None, true, 50, "TextEntryLabelLeft", mapEditable: false)]
        [ExposeFieldToScripting(nameof(Settings.MaxPointCountPerSection), "Max Point Count", "Set cross section cut max point count", nameof(Settings), typeof(CrossSectionAnalysisSettings), typeof(CrossSectionAnalysisToyViewModel))]
        public IntValue MaxPointCount => _maxPointCount ??= new IntValue(() => _facade, () => PropertyStrings.Max_Point_Count, DisplayPropertyTooltip.None)
        {
            DataSource = () => Toy.Settings.MaxPointCountPerSection,
            OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Settings, nameof(Settings.MaxPointCountPerSection), _maxPointCount.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        };

        #endregion settings panel

        #region results panel

        /// <summary>
        /// The list of inputs
        /// </summary>
        public System.Collections.Generic.List<ResultItemBindable> InputList
        {
            // Each read builds fresh ResultItemBindable wrappers, so two reads never share
            // instances. It returns null when Toy.Results is null. Cuts whose SectionCut reports
            // disconnected are dropped: with three results, one of them disconnected, the list
            // holds two.
            get
            {
                // The null-conditional stops at Results, so a null Results yields null rather than
                // an empty list.
                return Toy.Results?.Select(c => new ResultItemBindable(c, _facade, _isOutsideTolerance))
                    .Where(r => !r.SectionCut.IsDisconnected()).ToList();
            }
        }

        /// <summary>
        /// Whether the cross section has any nominals
        /// </summary>
        [Property(Group.CrossSections, false, 1234, null, mapEditable: false, Composite = CompositeGroup.CrossSectionFitResults)]
        public bool HasErrors => Toy.Nominals?.Any() == true;

        /// <summary>
        /// The list of cross section cuts
        /// </summary>
        [Property(Group.CrossSections, false, 0, null, mapEditable: false, Composite = CompositeGroup.CrossSectionFitResults)]
        public CollectionValue<ResultItemBindable> CutToys
        {
            // The collection is built on first read. That first read also sets the initial
            // selection, so _selectedCutToy stays null until CutToys has been read.
            get
            {
                if (_cutToys != null)
                {
                    return _cutToys;
                }

                // The delegate re-evaluates InputList on every call, so the collection always
                // reflects the current results.
                System.Func<System.Collections.Generic.List<ResultItemBindable>> listSource = () => InputList;

                // The initial selection is the first cut, or null when the list is null or empty.
                _selectedCutToy = listSource()?.FirstOrDefault();

                // The selection getter reads the field, so later updates to _selectedCutToy are
                // seen without rebuilding the collection.
                var result = new CollectionValue<ResultItemBindable>(listSource, () => _selectedCutToy, () => !Toy.Locked, Strings.Cuts);
                // Stored before OnUserChanged is attached, because that handler reads
                // _cutToys.SelectedItem.
                _cutToys = result;
                // The list is hidden when there are no cuts or the result list is null.
                result.VisibilityCheck = () => listSource()?.Any() == true;
                result.OnUserChanged = () =>
                {
                    // The as-cast leaves null for anything that is not a ResultItemBindable, which
                    // disables OnMakeCopies through its EnabledCheck.
                    _selectedCutToy = _cutToys.SelectedItem as ResultItemBindable;
                    // These two buttons depend on the selection, so they are refreshed to re-run
                    // their checks and content.
                    _facade.RequestRefresh(ViewSelectedSectionCut);
                    _facade.RequestRefresh(OnMakeCopies);
                    return null;
                };

                result.EnabledCheck = () => !Toy.Locked;
                return result;
            }
        }

        /// <summary>
        /// Selects the currently selected cut in the data grid, and opens the secion cut
        /// </summary>
        [Property(Group.CrossSections, false, 0, null, mapEditable: false, Composite = CompositeGroup.CrossSectionFitResults)]
        public ButtonValue ViewSelectedSectionCut => _viewSelectedSectionCut ??=
            new ButtonValue(() => TooltipStrings.ViewSelectedCrossSectionTooltip,
                () => TooltipStrings.ViewSelectedCrossSectionTooltip, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
            {
                OnUserClicked = () =>
                {
                    // This reads _cutToys, which is only assigned once CutToys has been read. With
                    // no current selection it falls back to the first connected cut of a freshly
                    // built InputList; if there are no cuts at all, nothing happens.
                    CrossSectionCutToy toy = _cutToys.CurrentSelection?.SectionCut ?? InputList?.FirstOrDefault()?.SectionCut;
                    if (toy != null)
                    {
                        // The click is forwarded to the cut's own ShowCutView button, so opening
                        // the view follows that view model's handling.
                        toy.GetViewModel<CrossSectionCutToyViewModel>(_facade)?.ShowCutView.OnUserClicked();
                    }
                    return null;
                },
            };

        /// <summary>
        /// Makes offset copies of the selected cut
        /// </summary>
        [Property(Group.CrossSections, false, 0, null, mapEditable: false, Composite = CompositeGroup.CrossSectionFitResults)]
        public ButtonValue OnMakeCopies => _onMakeCopies ??= new ButtonValue(() => TooltipStrings.MakeOffsetCopiesTooltip,
            () => TooltipStrings.MakeOffsetCopiesTooltip, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
        {
            OnUserClicked = () =>
            {
                // The MakeOffsetCopies prescribed child is fetched, or added if absent. The enum
                // goes through int to convert it to PrescribedChild.
                var ivm = new MakeOffsetCopiesViewModel(_facade, Toy.GetPrescribedChildOrAdd((PrescribedChild)(int)SingleDimensionSettingsPrescribedChild.MakeOffsetCopies), false);
                // _selectedCutToy is non-null here because EnabledCheck blocks the button
                // otherwise; the dialog works on the selected cut's result plane.
                ivm.SetToy(_selectedCutToy.ResultPlane);
                ivm.ShowAndForget();
                return null;
            },
            EnabledCheck = () => _selectedCutToy != null && !Toy.Locked
        };

        /// <summary>
        /// Button for "Create sections"
        /// </summary>
        [Property(Group.CrossSections, false, 0, null, mapEditable: false, Composite = CompositeGroup.CrossSectionFitResults)]
        public ButtonValue OnCreateSections => _onCreateSections ??= new ButtonValue(() => TooltipStrings.AddNewCutPlanesTooltip,
            () => TooltipStrings.AddNewCutPlanesTooltip, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
        {
            OnUserClicked = () =>
            {
                // This uses the same MakeOffsetCopies prescribed child as OnMakeCopies, so both
                // dialogs work on one shared child of the analysis.
                var dvm = new MakeNewOffsetPlanesViewModel(
                    Toy.GetPrescribedChildOrAdd((PrescribedChild)(int)SingleDimensionSettingsPrescribedChild.MakeOffsetCopies), _facade);
                dvm.ShowAndForget();
                return null;
            },
            EnabledCheck = () => !_analysisToyViewModel.DisableForPrompt && !Toy.Locked
        };

        /// <summary>
        /// "Add Inputs..."
        /// </summary>
        [Property(Group.CrossSections, false, 0, null, mapEditable: false, Composite = CompositeGroup.CrossSectionFitResults)]
        public ButtonValue AddInputs => _addInputs ??= new ButtonValue(() => PromptingStrings.Add_Inputs,
            () => PromptingStrings.Add_Inputs, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
        {
            OnUserClicked = () =>
            {
                // Like PickNominal, the step resolves Toy lazily, and the click returns no
                // command.
                var addInputsStep = new AddPlanesToCrossSectionStep(_facade, () => Toy);
                _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, addInputsStep.YieldList(), () => PropertyStrings.Add_Cross_Section_Cut));
                return null;
            },
            EnabledCheck = () => !_analysisToyViewModel.DisableForPrompt && !Toy.Locked
        };

        /// <summary>
        /// Builds the nominal button's text. A null input gives an empty string, one toy gives its
        /// name, several give a count (three toys give "3 items"), and none give the pick prompt
        /// string.
        /// </summary>
        private string GetInputToyName(System.Collections.Generic.IEnumerable<Toy> toysInInput)
        {
            if (toysInInput == null)
            {
                return "";
            }

            // The input is materialized once so the count and First do not enumerate the source
            // again.
            var toys = toysInInput.ToList();
            int count = toys.Count();
            if (count == 1)
            {
                return toys.First().Name;
            }
            else if (count > 1)
            {
                return $"{count} items";
            }
            return PromptingStrings.Pick___;
        }

        /// <inheritdoc />
        public Toy GetToy()
        {
            // Returns the same analysis as the Toy property.
            return Toy;
        }

        #endregion results panel
    }
}
