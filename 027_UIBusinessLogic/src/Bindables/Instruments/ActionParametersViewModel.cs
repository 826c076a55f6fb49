using System.Collections.Generic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ActionParametersViewModel : RefreshableVmBase
    {
        private bool _isVisible = true;
        private readonly List<System.IDisposable> _observers;
        public List<IDisplayProperty> DisplayProperties { get; }
        
        public ActionParametersViewModel(List<IDisplayProperty> displayProperties, List<System.IDisposable> observers)
        {


            // The observers are owned by this view model and disposed with it.
            _observers = observers;
            DisplayProperties = displayProperties;
        }
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // Child properties are refreshed as well, since they are not marked Refreshable.
            DisplayProperties.ForEach(p => p.ProcessorRefresh());
        }

        protected override void OnDispose()
        {
            _observers.ForEach(o => o.Dispose());
            base.OnDispose();
        }
        /// <summary>
        /// Determines whether the ItemsListView control is visible.
        /// Uses a backing field instead of <see cref="Prism.Mvvm.BindableBase.SetProperty{T}(ref T, T, string)"/>
        /// to ensure RaisePropertyChanged is always invoked, even for `false => false` assignments.
        /// This is required for WPF to collapse the item list after the VisibilityIndicatorControl
        /// was toggled while the item list was showing, as close tracking is released on indicator clicks.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                RaisePropertyChanged();
            }
        }
    }
}
