using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DisplayPropertyCommands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using UI.Settings.Base;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("ToyViewModel", 1)]
    public abstract class ToyViewModel<T> : RefreshableVmBase, IToyViewModel, IHaveToyVmEventManager where T : Toy
    {
        #region Private Members

        protected VisibilityState _visibilityState;
        private EventManager<ToyVmEvent> _eventManager;
        private uint _highlightCount;
        protected bool _isComputing;
        private string _adornmentToolTip;

        // Show criteria button data. we strongly type this so we have access to all strongly typed data.
        private MultiCriteriaButtonValue _showCriteria;
        private BoolValue _userLocked;
        protected TextValue _name;

        public abstract string IconResource { get; }
        #endregion Protected Members

        #region Public Methods

        protected IGraphicsPaneMgr _gfxPaneMgr => Facade.GraphicsPaneMgr;
        public virtual void Serialize(BlurSerializer s)
        {
            // The write order is visibility, flags, then the toy. The deserializing constructor
            // reads in that same order, so the two must change together.
            s.Write(_visibilityState);
            s.Write(_flags);
            // if this is the type of serialization for a duplicate or template, we don't want to save the toy with it
            if (!(s.UserInfo is GarsaliaDuplicationUserInfo || s.UserInfo is GarsaliaLayoutTemplateUserInfo))
            {
                s.Write(Toy);
            }
        }

        /// <summary>
        /// New view models start selectable, with no context, selection or user rename.
        /// </summary>
        private Flags _flags = Flags.IsSelectable;

        protected ToyViewModel(BlurSerializer s)
        {
            var schema = s.GetSavedSchema<ToyViewModel<T>>(this);
            _visibilityState = s.Read<VisibilityState>();
            _flags = s.Read<Flags>();
            // Graphical context and graphical selection are runtime-only states, so they are
            // cleared on load. IsSelectable is forced back on, so a restored object can always be
            // picked.
            _flags &= ~Flags.IsGraphicalContext;
            _flags &= ~Flags.IsGraphicallySelected;
            _flags |= Flags.IsSelectable;

            var inDuplication = s.UserInfo is GarsaliaDuplicationUserInfo;

            var inTemplating = s.UserInfo is GarsaliaLayoutTemplateUserInfo;
            // if this is the type of serialization for a duplicate or template, we don't want to restore the toy with it
            if ((schema < 1 && !inDuplication) || (!inDuplication && !inTemplating))
            {
                Toy = (T)s.ReadObject();
            }
        }

        public virtual void OnFacadeAssigned()
        {
            
        }

        protected ToyViewModel(T toy, IFacade facade, VisibilityState desiredVisibility = VisibilityState.Visible)
        {
            Facade = facade;
            Toy = toy;
            InitializeUiStates(desiredVisibility);
        }

        /// <summary>
        /// The copy constructor shares the same Toy and Facade as the source and copies only
        /// visibility. Flags, highlight count and cached property values start fresh.
        /// </summary>
        protected ToyViewModel(ToyViewModel<T> source)
        {
            _visibilityState = source._visibilityState;
            Facade = source.Facade;
            Toy = source.Toy;
        }

        /// <summary>
        /// Colour bar providers are removed both for this view model and for the view model of
        /// every colorized output. The Destroyed event then fires before the manager is told of the
        /// deletion.
        /// </summary>
        public virtual void OnDeleted()
        {
            IsGraphicalContext = false;

            if (this is IProvideValuesForColorizedOutputVm colorBarProvider)
            {
                Facade.ColorBarManager.RemoveColorBarProvider(colorBarProvider);
            }

            if (this is IProvideColorizationSettingsViewModel colorizationProvider)
            {
                foreach (var dataAvailableForColorization in colorizationProvider.GetToyThatCreatesColorizedOutput().GetColorizedOutputs())
                {
                    if (dataAvailableForColorization.GetToyViewModel(Facade) is IProvideValuesForColorizedOutputVm asColorBarProvider)
                    {
                        Facade.ColorBarManager.RemoveColorBarProvider(asColorBarProvider);
                    }
                }
            }

            EventManager.Fire(ToyVmEvent.Destroyed);
            Facade.ViewModelManager.OnToyViewModelDeleted(this);
        }

        public virtual void OnRestored()
        {
            // OnRestored undoes what deletion removed: it makes the object selectable again, puts
            // it back in the graphics filter, and registers it again as a colour bar provider.
            IsSelectable = true;

            AddToMainGraphicsFilterIfAppropriate();

            if (Toy is IHaveColorizableData haveColorizableData)
            {
                Facade.ColorBarManager.AddColorBarProvider(haveColorizableData);
            }
        }

        public void AddToMainGraphicsFilterIfAppropriate()
        {
            //Toy is not a CalloutToy
            var notCallout = !(this is CalloutToyViewModelBase);
            // Only objects on a path to the building's root context are added to the main graphics
            // filter, and callouts are never added. Nothing happens while the main graphics pane
            // does not exist yet.
            var toyIsInPathsToRoot = Toy.IsToyInPathsToRoot(Facade.Building.Context);
            if (Facade.MainGraphicsViewModel?.GraphicsPaneViewModel?.GraphicsPane != null && notCallout && toyIsInPathsToRoot)
            {
                Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.AddToObjectFilter(this.Yield());
            }
        }



        #endregion Public Methods

        #region Protected Methods

        protected BoolValue GetFrozenDisplayProperty()
        {
            var displayProperty = new BoolValue(() => PropertyStrings.Frozen)
            {
                DataSource = () => ((IComputable)Toy).IsFrozen,
                CommandWhenChanged = (val) => new FreezeOrThawCommand(Facade, new List<IComputable> { (IComputable)Toy }, val),
                EnabledCheck = () => !Toy.Locked
            };

            return displayProperty;
        }

        protected ColorBindable GetColorDisplayProperty(bool showAlpha, Func<bool> showColorFunc, Func<string> specialColorLabelFunc, Func<bool?> usingSpecialColorFunc, DisplayPropertyTooltip tooltipType)
        {
            Color? originalColor = null;
            var inDrag = false;
            var displayProperty = new ColorValue(showAlpha, () => PropertyStrings.Color, DisplayPropertyTooltip.ToyColor)
            {
                DataSource = () => ((IObjectColor)Toy).ObjectColor,
                DragStarted = () => inDrag = true,
                EnabledCheck = () => !Toy.Locked
            };

            // While dragging, the colour is previewed by writing straight to the toy. Before the
            // command is built, the toy goes back to the colour captured when the palette opened,
            // so the command records the real old value for undo. This assumes PaletteOpened ran
            // first, because originalColor.Value throws if it is null.
            displayProperty.DragCompleted = () =>
            {
                // Reset, let the command reset it to the correct place
                ((IObjectColor)Toy).ObjectColor = originalColor.Value;
                
                var command = new SetColorCommand(Facade, new List<IObjectColor> { (IObjectColor)Toy }, displayProperty.BuildingValue);
                inDrag = false;
                return command;
            };

            displayProperty.OnUserChanged = () =>
            {
                var objectColor = (IObjectColor)Toy;

                // if we are not in drag, this color change is from the palette
                // we then need to undo all the gfx setting we did when the color picker opened to preview colors,
                // but only when the selected color is not the original one (otherwise we wouldnt change anything)
                if(inDrag == false)
                {
                    if (originalColor.HasValue)
                    {
                        objectColor.ObjectColor = originalColor.Value;
                    }
                    return new SetColorCommand(Facade, new List<IObjectColor> { objectColor }, displayProperty.BuildingValue);
                }
                else
                {
                    // If it is in drag, we do not have to create a user context, if you set the same color as before, nothing happens
                    // it makes sense, to preview the color while dragging it
                    objectColor.ObjectColor = displayProperty.BuildingValue;
                    // Manually refresh for rulers when not moving toy because they don't use color bar or PMI manager
                    SetColorCommand.OnColorChanged(Facade, new List<IObjectColor> { objectColor });
                    Facade.Building.OnToyUpdate(Toy);
                    return null;
                }
            };

            displayProperty.VisibilityCheck = showColorFunc;
            // Opening the palette saves the current colour and turns off the selected and
            // highlighted overrides. The preview then shows the object colour instead of the
            // selection colour. PaletteClosed puts the overrides back to null and clears the saved
            // colour.
            displayProperty.PaletteOpened = () =>
            {
                originalColor = ((IObjectColor)Toy).ObjectColor;

                // Enable explicit colors in main graphics, so we can preview the color using objectcolor
                // shoudn't be done via bindable, since this is not a bindable feature.
                var graphicsTranslatorSet = Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.TranslatorSet;
                graphicsTranslatorSet.SelectedOverride = false;
                graphicsTranslatorSet.HighlightedOverride = false;
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.AllToyViewModels, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            };

            displayProperty.PaletteClosed = () =>
            {
                originalColor = null;
                var graphicsTranslatorSet = Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.TranslatorSet;
                graphicsTranslatorSet.SelectedOverride = null;
                graphicsTranslatorSet.HighlightedOverride = null;
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(Facade.ViewModelManager.AllToyViewModels, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            };
            
            // The default-colour toggle is shown only when a special label function was supplied.
            // The empty-string fallback just gives the label a value when none was passed.
            var useAsDefaultButton = new BoolValue(specialColorLabelFunc ?? (() => string.Empty), tooltipType)
            {
                DataSource = usingSpecialColorFunc,
                CommandWhenChanged = (val) => new SetUseDefaultColorCommand(Facade, new List<IObjectColor> { (IObjectColor)Toy }, val),
                VisibilityCheck = () => specialColorLabelFunc != null

            };

            return new ColorBindable(displayProperty, useAsDefaultButton);
        }

        #endregion Protected Methods


        #region Public Properties

        /// <summary>
        /// Created lazily. OnDispose and ProcessorRefresh use the field, not this property, so they
        /// never create a manager just to dispose it or fire on it.
        /// </summary>
        public EventManager<ToyVmEvent> EventManager => _eventManager ?? (_eventManager = new EventManager<ToyVmEvent>(ToyVmEvent.PropertiesChanged));
        protected override bool RefreshFieldsOnly => true;

        /// <inheritdoc/>
        public IFacade Facade { get; set; }

        // For environment panes, we want to be able to add the baseplane, or the structure along with the base line
        // but we don't want to add everything (if we add everything, the graphics panes tries to ensure the toy is
        // created. When it looks for BasePart, it will fail, because you cant create BasePart, you can only create
        // either a base plane, or a base line + structure. But we will try to draw everything.

        public virtual HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {
            return new HashSet<IToyViewModel> { this };
        }


        /// <summary>
        /// The flags are stored as one byte, both in saved files and in duplication streams. The
        /// comment reserves the high nibble for the toy table, so new flags belong in the low
        /// nibble, and existing bit values must not move or old saves will decode wrongly.
        /// </summary>
        [Flags]
        private enum Flags : byte
        {
            // high nibble used by toy table
            IsGraphicalContext = 0b000010,
            IsGraphicallySelected = 0b000100,
            HasNameBeenChangedByUser = 0b001000,
            IsSelectable = 0b010000,
        }

        public bool IsGraphicalContext
        {
            get => _flags.HasFlag(Flags.IsGraphicalContext);
            set
            {
                _flags = value ? _flags | Flags.IsGraphicalContext : _flags & ~Flags.IsGraphicalContext;
            }
        }

        public virtual bool IsGraphicallySelected
        {
            get => _flags.HasFlag(Flags.IsGraphicallySelected);
            set
            {
                _flags = value ? _flags | Flags.IsGraphicallySelected : _flags & ~Flags.IsGraphicallySelected;
            }
        }

        /// <summary>
        /// Highlighting is reference counted, so several sources can highlight the same object. It
        /// stays highlighted until every one has released it. Releasing at zero is ignored, so the
        /// count never wraps below zero.
        /// </summary>
        public bool IsGraphicallyHighlighted
        {
            get => _highlightCount != 0;
            set
            {
                if (value)
                {
                    _highlightCount += 1;
                }
                else if (_highlightCount > 0)
                {
                    _highlightCount -= 1;
                }

                // if going to highlighted
                if (_highlightCount < 2)
                {
                    // if it is not null, update the graphics
                    _gfxPaneMgr?.UpdateGraphicsForObjects(this.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
                }
            }
        }

        public T Toy { get; set; }

        public Toy GetToy()
        {
            return Toy;
        }

        public void SetToy(Toy toy)
        {
            Toy = (T)toy;
        }

        public virtual bool IsComputing
        {
            get => _isComputing;
            set
            {
                if (_isComputing == value)
                {
                    return;
                }

                _isComputing = value;
                RaisePropertyChanged(nameof(IsComputing));
            }
        }

        public bool NameChangedByUser
        {
            get => _flags.HasFlag(Flags.HasNameBeenChangedByUser);
            set
            {
                _flags = value ? _flags | Flags.HasNameBeenChangedByUser : _flags & ~Flags.HasNameBeenChangedByUser;
            }
        }

        public virtual VisibilityState VisibilityState
        {
            get => _visibilityState;
            set
            {
                if (value == _visibilityState)
                {
                    return;
                }

                _visibilityState = value;
                RaisePropertyChanged(nameof(VisibilityState));
                EventManager.Fire(ToyVmEvent.VisibilityChanged);
                _gfxPaneMgr?.UpdateGraphicsForObjects(this.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            }
        }

        public bool IsSelectable
        {
            get => _flags.HasFlag(Flags.IsSelectable);
            set
            {
                if (value == _flags.HasFlag(Flags.IsSelectable))
                {
                    return;
                }

                // XOR is valid here only because the guard above proves the bit differs from the
                // requested value.
                _flags ^= Flags.IsSelectable;
                RaisePropertyChanged(nameof(IsSelectable));
            }
        }

        public string AdornmentToolTip
        {
            get => _adornmentToolTip;
            protected set
            {
                _adornmentToolTip = value;
                RaisePropertyChanged(nameof(AdornmentToolTip));
            }
        }

        public virtual AdornmentIcon AdornmentIcon
        {
            get
            {
                // The order matters. Objects without dirt management never get an icon. A frozen
                // computable shows only its validity and ignores dirtiness. A dirty object shows
                // computing or pending. Only after that is the invalid reason checked. The getter
                // also sets AdornmentToolTip as a side effect.
                if (Toy is not IDirtManagement toyDirtManagement)
                    return AdornmentIcon.NoIcon;

                if (Toy is IComputable computable && computable.IsFrozen)
                    return SetIconAndTooltipForComputable(computable);

                if (toyDirtManagement.Dirty)
                {
                    AdornmentToolTip = PropertyStrings.Entity_is_awaiting_recomputation_;
                    return IsComputing ? AdornmentIcon.ToyIsComputing : AdornmentIcon.ComputationRequired;
                }

                if (Toy is IComputable errorComputable)
                    return SetIconAndTooltipForComputable(errorComputable);

                AdornmentToolTip = null;
                return AdornmentIcon.NoIcon;

            }
        }

        private AdornmentIcon SetIconAndTooltipForComputable(IComputable computable)
        {
            var invalidComputationReason = computable.InvalidComputationReason;
            // A null reason means valid: no icon and no tooltip.
            if (invalidComputationReason == null)
            {
                AdornmentToolTip = null;
                return AdornmentIcon.NoIcon;
            }
            AdornmentToolTip = invalidComputationReason.Translate();
            return AdornmentIcon.ToyIsInvalid;
        }
        public bool LockedByUser => Toy.Locked;

        public virtual bool IsValid
        {
            get
            {
                return (Toy as IComputable)?.InvalidComputationReason == null;
            }
        }

        public virtual bool IsFrozen
        {
            get
            {
                return (Toy as IComputable)?.IsFrozen == true;
            }
        }

        /// <summary>
        /// The command to execute for OnAdornmentClickCommand. Override this in inheriting viewmodels to enable, if you need them.
        /// </summary>
        public virtual ICommand OnAdornmentClick => null;


        /// <summary>
        /// Indicates whether the adornment has any associated functionality
        /// </summary>
        public bool IsAdormentClickEnabled => OnAdornmentClick != null;

        public virtual HashSet<Type> GetMenuItems()
        {
            return new HashSet<Type>
            {
                typeof(PushToPropertiesPanelUserAction), typeof(DeleteSelectedObjectsUserAction), typeof(RemeasureUserAction), typeof(PushToCriteriaPanelUserAction),
                typeof(ImportUserActionBase), typeof(ShowAllDescendantsUserAction), typeof(ExportPointsUserAction), typeof(ExportToQDASUserAction),
                typeof(AddPlaySetFrozenStateUserAction), typeof(AddPlayMeasurementTargetUserAction), typeof(AddPlayClearMeasurementsUserAction),
                typeof(AddPlaySetVisibilityUserAction), typeof(AddPlayExportQDASUserAction), typeof(SetGraphicsColorizationUserAction), typeof(RecomputeUserAction),
                typeof(AddPlayRecomputeUserAction), typeof(ShowUserAction), typeof(HideUserAction), typeof(ShowOnlyUserAction), typeof(GraphicsFitSelectedUserAction),
                typeof(DuplicateToyAndViewModelUserAction), typeof(IsolateToysUserAction), typeof(AddPlaySetSettingsProfileUserAction)
            };
        }

        /// <summary>
        /// Returns the show criteria set button value for this view model. Criteria sets must show GetToy() as an asterisk result for the '<' and '>' buttons 
        /// to be available to users
        /// </summary>
        /// <returns></returns>
        protected MultiCriteriaButtonValue GetShowCriteriaSetButtonValue()
        {
            // Cached on first use and bound to the Toy at that moment. If Toy is replaced later,
            // this value still refers to the old toy.
            return _showCriteria ?? (_showCriteria =
                new MultiCriteriaButtonValue(Facade, Toy.Yield(), null,
                    () => UI.Localization.Strings.Criteria, DisplayPropertyTooltip.None));
        }

        #endregion Public Properties

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            _eventManager?.Fire(ToyVmEvent.DataRefreshed);
        }

        public override void OnCultureChanged()
        {
            // re-retrieve the tooltip.
            RaisePropertyChanged(nameof(AdornmentIcon));

            base.OnCultureChanged();
        }

        private void InitializeUiStates(VisibilityState desiredVisibility)
        {
            // With no parent view model, visibility keeps its default and desiredVisibility is
            // ignored.
            var parent = Toy.GetParent()?.GetToy();
            var parentViewModel = Facade.ViewModelManager.ViewModelForToy(parent);

            if (parentViewModel is null)
            {
                // in certain cases, such as defining the GeometricWork components (like axisPlanes), we dont want to influence the visibility.
                return;
            }

            // If (path between is indirect) || RootToy, we just set the visibility to the desired
            // Else we try to influence the state of the parent in a way that seems beneficial.

            if (desiredVisibility == VisibilityState.HiddenExclusive || parent is RootToy)
            {
                // Either we want to set the toy to "HiddenExclusive", which will set all toys above this one to say HardHidden, which is illogical, or
                // the toy we are looking at is the root toy (which will not influence anything, but could crash if we try to set the parent visibility
                VisibilityState = desiredVisibility;
                return;
            }

            var parentState = parentViewModel.VisibilityState;
            switch (parentState)
            {
                case VisibilityState.ExplicitHidden:
                case VisibilityState.ImplicitHidden:
                case VisibilityState.Shown:
                    // Under a shown or plainly hidden parent, a HardHidden request is downgraded
                    // to normal hidden. Every other request is kept.
                    VisibilityState = desiredVisibility == VisibilityState.HardHidden
                        ? VisibilityState.ExplicitHidden
                        : desiredVisibility;  // Parent was already shown or hidden. Children should not be hardHidden, but rather normal hidden, which they are by default
                    break;
                case VisibilityState.SoftHidden:
                    // The parent is more or less hidden, keep the desired state.
                    VisibilityState = desiredVisibility;
                    break;

                default:
                    VisibilityState = desiredVisibility;
                    break;
            }
        }

        public virtual void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
        {
            
        }

        public void OnProjectFileProtectionToggled()
        {
            // Lock availability depends on the file protection state, so the value is refreshed
            // when that state changes.
            UserLocked.ProcessorRefresh();
        }

        #region Common Properties for any ToyViewModel

        [Property(Order = 1, Intersectable = true, PreferedTemplate = "UserLockedTemplate")]
        public virtual BoolValue UserLocked => _userLocked ?? (_userLocked = new BoolValue(() => Strings.Locked)
        {
            DataSource = () => Toy.Locked,
            CommandWhenChanged = val => new SetLockedCommand(Facade, Toy, val),
            VisibilityCheck = () => !Facade.FileFunctionSettings.HideToyLockControls,
            EnabledCheck = () => Facade.Building.ThingIsInContext(Toy, Facade.SPCManager.ControlNode)
        });

        public bool IsNameEditable()
        {
            return !this.Toy.Locked;
        }


        [Property(Order = 0, Intersectable = false, PreferedTemplate = "TextEntryLabelLeft"), DynamicDataField("Name")]
        public virtual ITextValue Name => _name ?? (_name = new TextValue(() => Facade, () => UI.Localization.Strings.Name, DisplayPropertyTooltip.ToyName)
        {
            DataSource = () =>
            {
                var safeToy = (Toy)Toy;
                return safeToy?.Name;
            },
            ValidChange = (proposedName) =>  RenameToyUserAction.ValidChange(proposedName, Toy),
            OnUserChanged = () => new RenameToyCommand(Facade, Toy, _name.BuildingValue, true, false),
            EnabledCheck = IsNameEditable
        });


        #endregion Common Properties for any ToyViewModel

        public override string ToString()
        {
            // A missing toy falls back to a fixed label. The "Cubby:" prefix is replaced so the
            // text identifies the view model.
            return (Toy?.ToString() ?? " < disconnected ToyViewModel>").Replace("Cubby:","ToyViewModel:");
        }

        protected WorkingColorizerSettings CreateDefaultColorizerSettings()
        {
            #region Overwrite Warning
            // Only overwrite the Tooltip or shared setting(s), no others!
            // ... as this gets used be a large population of Toys.
            #endregion Overwrite Warning

            WorkingColorizerSettings summaryColorizerSettings = new();
            // Starts from the currently active colorizer profile, not from built-in defaults.
            ICollectionNamedSettingsProfiles summaryColorizationSettingsProfiles = SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(WorkingColorizerSettings));
            summaryColorizerSettings.Apply(summaryColorizationSettingsProfiles.Active);

            return summaryColorizerSettings;
        }

        protected override void OnDispose()
        {
            _eventManager?.Dispose();

            base.OnDispose();
        }

        protected void RenamePrescribedChildIfApplicable(PrescribedChild pc, List<Toy> runningListOfRenamedToys)
        {
            var toyToRename = Toy.GetPrescribedChildsToy(pc);
            // A slot this toy does not hold is not applicable: there is nothing to rename, and the
            // toy need not know a name for it.
            if (toyToRename == null)
            {
                return;
            }
            var nameToGive = Toy.GetDefaultNameForPrescribedChild(pc);

            UpdateToyName(toyToRename, nameToGive, runningListOfRenamedToys);
        }

        protected void UpdateToyName(Toy toyToUpdate, string name, List<Toy> runningListOfRenamedToys)
        {
            var viewModelForRoute = Facade.ViewModelManager.ViewModelForToy(toyToUpdate);
            // Names the user has set themselves are never overwritten. Toys without a view model
            // are skipped. Only toys that are actually renamed are added to the running list.
            if (viewModelForRoute != null && !viewModelForRoute.NameChangedByUser)
            {
                var toyForRoute = viewModelForRoute.GetToy();
                Facade.Building.RenameToyAugmentIfNeeded(toyForRoute, name);
                runningListOfRenamedToys.Add(toyForRoute);
            }
        }
    }
}
