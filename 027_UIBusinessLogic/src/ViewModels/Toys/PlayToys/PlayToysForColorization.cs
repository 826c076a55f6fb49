/*
 * Two play-toy view models. The first applies a chosen colorizer settings profile to one
 * colorizable output of a picked data toy. It builds its profile list from that toy's colorizer
 * settings view models, or from the repository's profile details when those give nothing. It
 * stores the output kind and profile name, and resolves the name back to a profile when
 * initialised and again on first read of SelectedProfile. Repository changes clear the cached
 * lists so they rebuild on the next read. The second play toy sends a tooling definition to a
 * tooling command and creates a default definition on first access.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.SettingsProfiles;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Settings.Base;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur("PlaySetSettingsProfileViewModel", 0)]
public class PlaySetSettingsProfileViewModel : PlayToyWithDataViewModel<PlaySetSettingsProfile, MetrologyBuildingToy>
{
    /// <summary>
    /// Set only by the deserializing constructor, so it is null for instances built from a toy;
    /// CommonInit, SelectedProfile and GetPlay all match profiles against it by exact name.
    /// </summary>
    private readonly string _storedSettingsProfile;

    #region Private Fields

    /// <summary>
    /// Subscribed to in CommonInit and unsubscribed in OnDispose; only its RepositoryChanged
    /// notifications reset the cached profile state.
    /// </summary>
    private ICollectionNamedSettingsProfiles _profilesCollection;

    private ButtonValue _pickColorizable;
    /// <summary>
    /// While this equals PrescribedChild.None, DefaultSourceType picks a value and stores it here,
    /// so that choice is what gets serialized and played.
    /// </summary>
    private PrescribedChild _selectedColorizerSource;
    private SelectableValue<PrescribedChild> _colorizerSourceType;
    private INamedSettingsProfile _selectedProfile;
    private SelectableValue<INamedSettingsProfile> _availableProfiles;

    /// <summary>
    /// Candidate sources offered to the user; FilterColorizableTargets narrows them to the data
    /// toy's prescribed outputs. PrescribedChild.DataToy is absent and is offered only for a
    /// cross-section analysis.
    /// </summary>
    private List<PrescribedChild> _validSourceTypes = new()
    {
        PrescribedChild.FitErrors,
        PrescribedChild.NomAxisToActualCenter,
        PrescribedChild.CenterToCenter,
        PrescribedChild.Error_Cloud,
        PrescribedChild.Error_Mesh
    };
    /// <summary>
    /// Profile cache filled by AllAvailableProfiles only while empty, so clearing it is what forces
    /// a rebuild.
    /// </summary>
    private List<INamedSettingsProfile> _allAvailableProfiles = new List<INamedSettingsProfile>();
    #endregion

    #region Serialization

    /// <summary>
    /// Reads must follow the order Serialize writes: base state, then the source kind, then the
    /// profile name.
    /// </summary>
    protected PlaySetSettingsProfileViewModel(BlurSerializer s) : base(s)
    {
        _selectedColorizerSource = s.Read<PrescribedChild>();
        _storedSettingsProfile = s.ReadString();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_selectedColorizerSource);
        // Goes through the SelectedProfile getter, so an unresolved stored name is written as
        // whatever that getter falls back to.
        s.Write(SelectedProfile.Name);
    }

    #endregion /Serialization

    /// <summary>
    /// The deserializing constructor does not call CommonInit; this runs it once a facade exists,
    /// which AllAvailableProfiles needs to look up view models.
    /// </summary>
    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        CommonInit();
    }

    public PlaySetSettingsProfileViewModel(PlaySetSettingsProfile toy, IFacade facade) : base(toy, facade)
    {
        CommonInit();
    }


    /// <summary>
    /// Order matters: the collection must exist before AllAvailableProfiles uses it as a fallback,
    /// and the cache must be filled before the stored name is matched against it.
    /// </summary>
    private void CommonInit()
    {
        _profilesCollection = SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(WorkingColorizerSettings));
        _profilesCollection.ProfilesChangedEvent += OnProfilesChangedEvent;

        AllAvailableProfiles();
        // An unmatched stored name leaves _selectedProfile null here, which is what makes GetPlay
        // report the profile as not found.
        if(!string.IsNullOrWhiteSpace(_storedSettingsProfile))
            _selectedProfile = _allAvailableProfiles.FirstOrDefault(p => p.Name == _storedSettingsProfile);

        ColorizerSourceType.ProcessorRefresh();
    }

    /// <summary>
    /// Resetting the backing fields makes the next AvailableProfiles read create a new selectable
    /// value whose item function refills the emptied cache, and SelectedProfile resolves the stored
    /// name again.
    /// </summary>
    private void OnProfilesChangedEvent(object sender, ISettingsProfilesChangedArgs e)
    {
        if(e.RepositoryChanged)
        {
            _availableProfiles = null;
            _selectedProfile   = null;
            _allAvailableProfiles.Clear();
            AvailableProfiles.ProcessorRefresh();
            RaisePropertyChanged(nameof(AvailableProfiles));
        }
    }

    /// <summary>
    /// Each precondition shows an error box and throws OperationCanceledException. On success the
    /// profile is applied here directly and null is returned, so the caller gets no command to run.
    /// </summary>
    protected override ICommandBase GetPlay()
    {
        if(DataToy == null)
        {
            GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(PropertyStrings.PlaybackError, Strings.No_Colorizable_Target_Selected, Strings.No_Colorizable_Target_Selected);
            throw new OperationCanceledException();
        }

        if(_allAvailableProfiles.Count == 0)
        {
            GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(PropertyStrings.PlaybackError, PropertyStrings.No_Colorized_Settings_Profiles_Found, PropertyStrings.No_Colorized_Settings_Profiles_Found);
            throw new OperationCanceledException();
        }

        // Checks the field rather than the getter. Once SelectedProfile has already replaced a
        // missing stored profile with factory defaults, this check passes.
        if(!string.IsNullOrWhiteSpace(_storedSettingsProfile) && _selectedProfile == null)
        {
            GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(PropertyStrings.PlaybackError, PropertyStrings.SettingsProfileNotFoundHeader, string.Format(PropertyStrings.Settings_Profile_Not_Found, _storedSettingsProfile));
            throw new OperationCanceledException();
        }

        WorkingColorizerSettingsViewModel colorSettingsVm = null;
        // Each case looks up the WorkingColorizerSettingsViewModel for its source kind. Any kind
        // not listed, including None, leaves it null and ends in the CommandFailureException
        // below.
        switch(_selectedColorizerSource)
        {
            case PrescribedChild.FitErrors:
            case PrescribedChild.NomAxisToActualCenter:
            case PrescribedChild.CenterToCenter:
                VectorGroupToy hasColorizableChild = (VectorGroupToy)DataToy.GetPrescribedChildsToy(_selectedColorizerSource);
                // The property pattern matches only when the child's view model is a
                // VectorGroupToyViewModel whose WorkingColorizerSettingsVm is a non-null
                // WorkingColorizerSettingsViewModel.
                colorSettingsVm = hasColorizableChild?.GetViewModel(Facade) is VectorGroupToyViewModel { WorkingColorizerSettingsVm: WorkingColorizerSettingsViewModel vectorGroupWorkingColorizerSettings } ? vectorGroupWorkingColorizerSettings : null;
                break;

            case PrescribedChild.DataToy:
                colorSettingsVm = DataToy?.GetViewModel(Facade) is IProvideValuesForColorizedOutputVm { WorkingColorizerSettingsVm: WorkingColorizerSettingsViewModel workingColorizerSettingsViewModel } ? workingColorizerSettingsViewModel : null;
                break;
            case PrescribedChild.Error_Cloud:
            {
                colorSettingsVm = DataToy.GetPrescribedChildsToy(PrescribedChild.Error_Cloud) is { } cloud && cloud.GetViewModel(Facade) is IProvideValuesForColorizedOutputVm { WorkingColorizerSettingsVm: WorkingColorizerSettingsViewModel cloudSettingsViewModel }
                    ? cloudSettingsViewModel : null;
                break;
            }
            case PrescribedChild.Error_Mesh:
            {
                colorSettingsVm = DataToy.GetPrescribedChildsToy(PrescribedChild.Error_Mesh) is { } mesh && mesh.GetViewModel(Facade) is IProvideValuesForColorizedOutputVm { WorkingColorizerSettingsVm: WorkingColorizerSettingsViewModel meshSettingsViewModel }
                    ? meshSettingsViewModel : null;
                break;
            }
        }

        if(colorSettingsVm == null)
            throw new CommandFailureException(Strings.Invalid_value_);

        // SelectedProfile may resolve lazily at this point, falling back to the factory defaults
        // profile as its getter describes.
        colorSettingsVm.ConfigureProfilesVm.ApplyProfileToManagedObjects.Execute(SelectedProfile.Profile);
        return null;
    }

    /// <summary>
    /// Label shows the data toy's name, or the Pick text when none is set. Clicking starts a
    /// two-step prompt: the first step stores the chosen target in the shared holder, and the
    /// second replaces this play toy's data with it. The button is disabled while the toy is
    /// locked.
    /// </summary>
    [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
    public ButtonValue PickColorizable => _pickColorizable ??= new ButtonValue(() => Strings.Object, () => DataToy?.Name ?? Strings.Pick)
    {
        OnUserClicked = () =>
        {
            var steps = new List<IPromptStep>();
            var holder = new ToyHolder<MetrologyBuildingToy>();
            steps.Add(new SelectColorizedOutputStep(Facade, holder, Strings.Select_Colorizable_Target));
            steps.Add(new ReplacePlayToyDataStep<PlaySetSettingsProfile, MetrologyBuildingToy>(Facade, Toy, holder));

            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => Strings.Select_Colorizable_Target));

            return null;
        },
        EnabledCheck = () => !Toy.Locked
    };

    /// <summary>
    /// Options come from FilterColorizableTargets and the initial value from DefaultSourceType. The
    /// selector is shown only when more than one option exists. For a ComparisonToy, FitErrors is
    /// labelled as a vector group. Values with no case, such as PrescribedChild.DataToy, get a null
    /// name.
    /// </summary>
    [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "SelectableValueLabelLeft", Order = 20)]
    public SelectableValue<PrescribedChild> ColorizerSourceType => _colorizerSourceType ??= new SelectableValue<PrescribedChild>
                                                                                            (
                                                                                                false,
                                                                                                FilterColorizableTargets,
                                                                                                () => DefaultSourceType,
                                                                                                () => "Source Type",
                                                                                                DisplayPropertyTooltip.None,
                                                                                                null,
                                                                                                null,
                                                                                                null,
                                                                                                null
                                                                                            )
    {
        NamerFunc = source =>
        {
            switch(source)
            {
                case PrescribedChild.FitErrors:
                    if(DataToy is ComparisonToy)
                        return Strings.Vector_Group;
                    return PropertyStrings.Fit_Errors;
                case PrescribedChild.NomAxisToActualCenter:
                    return PropertyStrings.NomAxisToActualCenter;
                case PrescribedChild.CenterToCenter:
                    return PropertyStrings.CenterToCenter;
                case PrescribedChild.Error_Cloud:
                    return BuildingStrings.Error_Cloud;
                case PrescribedChild.Error_Mesh:
                    return BuildingStrings.Error_Mesh;
                default: return null;
            }
        },
        OnUserChanged = () =>
        {
            // Writes the choice into _selectedColorizerSource by field name through
            // SetViewModelPropertyCommand instead of assigning it directly, then ProcessorRefresh
            // rebuilds the selector.
            new SetViewModelPropertyCommand(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_selectedColorizerSource)), Toy, toyVm => toyVm, _colorizerSourceType.CurrentSelection)
            {
                ExtraRefreshAction = () => Facade.RequestRefresh(this)
            }.Run();
            ProcessorRefresh();
            return null;
        },
        VisibilityCheck = () => FilterColorizableTargets().Count > 1,
    };

    /// <summary>
    /// Lazily resolves the stored name. For example, a stored "A" that is in the list gives A. A
    /// stored "A" that is missing publishes a warning toast and gives factory defaults. An empty
    /// name, or one equal to the factory defaults name, gives factory defaults directly. The result
    /// is null if no factory defaults entry exists.
    /// </summary>
    public INamedSettingsProfile SelectedProfile
    {
        get
        {
            if(_selectedProfile == null)
            {
                if(!string.IsNullOrWhiteSpace(_storedSettingsProfile) && _storedSettingsProfile != PropertyStrings.FactoryDefaults)
                {
                    foreach(var p in _allAvailableProfiles)
                    {
                        if(p.Name.Equals(_storedSettingsProfile))
                        {
                            _selectedProfile = p;
                            break;
                        }
                    }

                    if(_selectedProfile == null)
                    {
                        var showToastPayload = new ShowToastPayload(PropertyStrings.Settings_Profile_Not_Found, CommandStrings.Settings_Profile_Not_Found_Will_Use_Factory_Settings, ToastSeverity.Warning);
                        GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(showToastPayload);

                        _selectedProfile = _allAvailableProfiles.FirstOrDefault(p => p.Name.Equals(PropertyStrings.FactoryDefaults));
                    }
                }
                else
                {
                    _selectedProfile = _allAvailableProfiles.FirstOrDefault(p => p.Name.Equals(PropertyStrings.FactoryDefaults));
                }
            }

            return _selectedProfile;
        }
        // Plain assignment; the AvailableProfiles handler reaches it by name through
        // SetViewModelPropertyCommand.
        set => _selectedProfile = value;
    }

    [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "SelectableValueLabelLeft", Order = 25)]
    public SelectableValue<INamedSettingsProfile> AvailableProfiles => _availableProfiles ??= new SelectableValue<INamedSettingsProfile>
                                                                                              (
                                                                                                  true,
                                                                                                  () =>
                                                                                                  {
                                                                                                      AllAvailableProfiles();
                                                                                                      return _allAvailableProfiles;
                                                                                                  },
                                                                                                  () => SelectedProfile,
                                                                                                  () => "Available Profiles",
                                                                                                  DisplayPropertyTooltip.None,
                                                                                                  null,
                                                                                                  null,
                                                                                                  null,
                                                                                                  null
                                                                                              )
    {
        NamerFunc = source => source.Name,
        OnUserChanged = () =>
        {
            // Routes the new selection into SelectedProfile by property name, then refreshes so
            // dependent bindings update.
            new SetViewModelPropertyCommand(Facade, ReflectionExtensions.GetPropOrField(this, nameof(SelectedProfile)), Toy, toyVm => toyVm, _availableProfiles.CurrentSelection)
            {
                ExtraRefreshAction = () => Facade.RequestRefresh(this)
            }.Run();
            ProcessorRefresh();
            return null;
        }
    };

    /// <summary>
    /// Clearing _colorizerSourceType makes the next read build a new selector, so its options
    /// reflect the current DataToy. AvailableProfiles is only notified here, not rebuilt.
    /// </summary>
    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(AvailableProfiles));
        _colorizerSourceType = null;
        RaisePropertyChanged(nameof(ColorizerSourceType));
    }

    /// <summary>
    /// Example: prescribed outputs {FitErrors, Error_Cloud, X} give {FitErrors, Error_Cloud},
    /// because Intersect keeps the first sequence's order and drops duplicates. With no data toy,
    /// or one that is not IComputable, the whole candidate list instance is returned. An empty
    /// intersection gives {DataToy} for a CrossSectionAnalysis and an empty list otherwise.
    /// </summary>
    private List<PrescribedChild> FilterColorizableTargets()
    {
        if(DataToy == null)
            return _validSourceTypes;

        if(DataToy is not IComputable computable)
            return _validSourceTypes;

        var validOutputs = computable.GetPrescribedOutputs().Select(o => o).ToList().Intersect(_validSourceTypes).ToList();
        if(!validOutputs.Any() && DataToy is CrossSectionAnalysis)//if the data toy is a cross-section analysis show it as an option
            return new() { PrescribedChild.DataToy };

        return validOutputs;
    }

    /// <summary>
    /// Prefers Error_Cloud when offered, otherwise the first option. First() throws
    /// InvalidOperationException when the filtered list is empty.
    /// </summary>
    private PrescribedChild DefaultSourceType
    {
        get
        {
            if(_selectedColorizerSource != PrescribedChild.None)
                return _selectedColorizerSource;

            _selectedColorizerSource = FilterColorizableTargets().Contains(PrescribedChild.Error_Cloud) ? PrescribedChild.Error_Cloud : FilterColorizableTargets().First();
            return _selectedColorizerSource;
        }
    }

    /// <summary>
    /// Runs only while the cache is empty. For each offered source it gathers that role's profiles
    /// from the data toy's colorizer settings view model, keeping the first profile of each name.
    /// If there is no data toy or nothing was gathered, it adds one NamedSettingsProfile per entry
    /// in the repository collection's details, without the name check.
    /// </summary>
    private void AllAvailableProfiles()
    {
        if(!_allAvailableProfiles.Any())
        {
            if(DataToy != null)
            {
                foreach(var key in FilterColorizableTargets())
                {
                    var colorizedVm = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(Facade.ViewModelManager.ViewModelForToy(DataToy), Facade, key);
                    if(colorizedVm != null)
                    {
                        foreach(var profile in colorizedVm.ConfigureProfilesVm.AvailableProfiles)
                        {
                            if(!_allAvailableProfiles.Any(p => p.Name.Equals(profile.Name)))
                                _allAvailableProfiles.Add(profile);
                        }
                    }
                }
            }

            if(DataToy == null || !_allAvailableProfiles.Any())
            {
                foreach(var (name, details, _) in _profilesCollection.AvailableProfileDetails)
                {
                    _allAvailableProfiles.Add(new NamedSettingsProfile(name, details, false));
                }
            }
        }
    }

    /// <summary>
    /// Unsubscribing stops the repository's event from keeping this view model reachable and from
    /// calling it after disposal.
    /// </summary>
    protected override void OnDispose()
    {
        _profilesCollection.ProfilesChangedEvent -= OnProfilesChangedEvent;
        base.OnDispose();
    }
}

[Blur("PlaySetToolingViewModel", 0)]
public class PlaySetToolingViewModel : PlayToyWithSingleInstrumentViewModelBase<PlaySetTooling>
{
    #region Private Fields

    /// <summary>
    /// Read as an object by the deserializing constructor; stays null for new instances until the
    /// ToolingDefinition property creates a default.
    /// </summary>
    private UI.Settings.SettingsModels.ToolingDefinition _toolingDefinition;
    private Bindables.Instruments.SetToolingPlayToyToolingDefinitionBindable _toolingDefinitionBindable;

    #endregion /Private Fields
    public PlaySetToolingViewModel(PlaySetTooling toy, IFacade facade) : base(toy, facade)
    {
    }

    /// <summary>
    /// Must read in the same order Serialize writes: base state, then the tooling definition.
    /// </summary>
    protected PlaySetToolingViewModel(BlurSerializer s) : base(s)
    {
        _toolingDefinition = (UI.Settings.SettingsModels.ToolingDefinition)s.ReadObject();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_toolingDefinition);
    }

    /// <summary>
    /// Reading ToolingDefinition here creates the default definition if none was deserialized or
    /// created yet.
    /// </summary>
    protected override ICommandBase GetPlay()
    {
        return new SetPlayToolingCommand(Facade, Toy, ToolingDefinition);
    }

    /// <summary>
    /// Default is a pin-nest tooling type built from the given values, using the radius of the
    /// first static probe radius option.
    /// </summary>
    public UI.Settings.SettingsModels.ToolingDefinition ToolingDefinition => _toolingDefinition ??= new UI.Settings.SettingsModels.ToolingDefinition
    {
        ToolingDefinitionType = new UI.Settings.SettingsModels.PinNestToolingType(0.125, 1d),
        ForProbeRadius        = Bindables.Instruments.RadiusWithUnits.StaticRadiusOptions.First().Radius,
    };

    /// <summary>
    /// Built over the same ToolingDefinition object that GetPlay and Serialize use. The toy's data
    /// is supplied through a lambda, so it is read when the bindable asks rather than captured
    /// here.
    /// </summary>
    [Property(Group.None, false, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "PlaySetToolingTemplate")]
    public Bindables.Instruments.SetToolingPlayToyToolingDefinitionBindable ToolingDefinitionBindable => _toolingDefinitionBindable ??= new Bindables.Instruments.SetToolingPlayToyToolingDefinitionBindable(Facade, ToolingDefinition, () => Toy.GetData());

    protected override string PickInstrumentStepLabel => PromptingStrings.Select_the_Target_Instrument;
}
