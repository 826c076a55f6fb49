/*
 * Builds a version label from a version string plus the localization key of the GD&T profile's
 * current evaluation method. It stays current by watching the profile's property changes until
 * disposed.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;

namespace UI.Navigation.ViewModels
{
    public class ApplicationVersionInfoViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private readonly string _inspireVersion;
        private readonly IGDTProfile _gdtAnalysisSettings;
        private readonly IDisposable _onGDTAnalysisChanged;

        public ApplicationVersionInfoViewModel(string inspireVersion, IGDTProfile gdtAnalysisSettings)
        {
            _inspireVersion = inspireVersion;
            _gdtAnalysisSettings = gdtAnalysisSettings;
            // Only changes to GDTEvaluationMethod re-raise Version. The subscription is kept so
            // that Dispose can detach it from the profile.
            _onGDTAnalysisChanged = gdtAnalysisSettings.ObservePropertyChanged()
                .Where(evt => evt.EventArgs.PropertyName == nameof(IGDTProfile.GDTEvaluationMethod))
                .Subscribe(_ => OnPropertyChanged(nameof(Version)));
        }

        public string Version =>
            _inspireVersion + " (" + _gdtAnalysisSettings.GDTEvaluationMethod.GetLocalizationKey() + ")";

        public void Dispose()
        {
            // Without this the profile keeps raising Version changes on this instance.
            _onGDTAnalysisChanged.Dispose();
        }
    }
}
