/*
 * Base view model for a callout toy that shows data belonging to another building toy, which
 * subclasses supply through the abstract DataToy and which is read through its view model, DataVM.
 * It keeps an expansion state (Collapsed or Normal), the on-screen position and size, a visibility
 * flag, and a Dirty flag that expansion, selection, visibility and anchor changes set. CommonInit
 * subscribes to view-model swaps and registers a callback that builds a criteria UI manager once
 * the data toy's view model exists and holds criteria. The normal and copy constructors call
 * CommonInit, but the deserializing constructor does not, so OnFacadeAssigned calls it again and
 * also adds the callout to the main graphic settings when it belongs there. OnDeleted, OnRestored
 * and OnDispose undo or redo the swap subscription, and OnDeleted also removes the graphics
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using Prism.Commands;
using GARSALIA.Data.Framework;
using GARSALIA.Graphics;
using UI.BusinessLogic.Mapping;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur("CalloutToyViewModelBase", typeSchemaVersion: 1)]
public abstract class CalloutToyViewModelBase : ToyViewModel<CalloutToy>, ICalloutViewModel
    {
        /// <summary>
        /// Raised only from the VisibilityState setter, after the new value is stored and
        /// PropertyChanged is raised.
        /// </summary>
        public event CalloutVisibilityChanged CalloutVisibilityChangedEvent;
        /// <summary>
        /// Raised from OnToyViewModelSwapped when the view model swapped in is this callout's
        /// current DataVM.
        /// </summary>
        public event CalloutDataChanged CalloutDataChangedEvent;

        /// <summary>
        /// Starts as Normal for a new callout. The deserializing constructor overwrites it, and the
        /// first ProcessorRefresh switches it to Collapsed when there is no callout data.
        /// </summary>
        CalloutExpansionState _expansionState = CalloutExpansionState.Normal;
        public CalloutExpansionState ExpansionState
        {
            get
            {
                return _expansionState;
            }
            set
            {
                // An unchanged value returns early, so Dirty stays as it was and no
                // PropertyChanged is raised.
                if(value == _expansionState)
                {
                    return;
                }

                _expansionState = value;
                Dirty = true;
                RaisePropertyChanged(nameof(ExpansionState));
            }
        }


        /// <summary>
        /// Only sets Dirty. Nothing is cached in this class, so whatever reads Dirty does the
        /// recomputing.
        /// </summary>
        public virtual void InvalidateAnchorCache()
        {
            Dirty = true;
        }

        /// <summary>
        /// Returns NVector3.Invalid when there is no DataVM or it has no CalloutInfo. Otherwise the
        /// anchor comes from ComputeAnchorPosition, with Invalid as the starting position and the
        /// info's own target options.
        /// </summary>
        public virtual NVector3 GetAnchor()
        {
            var calloutInformation = DataVM?.CalloutInfo;
            return calloutInformation == null
                ? NVector3.Invalid
                : calloutInformation.ComputeAnchorPosition(NVector3.Invalid, calloutInformation.TargetOptions());
        }

        public WindowPos Anchor { get; set; }

        GraphicSettings _graphicSettings;
        public GraphicSettings GraphicSettings
        {
            get { return _graphicSettings; }
            set { _graphicSettings = value; }
        }

        /// <summary>
        /// True only when the toy is in the building's context and neither a CrossSectionCutToy nor
        /// a DrawingToy lies on its first path to the root. OnFacadeAssigned uses it to decide
        /// whether to register in the main graphic settings.
        /// </summary>
        public bool ShouldBeInMainGraphics => Facade.Building.ThingIsInContext(Toy) && Toy.GetFirstInstanceOfTypeInFirstPathToRoot<CrossSectionCutToy>() == null && Toy.GetFirstInstanceOfTypeInFirstPathToRoot<DrawingToy>() == null;

        /// <summary>
        /// Starts as NaN, while the other view coordinates start at 0.
        /// </summary>
        double _viewRelativeLeft = double.NaN;
        public double ViewRelativeLeft
        {
            get
            {
                return _viewRelativeLeft;
            }
            set
            {
                // A change within the tolerance neither stores the value nor raises
                // PropertyChanged. Unlike ExpansionState, the position and size setters never set
                // Dirty.
                if(value.IsEqualWithinTolerance(_viewRelativeLeft))
                {
                    return;
                }

                _viewRelativeLeft = value;
                RaisePropertyChanged(nameof(ViewRelativeLeft));
            }
        }
        
        double _viewRelativeTop;
        public double ViewRelativeTop
        {
            get
            {
                return _viewRelativeTop;
            }
            set
            {
                if(value.IsEqualWithinTolerance(_viewRelativeTop))
                {
                    return;
                }

                _viewRelativeTop = value;
                RaisePropertyChanged(nameof(ViewRelativeTop));
            }
        }

        double _viewWidth;
        public double ViewWidth
        {
            get
            {
                return _viewWidth;
            }
            set
            {
                if(value.IsEqualWithinTolerance(_viewWidth))
                {
                    return;
                }

                _viewWidth = value;
                RaisePropertyChanged(nameof(ViewWidth));
            }
        }
        
        double _viewHeight;
        public double ViewHeight
        {
            get
            {
                return _viewHeight;
            }
            set
            {
                if(value.IsEqualWithinTolerance(_viewHeight))
                {
                    return;
                }

                _viewHeight = value;
                RaisePropertyChanged(nameof(ViewHeight));
            }
        }
        

        bool _isVisible;
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if(value == _isVisible)
                {
                    return;
                }

                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Set by the ExpansionState, IsGraphicallySelected and VisibilityState setters and by
        /// InvalidateAnchorCache. Nothing in this class clears it.
        /// </summary>
        public bool Dirty { get; set; }

        public bool HiddenByAutoArrange { get; set; }


        public CalloutToyViewModelBase(CalloutToy toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// The copy goes through the property setters, so each copied value that differs from the
        /// default raises PropertyChanged. A copied ExpansionState of Collapsed also sets Dirty.
        /// _dataVmIsInitialized is not copied, so the copy's first ProcessorRefresh with a DataVM
        /// sets VisibilityState again.
        /// </summary>
        public CalloutToyViewModelBase(CalloutToyViewModelBase source)
            : base(source)
        {
            ExpansionState = source.ExpansionState;
            GraphicSettings = source.GraphicSettings;
            ViewRelativeLeft = source.ViewRelativeLeft;
            ViewRelativeTop = source.ViewRelativeTop;
            ViewWidth = source.ViewWidth;
            ViewHeight = source.ViewHeight;
            IsVisible = source.IsVisible;
            Anchor = source.Anchor;

            CommonInit();
        }

        /// <summary>
        /// Kept so that OnDispose can dispose the criteria set it created.
        /// </summary>
        UI.BusinessLogic.ViewModels.Criteria.CriteriaSetViewModel _critVm;

        private void CommonInit()
        {
            // Removing the handler before adding it keeps a single subscription when CommonInit
            // runs more than once, for example from a constructor and then from OnFacadeAssigned.
            Facade.BuildingChangeHandler.OnToyViewModelSwapped -= OnToyViewModelSwapped;
            Facade.BuildingChangeHandler.OnToyViewModelSwapped += OnToyViewModelSwapped;

            // The callback receives the data toy's view model. Only when that model implements
            // ICriteria is a criteria set built, filtering inactive criteria and refreshing
            // through Facade.RequestRefresh. PropertyChanged is then raised because the manager
            // appears after the binding was first read.
            Facade.ViewModelManager.OnToyWrapped(DataToy, dataVm =>
                {
                    if(dataVm is ICriteria criteria)
                    {
                        _critVm = UI.BusinessLogic.ViewModels.Criteria.CriteriaSetViewModel.ThatFiltersInactive(criteria, Facade, Facade.RequestRefresh);
                        CriteriaUiCollectionManager = new ViewModels.Criteria.CriteriaUiCollectionManager(_critVm);
                        RaisePropertyChanged(nameof(CriteriaUiCollectionManager));
                    }
                });
        }

        /// <summary>
        /// Reads fields in the same order Serialize writes them. It assigns the backing fields
        /// directly, so no Dirty flag or notification is produced. Streams with schema 0 carry no
        /// visibility flag, so _isVisible stays false for them. Marking the data view model as
        /// initialized stops ProcessorRefresh from overriding the loaded state.
        /// </summary>
        protected CalloutToyViewModelBase(BlurSerializer s) : base(s)
        {
            var schema = s.GetSavedSchema<CalloutToyViewModelBase>(this);

            _expansionState = s.Read<CalloutExpansionState>();
            _viewRelativeLeft = s.ReadDouble();
            _viewRelativeTop = s.ReadDouble();
            if (schema >= 1) //HISTORY
            {
                _isVisible = s.ReadBool();
            }

            _dataVmIsInitialized = true;
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();

            CommonInit();

            // If this is a main graphics callout be sure it is there
            var graphicSettings = (GraphicSettings)Facade.MainGraphicSettings;
            // The Contains check adds the callout only once, even if it is already registered.
            if(ShouldBeInMainGraphics && graphicSettings.Callouts.Contains(this) == false)
            {
                graphicSettings.AddCallouts(this.Yield());
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // The order must match the deserializing constructor. The visibility flag goes last
            // because readers of schema 0 stop before it.
            s.Write(_expansionState);
            s.Write(_viewRelativeLeft);
            s.Write(_viewRelativeTop);
            s.Write(_isVisible);
        }

        public abstract MetrologyBuildingToy DataToy {get; }

        /// <summary>
        /// DataVM is looked up anew on each access, so the comparison is against the data toy's
        /// view model as it is now.
        /// </summary>
        protected virtual void OnToyViewModelSwapped(IToyViewModel oldtoyvm, IToyViewModel newtoyvm)
        {
            if(DataVM == newtoyvm)
            {
                CalloutDataChangedEvent?.Invoke(this);
            }
        }

        /// <summary>
        /// Unsubscribes and leaves its GraphicSettings (when it has one) before the base deletion
        /// runs. OnRestored subscribes again.
        /// </summary>
        public override void OnDeleted()
        {
            Facade.BuildingChangeHandler.OnToyViewModelSwapped -= OnToyViewModelSwapped;

            GraphicSettings?.RemoveCallouts(this.Yield());

            base.OnDeleted();
        }

        public override void OnRestored()
        {
            base.OnRestored();

            Facade.BuildingChangeHandler.OnToyViewModelSwapped += OnToyViewModelSwapped;
        }

        /// <summary>
        /// Disposes the criteria objects built in CommonInit, then reuses OnDeleted to unsubscribe
        /// and leave the graphic settings.
        /// </summary>
        protected override void OnDispose()
        {
            CriteriaUiCollectionManager?.Dispose();

            _critVm?.Dispose();
            OnDeleted();
            base.OnDispose();
        }

        protected bool _dataVmIsInitialized;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            //Defer initializing the visibilityState till the calloutdatavm was computed
            if(_dataVmIsInitialized == false && DataVM != null)
            {
                VisibilityState = VisibilityState.Visible;

                if(DataVM.CalloutInfo == null || DataVM.CalloutInfo.HasCalloutData == false)
                {
                    ExpansionState = CalloutExpansionState.Collapsed;
                }

                _dataVmIsInitialized = true;
            }
        }

        public override string IconResource => "CalloutIcon";

        public override bool IsGraphicallySelected
        {
            get => base.IsGraphicallySelected;

            // A selection change also marks the callout Dirty. An unchanged value returns before
            // either happens.
            set
            {
                if(value == base.IsGraphicallySelected)
                {
                    return;
                }

                base.IsGraphicallySelected = value;

                Dirty = true;
            }
        }

        /// <summary>
        /// Fetched from the data toy on every access. It is null when that toy's view model is not
        /// an ICalloutProvider, which the null-conditional reads in this class allow for.
        /// </summary>
        public ICalloutProvider DataVM => DataToy.GetViewModel(Facade) as ICalloutProvider;

        /// <summary>
        /// Gets or sets the callout UI collection manager. This can be null if no criteria on the datatoy
        /// </summary>
        /// <value>The callout UI collection manager.</value>
        [CanBeNull]
        public UI.BusinessLogic.ViewModels.Criteria.CriteriaUiCollectionManager CriteriaUiCollectionManager { get; private set; }

        SelectableValue<CalloutExpansionState> _expansionStateDisplay;
        [UI.BusinessLogic.Mapping.Property(Mapping.Group.None, true, 20, PreferedTemplate = "SelectableValueLabelLeftIgnoreLock")]
        public SelectableValue<CalloutExpansionState> ExpansionStateDisplay
        {
            // Built lazily on first read. The options are re-evaluated from
            // AllExpansionStatesAvailable on each call, and the selector is visible only when more
            // than one state exists, which happens only with callout data. A user change produces
            // a SetCalloutExpansionStateCommand for this toy rather than setting ExpansionState
            // directly.
            get
            {
                if(_expansionStateDisplay == null)
                {
                    _expansionStateDisplay = new SelectableValue<CalloutExpansionState>(false
                    , () => AllExpansionStatesAvailable(DataVM)
                    , () => ExpansionState
                    , () => Localization.PropertyStrings.Expansion_State
                    , DisplayPropertyTooltip.None
                    , null
                    , opt => EnumHelper.GetLocalizationKey(opt).Translate()
                    ); //Only show the ones that has data
                    _expansionStateDisplay.VisibilityCheck = () => AllExpansionStatesAvailable(DataVM).Count() > 1;
                    _expansionStateDisplay.OnUserChanged = () => new SetCalloutExpansionStateCommand(Facade, Toy.Yield(), _expansionStateDisplay.CurrentSelection);
                }
                return _expansionStateDisplay;
            }
        }

        ICommand _toggleExpandedStateCommand;
        /// <summary>
        /// Created once. Each run picks the next state with NextExpansionStateAvailable and applies
        /// it through a SetCalloutExpansionStateCommand, so the change goes through the command
        /// path.
        /// </summary>
        public ICommand ToggleExpandedStateCommand => _toggleExpandedStateCommand ?? (_toggleExpandedStateCommand  = new DelegateCommand(() => 
        {
            var nextExpansionState = NextExpansionStateAvailable(ExpansionState, DataVM);
            new SetCalloutExpansionStateCommand(Facade, Toy.Yield(), nextExpansionState).Run();
        }));

        /// <summary>
        /// Collapsed is always offered, and Normal is added only when callout data exists. Without
        /// data the list is [Collapsed]; with data it is [Collapsed, Normal].
        /// </summary>
        public static IEnumerable<CalloutExpansionState> AllExpansionStatesAvailable(ICalloutProvider data)
        {
            var list = new List<CalloutExpansionState> {CalloutExpansionState.Collapsed};
            var dataInfo = data?.CalloutInfo;
            if(dataInfo == null || dataInfo.HasCalloutData == false)
            {
                return list;
            }

            list.Add(CalloutExpansionState.Normal);
            return list;
        }

        /// <summary>
        /// Normal goes to Collapsed. Any other state goes to Normal, but only when callout data
        /// exists; without data the result is always Collapsed. Example: Collapsed with data gives
        /// Normal, and Collapsed without data stays Collapsed.
        /// </summary>
        public static CalloutExpansionState NextExpansionStateAvailable(CalloutExpansionState current, ICalloutProvider data)
        {
            var dataInfo = data?.CalloutInfo;

            if(dataInfo == null || dataInfo.HasCalloutData == false || current == CalloutExpansionState.Normal)
            {
                return CalloutExpansionState.Collapsed;
            }
            else
            {
                return CalloutExpansionState.Normal;
            }
        }

        public override VisibilityState VisibilityState
        {
            get => _visibilityState;
            // A real change sets Dirty, raises PropertyChanged and the callout visibility event,
            // and fires ToyVmEvent.VisibilityChanged, in that order.
            set
            {
                if(value == _visibilityState)
                {
                    return;
                }

                _visibilityState = value;
                Dirty = true;
                RaisePropertyChanged(nameof(VisibilityState));
                CalloutVisibilityChangedEvent?.Invoke(this);
                EventManager.Fire(ToyVmEvent.VisibilityChanged);
            }
        }
    }
