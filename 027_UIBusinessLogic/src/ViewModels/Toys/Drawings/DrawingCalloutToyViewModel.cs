/*
 * Places a drawing callout and maintains both ends of its leader: a graphics anchor on a graphical
 * view of the sheet and a callout anchor on the callout's own rectangle. A 3D anchor is computed
 * lazily from the callout data and the view's visible targets and cached under a lock. The
 * graphical view projects it into a point that is stored relative to the view's top-left. Loading
 * to a view computes anchors if none exist and subscribes to view events. A view change recomputes
 * both anchors, while the view or the callout moving or resizing only recomputes the callout
 * anchor. Display properties expose expansion state, name visibility and an anchor-repositioning
 * prompt, and paste builds a new callout toy plus a container of its settings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Events;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.GDT;
using GARSALIA.Logging;
using UI.Localization;
using GARSALIA.GraphicsPanes;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    /// <summary>
    /// Schema 2: the reader's branches show that schema 1 changed the custom anchor's storage
    /// format and schema 2 added FeatureNameVisible.
    /// </summary>
    [Blur("DrawingCalloutToyViewModel", 2)]
    public class DrawingCalloutToyViewModel : DrawingItemWithToyViewModel, ICalloutViewModel
    {
        #region Ivars:
        
        /// <summary>
        /// 3D position passed to the anchor computation; setting it through CustomAnchorPosition
        /// invalidates the cached anchor.
        /// </summary>
        private NVector3 _customAnchorPosition;
        /// <summary>
        /// Guards _anchorCache so that GetAnchor's check-and-compute cannot interleave with
        /// InvalidateAnchorCache.
        /// </summary>
        private readonly object _anchorLock = new object();
        /// <summary>
        /// Invalid means not yet computed; GetAnchor fills it and InvalidateAnchorCache resets it.
        /// </summary>
        private NVector3 _anchorCache = NVector3.Invalid;
        /// <summary>
        /// Persisted from schema 2 onward; older data leaves it at true.
        /// </summary>
        protected bool FeatureNameVisible = true;

        
        #endregion

        #region Construction

        public DrawingCalloutToyViewModel(DrawingCallout toy, IFacade facade) : base(toy, facade)
        {
        }

        /// <summary>
        /// Called through Activator.CreateInstance from MakeCopyContainerForPaste with the instance
        /// being copied, so subclasses need a constructor accepting that instance.
        /// </summary>
        public DrawingCalloutToyViewModel(DrawingCalloutToyViewModel source) : base(source)
        {
            CalloutAnchor = source.CalloutAnchor;
            GraphicsAnchor = source.GraphicsAnchor;
            AnchorVisible = source.AnchorVisible;
            ExpansionState = source.ExpansionState;
            FeatureNameVisible = source.FeatureNameVisible;
        }

        protected DrawingCalloutToyViewModel(BlurSerializer s) : base(s)
        {
            // Fields are read in the order Serialize writes them. Schema 0 stored the custom
            // anchor in the legacy vector format, and data before schema 2 lacks the name flag,
            // which then defaults to true.
            int schema = s.GetSavedSchema<DrawingCalloutToyViewModel>(this);
            _calloutAnchor = (NVector2D) s.ReadObject();
            _graphicsAnchor = (NVector2D) s.ReadObject();
            _anchorVisible = s.ReadBool();
            _expansionState = s.Read<CalloutExpansionState>();

            if (schema < 1)
            {
                _customAnchorPosition = NVector3.ReadLegacyVector(s);
            }
            else
            {
                _customAnchorPosition = s.Read<NVector3>();
            }

            if (schema >= 2)
            {
                FeatureNameVisible = s.ReadBool();
            }
            else
            {
                FeatureNameVisible = true;
            }
        }

        #endregion

        #region Serialization

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Always writes the full current layout, matching the schema 2 branch of the reader.
            s.Write(_calloutAnchor);
            s.Write(_graphicsAnchor);
            s.Write(_anchorVisible);
            s.Write(_expansionState);
            s.Write(_customAnchorPosition);
            s.Write(FeatureNameVisible);
        }

        #endregion

        #region Properties
        

        /// <summary>
        /// Converts a graphics anchor held in absolute coordinates into one relative to the given
        /// view's top-left. For example, an anchor at (120, 80) with the view at Left 100, Top 50
        /// becomes (20, 30). It expects _graphicsAnchor to be set and raises no change
        /// notification.
        /// </summary>
        public void UpdateAbsoluteGraphicsAnchorToRelative(DrawingGraphicalBaseToyViewModel gvtvm)
        {
            _graphicsAnchor.x -= gvtvm.Left;
            _graphicsAnchor.y -= gvtvm.Top;
        }

        
        public override string IconResource => "DrawingIcon";
        
        /// <summary>
        /// A quicker and more consistent way to find the ViewModel of the ToyViewModel the callout Anchor is on. Potentially Null.
        /// </summary>
        public DrawingGraphicalBaseToyViewModel GraphicalViewToyViewModel => 
            ((DrawingCallout)Toy).GetDrawingItemForAnchor()?.GetViewModel(Facade) as DrawingGraphicalBaseToyViewModel;

        public NVector3 CustomAnchorPosition
        {
            get => _customAnchorPosition;
            set
            {
                _customAnchorPosition = value;
                InvalidateAnchorCache();
            }
        }

        /// <summary>
        /// Computes the anchor only while the cache is invalid, from the data's callout info using
        /// the custom position and the currently visible targets. With no DataVM the result stays
        /// Invalid, so the next call tries again.
        /// </summary>
        public NVector3 GetAnchor()
        {
            lock (_anchorLock)
            {
                if (!_anchorCache.IsValid())
                {
                    _anchorCache = DataVM?.CalloutInfo.ComputeAnchorPosition(
                        CustomAnchorPosition, GetVisiblePotentialTargets) ?? NVector3.Invalid;
                }

                return _anchorCache;
            }
        }

        /// <summary>
        /// Called when the custom position changes, and by SetAnchors unless told otherwise; the
        /// next GetAnchor then recomputes.
        /// </summary>
        public void InvalidateAnchorCache()
        {
            lock (_anchorLock)
            {
                _anchorCache = NVector3.Invalid;
            }
        }

        /// <summary>
        /// These three members reach the callout data through ItemToyViewModel and are null when
        /// that view model is not a CalloutToyViewModelBase.
        /// </summary>
        public CriteriaUiCollectionManager CriteriaUiCollectionManager =>
            (ItemToyViewModel as CalloutToyViewModelBase)?.CriteriaUiCollectionManager;

        public ICalloutProvider DataVM => (ItemToyViewModel as CalloutToyViewModelBase)?.DataVM;

        public CalloutToyViewModelBase CalloutVm => ItemToyViewModel as CalloutToyViewModelBase;

        private BoolValue _featureNameVisibleProperty;

        [Property(Group.None, true, 49, "BoolEntryLabelLeft")]
        public BoolValue FeatureNameVisibleProperty
        {
            get
            {
                // Built lazily once. Changes go through a SetViewModelPropertyCommand on
                // FeatureNameVisible rather than writing the field, and the option is disabled
                // while the toy is locked. It is shown only for point-reducible callouts.
                if (_featureNameVisibleProperty == null)
                {
                    _featureNameVisibleProperty = new BoolValue(() => PropertyStrings.ShowName, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => FeatureNameVisible,
                        CommandWhenChanged = val =>
                            new SetViewModelPropertyCommand(Facade,
                                this.GetPropOrField(nameof(FeatureNameVisible)),
                                new List<Toy>() { Toy }, vm => this, val),
                        EnabledCheck = () => !Toy.Locked,
                        VisibilityCheck = () => CalloutVm is PointReducibleCalloutViewModel
                    };
                }

                return _featureNameVisibleProperty;
            }
        }

        /// <summary>
        /// Copies only the name-visibility flag, taking the source property's BuildingValue.
        /// </summary>
        public virtual void CopyVisValuesFromSourceCallout(PointReducibleCalloutViewModel sourceVm)
        {
            FeatureNameVisible = sourceVm.FeatureNameVisibleProperty.BuildingValue;
        }

        private SelectableValue<CalloutExpansionState> _expansionStateDisplay;
        [Property(Group.None, true, 20, PreferedTemplate = "SelectableValueLabelLeft")]
        public SelectableValue<CalloutExpansionState> ExpansionStateDisplay
        {
            get
            {
                // Options come from the expansion states available for the current data, and the
                // control hides when fewer than two exist. A user change issues a
                // SetCalloutExpansionStateCommand for this callout with the new selection instead
                // of setting _expansionState here.
                if (_expansionStateDisplay == null)
                {
                    _expansionStateDisplay = new SelectableValue<CalloutExpansionState>(false,
                            () => CalloutToyViewModelBase.AllExpansionStatesAvailable(DataVM),
                            () => _expansionState,
                            () => PropertyStrings.Expansion_State,
                            DisplayPropertyTooltip.None,
                            null,
                            opt => EnumHelper.GetLocalizationKey(opt).Translate())
                        {
                            EnabledCheck = () => !Toy.Locked
                        };

                    _expansionStateDisplay.VisibilityCheck = () => 
                        CalloutToyViewModelBase.AllExpansionStatesAvailable(DataVM).Count() > 1;

                    _expansionStateDisplay.OnUserChanged = () =>
                        new SetCalloutExpansionStateCommand(Facade, ( (DrawingCallout) Toy ).Yield(), _expansionStateDisplay.CurrentSelection );
                }

                return _expansionStateDisplay;
            }
        }

        public override DisplayProperties.LengthValue WidthValue
        {
            get
            {
                // Width and height are shown but always disabled, so the callout's size cannot be
                // edited through these values.
                if (_widthValue == null)
                {
                    _widthValue = GetWidthValue();
                    _widthValue.EnabledCheck = () => false;
                }
                return _widthValue;
            }
        }

        public override DisplayProperties.LengthValue HeightValue
        {
            get
            {
                if (_heightValue == null)
                {
                    _heightValue = GetHeightValue();
                    _heightValue.EnabledCheck = () => false;
                }
                return _heightValue;
            }
        }
        
        #region Position And Size

        /// <summary>
        /// Moving or resizing the callout changes its closest attach point, so the callout anchor
        /// is recomputed before the base handles the change.
        /// </summary>
        public override void OnPositionChanged()
        {
            UpdateCalloutAnchor();
            base.OnPositionChanged();
        }

        public override void OnSizeChanged()
        {
            UpdateCalloutAnchor();
            base.OnSizeChanged();
        }

        #endregion Position And Size

        #region OnLoaded OnUnloaded

        public override void OnLoadedToView(bool readOnly)
        {

            // Without a graphical view nothing is computed or subscribed. A null graphics anchor
            // means no anchor has been computed yet, so both anchors are computed here while
            // keeping the cached 3D anchor. Regional-value data created in a sample first gets
            // fresh callout info.
            if (GraphicalViewToyViewModel != null)
            {
                if (_graphicsAnchor == null)
                {
                    // Create a new callout information.
                    if (DataVM is CalloutRegionalValueToyViewModel &&
                        ( (CalloutRegionalValueToyViewModel) DataVM ).RegionalToy.CreatedInSample)
                    {
                        ( (CalloutRegionalValueToyViewModel) DataVM ).SetNewCalloutInfo();
                    }

                    SetAnchors(false);
                }

                // Read-only loads skip subscribing, and OnUnloadedFromView only unsubscribes for
                // non-read-only unloads, so the two stay paired.
                if (!readOnly)
                {
                    GraphicalViewToyViewModel.OnGraphicViewChanged += OnGraphicViewChanged;
                    GraphicalViewToyViewModel.PositionOrSizeChanged += GraphicsPositionOrSizeChanged;
                }
            }
        }

        /// <summary>
        /// The graphics anchor is stored relative to the view, so a moved or resized view only
        /// needs the callout anchor recomputed plus a notification for the derived GraphicsAnchor.
        /// </summary>
        private void GraphicsPositionOrSizeChanged(object sender, EventArgs e)
        {
            UpdateCalloutAnchor();
            RaisePropertyChanged(nameof(GraphicsAnchor));
        }

        /// <summary>
        /// A change in what the view shows can move the projected anchor, so both anchors are
        /// recomputed from the cached 3D anchor.
        /// </summary>
        private void OnGraphicViewChanged(object sender, EventArgs e)
        {
            SetAnchors(false);
        }

        public override void OnUnloadedFromView(bool readOnly)
        {
            if (!readOnly)
            {
                UnsubscribeFromGraphicsEvents();
            }
        }

        public override void OnDeleted()
        {
            UnsubscribeFromGraphicsEvents();
            base.OnDeleted();
        }

        /// <summary>
        /// The view is looked up again through the anchor item, so handlers are removed only if
        /// that view can still be found.
        /// </summary>
        private void UnsubscribeFromGraphicsEvents()
        {
            if (GraphicalViewToyViewModel != null)
            {
                GraphicalViewToyViewModel.OnGraphicViewChanged -= OnGraphicViewChanged;
                GraphicalViewToyViewModel.PositionOrSizeChanged -= GraphicsPositionOrSizeChanged;
            }
        }

        #endregion OnLoaded OnUnloaded

        #endregion

        #region Menu Operations

        private ButtonValue _repositionCalloutDisplay;

        [Property(Group.None, true, 100, "ButtonNoLabel")]
        public ButtonValue RepositionCalloutDisplay
        {
            get
            {
                if (_repositionCalloutDisplay == null)
                {
                    // Clicking starts a prompt workflow with one
                    // RepositionDrawingCalloutAnchorStep for this callout and returns null instead
                    // of a command. The button shows only for point-reducible callouts whose
                    // anchor can be positioned, and it is disabled while the toy is locked.
                    _repositionCalloutDisplay = new ButtonValue(
                            () => Strings.RepositionAnchor,
                            () => Strings.RepositionAnchor,
                            DisplayPropertyTooltip.None,
                            DisplayProperties.HorizontalAlignment.Center)
                    {
                        Data = () => Toy.Yield(),
                        OnUserClicked = () =>
                        {

                            var step = new RepositionDrawingCalloutAnchorStep(Facade,
                                _repositionCalloutDisplay.Data().OfType<DrawingCallout>().ToList());

                            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade,
                                step.Yield(),
                                () => Strings.RepositionAnchor));
                            return null;
                        },
                        VisibilityCheck = () => CalloutVm is PointReducibleCalloutViewModel && 
                                       RepositionCalloutAnchorCommand.CanAnchorBePositionedOnCallout(Facade, CalloutVm.Toy),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                
                return _repositionCalloutDisplay;
            }
        }

        public override HashSet<Type> GetMenuItems()
        {
            HashSet<Type> items = base.GetMenuItems();
            // Adds the reposition action to the base menu set; the HashSet absorbs a duplicate.
            items.Add(typeof(RepositionDrawingCalloutAnchorUserAction));
            return items;
        }

        #endregion

        #region Anchor Calculations

        /// <summary>
        /// Callout-side attach point, recomputed by UpdateCalloutAnchor from the graphics anchor.
        /// </summary>
        private NVector2D _calloutAnchor;
        /// <summary>
        /// Graphics-side anchor stored relative to the graphical view's top-left and untransformed;
        /// null until first computed.
        /// </summary>
        private NVector2D _graphicsAnchor;
        private bool _anchorVisible;

        private CalloutExpansionState _expansionState;

        public NVector2D CalloutAnchor
        {
            get => _calloutAnchor;
            set
            {
                _calloutAnchor = value;
                RaisePropertyChanged(nameof(CalloutAnchor));
            }
        }

        public NVector2D GraphicsAnchor
        {
            // Getter and setter work in different spaces. The getter adds the view's Left and Top
            // and then transforms, so (20, 30) on a view at (100, 50) becomes (120, 80) before
            // TransformPoint. It returns null without an anchor or a view, while the setter stores
            // its value unchanged as the relative anchor.
            get
            {
                // Relative To TVM
                if (_graphicsAnchor != null)
                {
                    // Transform
                    return GraphicalViewToyViewModel?.TransformPoint(
                        new NVector2D(GraphicalViewToyViewModel.Left + _graphicsAnchor.x,
                            GraphicalViewToyViewModel.Top + _graphicsAnchor.y));
                }

                return null;
            }
            set
            {
                _graphicsAnchor = value;
                RaisePropertyChanged(nameof( GraphicsAnchor ));
            }
        }

        public bool AnchorVisible
        {
            get => _anchorVisible;
            // Raises no change notification; UpdateGraphicsAnchor raises AnchorVisible itself.
            set
            {
                _anchorVisible = value;
            }
        }

        public CalloutExpansionState ExpansionState
        {
            get => _expansionState;
            set
            {
                // Equal values return early, so no redundant notification is raised.
                if (value == _expansionState)
                {
                    return;
                }

                _expansionState = value;
                RaisePropertyChanged(nameof(ExpansionState));
            }
        }


        /// <summary>
        /// Recomputed on every access. The is var pattern always matches, so this only tests
        /// whether the filter reached through the view, its pane view model and its pane is null.
        /// With no filter or no callout info the list is empty, which UpdateGraphicsAnchor treats
        /// as a hidden anchor.
        /// </summary>
        private List<ICalloutProvider> GetVisiblePotentialTargets => 
            GraphicalViewToyViewModel?.GraphicsPaneViewModel?.GraphicsPane?.GetObjectFilter() is var filter && filter == null ? 
                new List<ICalloutProvider>() : 
                DataVM?.CalloutInfo?.TargetOptions(filter) ?? new List<ICalloutProvider>();

        /// <summary>
        /// Compute the anchor location and attachment point. Relative to Parent.
        /// Can update the call out anchor and/or graphics anchor and also 
        /// recomputes the callout anchor if the Graphics Anchor is updated.
        /// </summary>
        public void SetAnchors(bool invalidateAnchorCache = true)
        {
            // The graphics anchor is updated first because the callout anchor is derived from it;
            // passing false reuses the cached 3D anchor.
            if (invalidateAnchorCache) InvalidateAnchorCache();
            UpdateGraphicsAnchor();
            UpdateCalloutAnchor();
        }

        private void UpdateCalloutAnchor()
        {
            // Uses the transformed GraphicsAnchor; without an anchor or a view the callout anchor
            // keeps its previous value.
            if (GraphicsAnchor != null)
            {
                CalloutAnchor = GetCalloutAttachPoint(GraphicsAnchor);
                RaisePropertyChanged(nameof( CalloutAnchor ));
            }
        } 
        
        private void UpdateGraphicsAnchor()
        {
            // With no targets, _graphicsAnchor keeps its previous value and is only hidden.
            if (!GetVisiblePotentialTargets.Any())
            {
                AnchorVisible = false;
            }
            // Do we have a Graphical View
            else if (GraphicalViewToyViewModel != null)
            {
                // Anchor can be NULL if the callout is to the current item (trying to create a callout 
                // to itself results in a NULL Anchor, because it would not make sense to do so).
                var testAnchor = GraphicalViewToyViewModel.GetAnchorPoint(GetAnchor());
                if (testAnchor != null)
                {
                    _graphicsAnchor = testAnchor;
                    // If we found an anchor point, verify that it actually attaches to the
                    // graphical view (sheet or other callout) size wise. e.g. the location can
                    // always be found, even if that location is far away.
                    AnchorVisible = _graphicsAnchor.x >= 0 && _graphicsAnchor.x <= GraphicalViewToyViewModel.Width &&
                                    _graphicsAnchor.y >= 0 && _graphicsAnchor.y <= GraphicalViewToyViewModel.Height;
                }
                else
                {
                    AnchorVisible = false;
                }
            }
            else
            {
                // No view or ToyViewModel to attach to, then no to show the anchor. 
                AnchorVisible = false;
            }
            
            // Both notifications fire on every path, including the hidden cases.
            RaisePropertyChanged(nameof( GraphicsAnchor ));
            RaisePropertyChanged(nameof( AnchorVisible ));
        }

        /// <summary>
        /// Return the closest point on our rectangle boundary to the specified location.
        /// </summary>
        private NVector2D GetCalloutAttachPoint(NVector2D graphicsAnchor)
        {

            // Need to get relative to Callout coordinate. TVM relative to TVM Coordinate doesn't line up. 
            NVector2D anchorPoint = new NRectangle(new NVector2D(Left, Top), new NFreeVector2D(Width, Height))
                .FindClosestVertex(new NVector2D(graphicsAnchor.x, graphicsAnchor.y), true, false);
            
            // The rectangle uses the callout's untransformed Left, Top, Width and Height. When no
            // vertex is found the untransformed top-left corner is returned; otherwise the found
            // point goes through TransformPoint.
            if( anchorPoint == null )
            {
                return new NVector2D( Left, Top );
            }
            
            return TransformPoint(anchorPoint);
        }

        #endregion

        #region Facade

        public override void InitializePositionAndSize()
        {
            // The CalloutAnchor is a member of the View Model, not the Object Model, so it isn't persisted. In Wrap
            // operations this means it will be computed during a wrap. We could detect
            // if this is a Wrap operation, and that it's a Scene with Graphics pane,
            // but for now we will go all out out. In batch mode, there can be two wraps (one for template one for the
            // drawing), this results in recomputing the position. Only perform this if there is a valid rendering pane
            // when using Unit Tests.
            if( !Globals.InUnitTest && GraphicalViewToyViewModel != null )
            {
                // Clears FirstWrap before positioning. This is skipped under unit tests and
                // whenever no graphical view exists, which SetRelativePosition's else branch
                // relies on.
                FirstWrap = false;
                SetRelativePosition();
            }
        }
        

        public void SetRelativePosition()
        {
            // Without callout data, positioning is deferred. If the items toy is a
            // MetrologyBuildingToy, a callback reruns this method once that toy is wrapped;
            // otherwise nothing happens.
            if (CalloutVm == null)
            {
                if ((Toy as DrawingItemWithToy)?.GetItemsToy() is MetrologyBuildingToy toy)
                {
                    Facade.ViewModelManager.OnToyWrapped(toy, toyVm => SetRelativePosition());
                }
            }
            else
            {
                // Relative fractions are scaled by the view's size and offset by its position, so
                // ViewRelativeTop 0.25 on a view 400 high at Top 100 gives Top 200.
                // GraphicalViewToyViewModel must be non-null here.
                Top = CalloutVm.ViewRelativeTop * GraphicalViewToyViewModel.Height + GraphicalViewToyViewModel.Top;
                Left = CalloutVm.ViewRelativeLeft * GraphicalViewToyViewModel.Width + GraphicalViewToyViewModel.Left;
            }
        }

        public override DrawingItemCopyContainer MakeCopyContainerForPaste()
        {
            DrawingCalloutCopyContainer container = new DrawingCalloutCopyContainer();

            DrawingCallout callout = new DrawingCallout {Name = Toy.Name};

            DrawingCallout oldCallout = (DrawingCallout) Toy;

            // Activator picks the runtime type's constructor that accepts this instance, so
            // subclasses are copied as their own type; the copy then receives the new name-only
            // callout toy.
            container.ViewModel = Activator.CreateInstance(GetType(), this) as DrawingCalloutToyViewModel;
            container.ViewModel.Toy = callout;

            // The anchor item and data toy come from the original callout, and the graphics anchor
            // is passed in its stored relative form rather than the transformed value.
            container.DrawingItemForAnchor = oldCallout.GetDrawingItemForAnchor();
            container.DataToy = oldCallout.GetCalloutToy();


            container.Toy = callout;
            container.ExpansionState = ExpansionState;
            container.FeatureNameShown = FeatureNameVisible;
            container.ZIndex = ZIndex;
            container.GraphicsAnchor = _graphicsAnchor;

            return container;
        }

        #endregion
    }

    /// <summary>
    /// Carries the callout-specific settings for a paste alongside the copied view model and toy.
    /// </summary>
    public class DrawingCalloutCopyContainer : DrawingItemWithToyCopyContainer
    {
        public CalloutExpansionState ExpansionState { get; set; }
        public DrawingItemBase DrawingItemForAnchor { get; set; }

        public bool FeatureNameShown { get; set; }

        public int ZIndex { get; set; }

        public NVector2D GraphicsAnchor { get; set; }
    }
}
