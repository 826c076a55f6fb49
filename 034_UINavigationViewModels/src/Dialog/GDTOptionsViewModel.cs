/*
 * Edits GD&T options, namely the profile's evaluation method and the shared setting for extracting
 * GD&T from CAD. The ChangeTracker records both properties so that OnCancel can restore them. The
 * checkbox writes straight to the shared settings, so its change takes effect at once, and Cancel
 * depends on the tracker to undo it. OnDispose releases the tracker.
 */
using GARSALIA.GDT;
using Prism.Commands;
using System.Collections.Generic;
using System.Windows.Input;
using UI.BusinessLogic;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels.Dialog
{
    public class GDTOptionsViewModel : ViewModelBase
    {
        private readonly ChangeTracker _changeTracker;
        public IGDTProfile Settings { get; }

        [Refreshable]
        public BoolValue EnableGDTExtractDisplay { get; }
        public bool ShowDefaultSettings { get; }

        /// <summary>
        /// The evaluation methods the list offers: those with a localized label.
        /// </summary>
        public List<GDTEvaluationMethods> EvaluationMethods { get; } = Enum.GetValues<GDTEvaluationMethods>()
            .Where(m => !string.IsNullOrEmpty(m.GetLocalizationKey())).ToList();

        /// <summary>
        /// Names an evaluation method of the list by its localized label.
        /// </summary>
        public Func<object, string> EvaluationMethodName => o => ((GDTEvaluationMethods)o).GetLocalizationKey();

        public GDTOptionsViewModel(IGDTProfile profile, bool showDefaultSettings)
            : base(true, true, true, true)
        {
            Settings = profile;
            ShowDefaultSettings = showDefaultSettings;

            _changeTracker = new ChangeTracker();
            // Only the named properties are tracked. A new editable setting must be registered
            // here, or Cancel will not revert it.
            _changeTracker.RegisterForChanges(Settings, new List<string> { nameof(Settings.GDTEvaluationMethod) });
            _changeTracker.RegisterForChanges(OverwriteSettingsProfile<GDTSettings>.Instance, new List<string> { nameof(GDTSettings.EnableGDTExtract) });

            EnableGDTExtractDisplay = new BoolValue(() => PropertyStrings.ExtractGdtFromCAD)
            {
                DataSource = () => OverwriteSettingsProfile<GDTSettings>.Instance.EnableGDTExtract,
                OnUserChanged = () =>
                {
                    // Writes through to the shared settings instance at once, not on OK.
                    OverwriteSettingsProfile<GDTSettings>.Instance.EnableGDTExtract = EnableGDTExtractDisplay.BuildingValue;    
                    return null;
                }
            };
        }

        public void OnCancel()
        {
            _changeTracker.ResetChanges();
        }

        protected override void OnDispose()
        {
            // Releases the tracker before the base disposal runs.
            _changeTracker.Dispose();
            base.OnDispose();
        }

        public static ICommand OnShowDefaultUnitsView
        {
            get
            {
                // Each access builds a new command that opens a fresh dialog of default GD&T
                // options.
                return new AsyncDelegateCommand(async _ => await new DefaultGdtOptionsViewModel().Show());
            }
        }
    }
}
