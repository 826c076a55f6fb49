/*
 * Wraps another toy view model so it can carry its own visibility, selectability and validity,
 * while it reads name, icon, adornment, toy, facade and computing state from the wrapped model.
 * Lifecycle, menu and serialization calls are passed on to the wrapped model. The three local
 * flags raise a property change only when their value actually changes. Setting Facade or calling
 * SetToy has no effect, and the name is never editable.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Instruments;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Composition;
using System.Windows.Input;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Settings.Instruments;
using UI.Injection;

namespace UI.BusinessLogic.Models
{
    public partial class ToyViewModelWrapper : RefreshableVmBase, IToyViewModel
    {
        /// <summary>
        /// Forwarded members read through this, so a null value would make them throw.
        /// </summary>
        public IToyViewModel TargetToyViewModel { get; }

        /// <summary>
        /// Starts at the enum's default value until it is set, and is not copied from the wrapped
        /// model's visibility.
        /// </summary>
        private VisibilityState _visibilityState;
        /// <summary>
        /// New wrappers are selectable and valid until told otherwise; neither flag is taken from
        /// the wrapped model.
        /// </summary>
        private bool _isSelectable = true;
        private bool _isValid = true;

        public ToyViewModelWrapper(IToyViewModel tVmToWrap)
        {
            TargetToyViewModel = tVmToWrap;
        }

        public bool LockedByUser => TargetToyViewModel.LockedByUser;

        public VisibilityState VisibilityState
        {
            get => _visibilityState;
            set
            {
                // An equal value returns early, so setting the same value raises no
                // PropertyChanged.
                if (value == _visibilityState) return;
                _visibilityState = value;
                RaisePropertyChanged();
            }
        }

        public bool IsSelectable
        {
            get => _isSelectable;
            set
            {
                if (value == _isSelectable) return;
                _isSelectable = value;
                RaisePropertyChanged();
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (value == _isValid) return;
                _isValid = value;
                RaisePropertyChanged();
            }
        }

        public Toy GetToy()
        {
            return TargetToyViewModel.GetToy();
        }

        /// <summary>
        /// The setter discards its value, so the facade always comes from the wrapped model.
        /// </summary>
        public IFacade Facade { get => TargetToyViewModel.Facade; set { } }

        public string IconResource => TargetToyViewModel.IconResource;
        public ITextValue Name => TargetToyViewModel.Name;
        public string AdornmentToolTip => TargetToyViewModel.AdornmentToolTip;
        public AdornmentIcon AdornmentIcon => TargetToyViewModel.AdornmentIcon;

        public ICommand OnAdornmentClick => TargetToyViewModel.OnAdornmentClick;
        public bool IsAdormentClickEnabled => TargetToyViewModel.IsAdormentClickEnabled;

        public HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {
            return TargetToyViewModel.GraphicItemsIAffect();
        }

        public bool IsComputing
        {
            get => TargetToyViewModel.IsComputing;
            // Writes through to the wrapped model, so both report the same computing state.
            set => TargetToyViewModel.IsComputing = value;
        }

        public bool IsFrozen { get; }

        public EventManager<ToyVmEvent> EventManager { get; }
        public bool NameChangedByUser { get; set; }
        public bool IsNameEditable()
        {
            return false;
        }

        public bool IsGraphicallyHighlighted { get; set; }
        public bool IsGraphicalContext { get; set; }
        public bool IsGraphicallySelected { get; set; }
        public void OnViewModelCreatedWithinPrompt(bool a)
        {
        }

        public void SetToy(Toy toy)
        {
        }

        // Lifecycle, menu and serialization calls go to the wrapped model.
        public void OnDeleted() => TargetToyViewModel.OnDeleted();
        public void OnRestored() => TargetToyViewModel.OnRestored();
        public void OnFacadeAssigned() => TargetToyViewModel.OnFacadeAssigned();
        public void OnProjectFileProtectionToggled() => TargetToyViewModel.OnProjectFileProtectionToggled();
        public HashSet<Type> GetMenuItems() => TargetToyViewModel.GetMenuItems();
        public void AddToMainGraphicsFilterIfAppropriate() => TargetToyViewModel.AddToMainGraphicsFilterIfAppropriate();
        public void Serialize(BlurSerializer s) => TargetToyViewModel.Serialize(s);
    }
}
