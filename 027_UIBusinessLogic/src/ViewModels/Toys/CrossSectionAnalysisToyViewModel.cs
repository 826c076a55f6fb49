/*
 * Exposes a cross-section analysis toy to the UI and serves as the source of colorizer settings,
 * vector-group settings, tolerance and colorized output for other components through the
 * interfaces it implements. Two settings objects, the working colorizer settings and the vector
 * group settings, are the persisted state. CommonInit builds the colorizer view model, the
 * colorizer container group and the vector bindable from them. A new instance runs CommonInit in
 * its constructor, while a deserialized one runs it from OnFacadeAssigned, once Facade exists.
 * Changes to the vector settings are pushed to the vector group toys under each section cut
 * through Facade.Building.OnToyUpdate.
 */
using System.ComponentModel;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// This class represents a CrossSectionAnalysisToy View Model.
    /// </summary>
    [Blur(nameof(CrossSectionAnalysisToyViewModel), 2)]
    public class CrossSectionAnalysisToyViewModel : ToyViewModel<CrossSectionAnalysis>, IProvideColorizationSettingsViewModel, IToyViewModel<IHaveColorizedOutput>, IHaveToleranceProvider, IHaveAccessToToyThatCreatesColorizedOutput, IProvideValuesForColorizedOutputVm, IVectorGroupSettingsProvider
    {
        #region INITIALIZATION
        /// <summary>
        /// Constructor for the viewmodel
        /// </summary>
        /// <param name="toy">The CrossSectionAnalysis toy that we are attached to</param>
        /// <param name="facade">The system facade</param>
        public CrossSectionAnalysisToyViewModel(CrossSectionAnalysis toy, IFacade facade) : base(toy, facade, VisibilityState.Hidden)
        {
            // Facade is available here; an instance built by the deserializing constructor gets
            // the same setup later from OnFacadeAssigned instead.
            CommonInit();
        }


        /// <summary>
        /// Settings objects that already exist, whether deserialized or left by an earlier call,
        /// are kept, and defaults are created only when null. The view model, group and bindable
        /// are rebuilt on every call, so the earlier instances are disposed first.
        /// </summary>
        private void CommonInit()
        {
            // Construct the colorization settings
            //If we don't have colorizer settings serialized, Create some for this instance.
            _workingColorizerSettings = _workingColorizerSettings ?? CreateDefaultColorizerSettings();

            _workingColorizerSettingsVm?.Dispose();
            _workingColorizerSettingsVm = new WorkingColorizerSettingsViewModel(Facade, this);
            // The group is visible only while the toy has at least one nominal: null Nominals
            // makes `?.Any() == true` false and hides it. The profiles view model is read lazily
            // through the property, so it picks up the instance rebuilt by a later CommonInit.
            ColorizerGroup = new SettingsProfileContainerDetail(() => WorkingColorizerSettingsVm?.ConfigureProfilesVm, SettingsProfileExpanderType.Blue)
            {
                IsContentLocked = () => Toy.Locked,
                ShowBasedOnIsVisible = true,
                IsVisible = () => Toy.Nominals?.Any() == true
            };

            // Setup our vector settings.
            _vectorGroupSettings = _vectorGroupSettings ?? new VectorGroupSettings
            {
                GraphicType = VectorGraphicType.Line,
                Magnification = 25.0
            };

            // Disposes the bindable from any earlier CommonInit or SetVectorGroupSettings call
            // before it is replaced.
            _vectorGroupBindable?.Dispose();
            _vectorGroupBindable = new VectorGroupBindable(Facade, _vectorGroupSettings, OnVectorSettingsChanged)
            {
                ShowVectorTypeDisplayProperty = false,
            };
        }

        /// <summary>
        /// Callback given to VectorGroupBindable, and the argument is not used. Each section cut
        /// must hold at least one VectorGroupToy, found by drilling through containers, because
        /// First throws on an empty sequence. Only that first one is updated.
        /// </summary>
        private void OnVectorSettingsChanged(IVectorGroupBindable obj)
        {
            // ToList materializes the whole sequence before any OnToyUpdate call runs, in the
            // order given by GetSectionCutsOrdered.
            Toy.GetSectionCutsOrdered()
                .Select(sectionCut => sectionCut.GetChildToysOfTypeAndDrillContainers<VectorGroupToy>().First())
                .ToList()
                .ForEach(Facade.Building.OnToyUpdate);
        }

        #endregion INITIALIZATION


        #region SERIALIZATION
        /// <summary>
        /// Construct a CrossSectionAnalysisToyViewModel from a BlurSerializer stream
        /// </summary>
        /// <param name="s">The deserializer</param>
        protected CrossSectionAnalysisToyViewModel(BlurSerializer s) : base(s)
        {

            // The saved schema chooses the colorizer converter. Below 1 uses the legacy format and
            // 1 uses the dynamic format. Anything higher, including the current version 2 from the
            // attribute, uses the working format. For example, a file saved at schema 1 goes
            // through ConvertFromDynamicColorizerSettings.
            var schema = s.GetSavedSchema<CrossSectionAnalysisToyViewModel>(this);
            var wcsds = schema switch
            {
                < 1 => WorkingColorizerSettings.DeserializationHelper.ConvertFromLegacyColorizaterSettings,
                1 => WorkingColorizerSettings.DeserializationHelper.ConvertFromDynamicColorizerSettings,
                _ => WorkingColorizerSettings.DeserializationHelper.ConvertFromWorkingColorizerSettings
            };
            // Read order must mirror Serialize: colorizer settings first, then the vector group
            // settings object.
            _workingColorizerSettings = wcsds.Deserialize(s);
            _vectorGroupSettings = (VectorGroupSettings)s.ReadObject();
        }



        /// <inheritDoc/>
        public override void OnFacadeAssigned()
        {
            // The base runs first so that Facade is set before CommonInit builds the objects that
            // need it.
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// Serialize us to a stream
        /// </summary>
        /// <param name="s"></param>
        public override void Serialize(BlurSerializer s)
        {
            // Writes after the base state, in the same order the deserializing constructor reads
            // them back.
            base.Serialize(s);
            s.Write(_workingColorizerSettings);
            s.Write(_vectorGroupSettings);
        }
        #endregion SERIALIZATION



        #region BINDINGS
        /// <inheritDoc/>
        public override string IconResource => "CrossSectionIcon";

        /// <summary>
        /// A drillable container group for the Cross Section objects.
        /// </summary>
        [Container(Group.CrossSections, priority: 2000)]
        public ContainerDetail CrossSectionGroups => _crossSectionGroup ?? (_crossSectionGroup = new ContainerDetail
        {
            IsExpanded = true,
            IsContentLocked = () => Toy.Locked
        });

        #region COLORIZATION & VECTORS

        /// <summary>
        /// A container group for the colorization settings.
        /// </summary>
        [Container(Group.Colorization, priority: 4000)]
        public SettingsProfileContainerDetail ColorizerGroup { get; private set; }


        /// <summary>
        /// Returns the WorkingColorizerSettingsViewModel to bind the ColorizerSettings Control to.
        /// </summary>
        [Property(Group.None, true, 1000, PreferedTemplate = "ColorizerTemplate", Group = Group.Colorization)]
        public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm => _workingColorizerSettingsVm;

        /// <summary>
        /// The toy itself serves as the colorizable data.
        /// </summary>
        public IHaveColorizableData GetColorizableOutput()
        {
            return Toy;
        }

        /// <summary>
        /// The role is ignored, so every role gets the same settings instance that is persisted by
        /// Serialize.
        /// </summary>
        public WorkingColorizerSettings GetColorizerSettings(PrescribedChild role)
        {
            return _workingColorizerSettings;
        }

        /// <summary>
        /// The role is ignored here as well, and the result is null until CommonInit has run.
        /// </summary>
        public IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild role)
        {
            return WorkingColorizerSettingsVm;
        }

        public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
        {
            return Toy;
        }

        /// <summary>
        /// Returns the live reference, so callers that change it change the persisted settings.
        /// </summary>
        public VectorGroupSettings GetVectorGroupSettings(PrescribedChild role = PrescribedChild.CrossSectionAnalysisVectorGroupSettings)
        {
            return _vectorGroupSettings;
        }

        /// <summary>
        /// Replaces the settings reference and rebuilds the bindable against the new settings
        /// object.
        /// </summary>
        public void SetVectorGroupSettings(VectorGroupSettings settings, PrescribedChild role = PrescribedChild.CrossSectionAnalysisVectorGroupSettings)
        {
            // Same rebuild as in CommonInit, so the bindable always edits the settings object that
            // is currently stored and serialized.
            _vectorGroupSettings = settings;
            _vectorGroupBindable?.Dispose();
            _vectorGroupBindable = new VectorGroupBindable(Facade, _vectorGroupSettings, OnVectorSettingsChanged)
            {
                ShowVectorTypeDisplayProperty = false,
            };
        }

        /// <summary>
        /// Returns the IVectorGroupBindable to bind the VectorSettings Control to.
        /// </summary>
        [Refreshable]
        public IVectorGroupBindable VectorGroupBindable => GetVectorGroupBindable();

        /// <inheritDoc />
        public IVectorGroupBindable GetVectorGroupBindable(PrescribedChild role = PrescribedChild.CrossSectionAnalysisVectorGroupSettings) => _vectorGroupBindable;
        #endregion COLORIZATION & VECTORS

        /// <summary>
        /// Bindable group container to wrap analysis settings.
        /// </summary>
        [Drillable]
        public CrossSectionAnalysisSettingsBindable AnalysisSettings => _analysisSettings ?? (_analysisSettings = new CrossSectionAnalysisSettingsBindable(Toy, Facade, val => Toy.GetTolerance().IsOutsideTolerance(val)));

        /// <summary>
        /// Gets the settings object, for convenience use
        /// </summary>
        private CrossSectionAnalysisSettings Settings => AnalysisSettings?.Settings;

        /// <inheritDoc/>
        public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
        {
            // Base handling runs first. The prompt flag is then recorded for bindings, and
            // analysis settings refresh only for a connected toy.
            base.OnViewModelCreatedWithinPrompt(promptIsActive);

            DisableForPrompt = promptIsActive;
            if (!Toy.IsDisconnected())
            {
                // The AnalysisSettings getter creates the bindable on first use, so this call may
                // construct it.
                AnalysisSettings.ProcessorRefresh();
            }
        }

        /// <summary>
        /// Gets whether the view model was created within an active prompt.
        /// </summary>
        public bool DisableForPrompt { get; private set; }
        #endregion BINDINGS


        #region IMPLEMENTATION

        /// <summary>
        /// Dispose of all resources
        /// </summary>
        protected override void OnDispose()
        {
            // Releases the objects created in CommonInit or SetVectorGroupSettings. The settings
            // objects themselves are plain data and are left as they are.
            _workingColorizerSettingsVm?.Dispose();
            _vectorGroupBindable?.Dispose();
            base.OnDispose();
        }

        #endregion IMPLEMENTATION

        /// <inheritDoc />
        public ISetToleranceDeviationProvider ToleranceProvider => Toy;

        /// <summary>
        /// Explicit interface implementation that exposes the same toy under the colorized-output
        /// type.
        /// </summary>
        IHaveColorizedOutput IToyViewModel<IHaveColorizedOutput>.Toy => Toy;

        #region FIELDS & PROPERTIES
        /// <summary>
        /// Created lazily by CrossSectionGroups on first access.
        /// </summary>
        private ContainerDetail _crossSectionGroup;
        /// <summary>
        /// Persisted colorizer state; a deserialized value survives CommonInit, which replaces it
        /// only when null.
        /// </summary>
        private WorkingColorizerSettings _workingColorizerSettings;
        private IWorkingColorizerSettingsViewModel _workingColorizerSettingsVm;
        /// <summary>
        /// Created lazily by AnalysisSettings, with a tolerance check delegate bound to the toy.
        /// </summary>
        private CrossSectionAnalysisSettingsBindable _analysisSettings;
        private VectorGroupSettings _vectorGroupSettings;
        /// <summary>
        /// Replaced in both CommonInit and SetVectorGroupSettings, and disposed each time it is
        /// replaced and in OnDispose.
        /// </summary>
        private VectorGroupBindable _vectorGroupBindable;

        #endregion
    }
}
