/*
 * Lets a play toy switch the main graphics view to one of seven preset viewpoints or to one of the
 * facade's saved camera views. The choices are shown through a SelectableValue whose list is
 * rebuilt from BuildListOfAvailableViewpoints on every refresh, and the chosen entry lives in
 * _selectedViewpoint, which is serialized with the toy. A subscription to the facade's saved-view
 * collection keeps the list current and clears the selection when its saved view disappears. The
 * subscription is dropped on delete and taken again on restore. GetPlay applies the view directly
 * rather than returning a command.
 */
namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

using Helpers;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Graphics;
using System.Reactive.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Localization;
using UI.BusinessLogic.Mapping;

[Blur("PlaySetViewpointViewModel", 0)]
public class PlaySetViewpointViewModel : PlayToyViewModel<PlaySetViewpoint>
{
    /// <summary>
    /// Subscription to saved-view changes; while it is non-null, SubscribeToCameraViews does
    /// nothing, so at most one subscription exists.
    /// </summary>
    private IDisposable? _facadeViewpointsToken;
    /// <summary>
    /// Built in CommonInit, so it is null until the first constructor or OnFacadeAssigned has run.
    /// </summary>
    private SelectableValue<ViewpointForSelection>? _viewpointOptions;
    /// <summary>
    /// Null means no viewpoint is chosen, for example after its saved view was removed; GetPlay
    /// then shows an error toast.
    /// </summary>
    private ViewpointForSelection? _selectedViewpoint;

    public PlaySetViewpointViewModel(PlaySetViewpoint toy, IFacade facade) : base(toy, facade)
    {
        // CommonInit runs while _selectedViewpoint is still null, so it first picks the head of
        // the list; the assignment below then replaces it with an equal Top preset.
        CommonInit();

        _selectedViewpoint = new ViewpointForSelection()
        {
            IsPresetView = true,
            PresetView = PresetView.Viewpoint_Top
        };
    }

    protected PlaySetViewpointViewModel(BlurSerializer s) : base(s)
    {
        // Read order must mirror Serialize: the base data first, then this object.
        _selectedViewpoint = (ViewpointForSelection)s.ReadObject()!;
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        
        // A deserialized instance builds its options and subscription here, because both read from
        // Facade.
        CommonInit();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_selectedViewpoint);
    }

    private void CommonInit()
    {
        // The options list and the current value are read through lambdas, so each refresh sees
        // the current facade views and the current field.
        _viewpointOptions = new SelectableValue<ViewpointForSelection>(
            true,
            () => BuildListOfAvailableViewpoints(Facade),
            () => _selectedViewpoint,
            () => PropertyStrings.Viewpoints)
        {
            NamerFunc = (ViewpointForSelection selection) => selection.Name,
            OnUserChanged = () => GetSetViewpointCommand(_viewpointOptions!.CurrentSelection)
        };

        if (_selectedViewpoint == null)
        {
            // The first entry is always the Top preset, because BuildListOfAvailableViewpoints
            // adds the presets before any saved views.
            _selectedViewpoint = _viewpointOptions.AvailableOptionsList.First();
            _viewpointOptions.ProcessorRefresh();
        }

        SubscribeToCameraViews();
    }

    public SetViewModelPropertyCommand GetSetViewpointCommand(ViewpointForSelection newValue)
    {
        // The field is addressed by name, and the lambda resolves which toy view model the command
        // writes to.
        return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_selectedViewpoint)), Toy,
            toyVm => toyVm as PlaySetViewpointViewModel, newValue);
    }

    private void SubscribeToCameraViews()
    {
        if (_facadeViewpointsToken != null)
        {
            return;
        }
        
        _facadeViewpointsToken = Facade.SavedCameraViews.ObserveCollectionChanged().Subscribe(_ =>
        {
            // We need to rebuild the available viewpoints whenever the underlying viewpoint collection is updated
            ViewpointOptions.ProcessorRefresh();

            // If the current viewpoint is removed from facade, then set viewpoint to null.
            if (!ViewpointOptions.AvailableOptionsList.Contains(_selectedViewpoint))
            {
                _selectedViewpoint = null;
            }
        });
    }

    /// <summary>
    /// The subscription must be released here; otherwise deleted toys would keep reacting to
    /// changes in the saved views.
    /// </summary>
    public override void OnDeleted()
    {
        _facadeViewpointsToken!.Dispose();
        _facadeViewpointsToken = null;

        base.OnDeleted();
    }

    public override void OnRestored()
    {
        base.OnRestored();

        // Restoring re-subscribes, since OnDeleted cleared the token.
        SubscribeToCameraViews();
    }

    protected override ICommandBase? GetPlay()
    {
        if (_selectedViewpoint == null)
        {
            var payload = new ShowToastPayload(PropertyStrings.ViewpointNotFound, ToastSeverity.Error);
            Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
            return null;
        }

        if (_selectedViewpoint.IsPresetView)
        {
            // The view is changed immediately through the graphics pane, and null is returned
            // below, so no command is handed back to the caller.
            Facade.MainGraphicsViewModel.GraphicsPaneViewModel.SetPresetView.Execute(_selectedViewpoint.PresetView);
        }
        else
        {
            Facade.MainGraphicsViewModel.GraphicsPaneViewModel.SetCustomViewCommand.Execute(_selectedViewpoint.SavedView);
        }
        
        return null;
    }

    /// <summary>
    /// One selectable viewpoint: a preset when IsPresetView is true, otherwise a reference to a
    /// saved camera view.
    /// </summary>
    [Blur("ViewpointForSelection", 0)]
    public class ViewpointForSelection : IBlurSerializable
    {
        public bool IsPresetView { get; set; }
        public PresetView PresetView { get; set; }
        public ISavedCameraView? SavedView { get; set; }

        public string Name
        {
            get
            {
                // For saved views, Name assumes SavedView is set.
                if (!IsPresetView)
                {
                    return SavedView!.Name;
                }

                // Presets return their enum localization key as the display name.
                return EnumHelper.GetLocalizationKey(PresetView);
            }
        }

        public ViewpointForSelection()
        {
        }

        /// <summary>
        /// Writes all three fields in the same order the deserializing constructor reads them.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(IsPresetView);
            s.Write(PresetView);
            s.Write(SavedView);
        }

        protected ViewpointForSelection(BlurSerializer s)
        {
            IsPresetView = s.ReadBool();
            PresetView = s.Read<PresetView>();
            SavedView = (ISavedCameraView?)s.ReadObject();
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as ViewpointForSelection);
        }

        /// <summary>
        /// Value equality lets a fresh entry from a rebuilt list match the stored selection, while
        /// saved views still match only when they are the same instance. For example, a stored
        /// {preset, Top} equals a newly built {preset, Top}.
        /// </summary>
        public bool Equals(ViewpointForSelection? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (IsPresetView == other.IsPresetView
                && PresetView == other.PresetView
                && ReferenceEquals(SavedView, other.SavedView));
        }

        public override int GetHashCode()
        {
            // Each factor comes from a field compared in Equals, so equal entries always get equal
            // hashes.
            var hash = IsPresetView.GetHashCode() * PresetView.GetHashCode();

            if (SavedView != null)
            {
                hash *= SavedView.GetHashCode();
            }

            return hash;
        }

        public static bool operator ==(ViewpointForSelection? lhs, ViewpointForSelection? rhs)
        {
            // Two nulls are equal; a null and a non-null are not. Otherwise Equals decides.
            if (lhs is null)
            {
                if (rhs is null)
                {
                    return true;
                }
                return false;
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(ViewpointForSelection? lhs, ViewpointForSelection? rhs)
        {
            return !(lhs == rhs);
        }
    }

    [Property(Order = 40, PreferedTemplate = "SelectableValueLabelLeft")]
    public SelectableValue<ViewpointForSelection> ViewpointOptions
    {
        get => _viewpointOptions!;
    }

    /// <summary>
    /// Builds the seven presets in a fixed order, followed by one entry per saved camera view in
    /// the facade's enumeration order.
    /// </summary>
    public static List<ViewpointForSelection> BuildListOfAvailableViewpoints(IFacade facade)
    {
        // Make a new list each time becaues the custom ones might have changed.

        var viewpointOptions = new List<ViewpointForSelection>()
        {
            new ViewpointForSelection() { IsPresetView = true, PresetView = PresetView.Viewpoint_Top },
            new ViewpointForSelection() { IsPresetView = true, PresetView = PresetView.Viewpoint_Back },
            new ViewpointForSelection() { IsPresetView = true, PresetView = PresetView.Viewpoint_Right },
            new ViewpointForSelection() { IsPresetView = true, PresetView = PresetView.Viewpoint_Left },
            new ViewpointForSelection() { IsPresetView = true, PresetView = PresetView.Viewpoint_Front },
            new ViewpointForSelection() { IsPresetView = true, PresetView = PresetView.Viewpoint_Bottom },
            new ViewpointForSelection() { IsPresetView = true, PresetView = PresetView.Viewpoint_Iso },
        };

        foreach (var savedView in facade.SavedCameraViews)
        {
            viewpointOptions.Add(new ViewpointForSelection()
            {
                IsPresetView = false,
                SavedView = savedView
            });
        }

        return viewpointOptions;
    }
}
