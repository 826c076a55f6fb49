/*
 * Exposes four RMS sampling settings of the current ApplicationSettings as bindable values: a
 * show-RMS switch, the warning and rejection tolerance lengths, and a switch to reject
 * measurements outside tolerance. Each value reads its state from Settings through DataSource and
 * writes back in OnUserChanged. The two switches store the new value directly and return no
 * command. The two lengths return a SetPropertyAndReorderCollectionCommand built over both
 * tolerance properties. The reject switch is enabled only while ShowRMS is on.
 */
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels.Dialog;

public class SamplingRmsOptions : RefreshableVmBase
{
    private readonly IFacade _facade;

    /// <summary>
    /// Evaluated on every access, so each delegate below reads whatever Instance returns when it
    /// runs, not the instance present at construction.
    /// </summary>
    public ApplicationSettings Settings => OverwriteSettingsProfile<ApplicationSettings>.Instance;

    public SamplingRmsOptions(IFacade facade)
    {
        _facade = facade;

        ShowRMS = new BoolValue(()=> Strings.Show )
        {
            DataSource = () => Settings.ShowRMS,
            OnUserChanged = () =>
            {
                // Stored before ProcessorRefresh so that a refresh reading Settings, such as the
                // reject switch's EnabledCheck, sees the new value.
                Settings.ShowRMS = ShowRMS.BuildingValue;
                ProcessorRefresh();
                // A default result means no command is returned, because the change is already
                // applied.
                return default;
            }
        };

        SamplingRMSWarning = new LengthValue(() => _facade, () => Strings.Warning)
        {
            DataSource = () => Settings.MeasurementRmsWarningTolerance,
            OnUserChanged = () =>
            {
                var measurementRmsWarningTolerance = Settings.GetPropOrField(nameof(ApplicationSettings.MeasurementRmsWarningTolerance));
                var measurementRmsRejectionTolerance = Settings.GetPropOrField(nameof(ApplicationSettings.MeasurementRmsRejectionTolerance));
                
                // The edited warning property is the target, and both tolerance properties are
                // passed together so the command handles the pair; the rejection editor builds the
                // same list with its own target.
                return new SetPropertyAndReorderCollectionCommand(_facade, SamplingRMSWarning.BuildingValue,
                    measurementRmsWarningTolerance,
                    new List<IPropFieldEx>() { measurementRmsWarningTolerance, measurementRmsRejectionTolerance },
                    Settings);
            },
            MinValue = 0f,
        };

        SamplingRMSTolerance = new LengthValue(() => _facade, () => Strings.Tolerance)
        {
            DataSource = () => Settings.MeasurementRmsRejectionTolerance,
            OnUserChanged = () =>
            {
                var measurementRmsWarningTolerance = Settings.GetPropOrField(nameof(ApplicationSettings.MeasurementRmsWarningTolerance));
                var measurementRmsRejectionTolerance = Settings.GetPropOrField(nameof(ApplicationSettings.MeasurementRmsRejectionTolerance));

                return new SetPropertyAndReorderCollectionCommand(_facade, SamplingRMSTolerance.BuildingValue,
                    measurementRmsRejectionTolerance,
                    new List<IPropFieldEx>() { measurementRmsWarningTolerance, measurementRmsRejectionTolerance },
                    Settings);
            },
            MinValue = 0f,
        };

        RejectMeasurementsOutsideOfTolerance = new BoolValue(()=> PropertyStrings.When_out_of_RMS_sampling_tolerance )
        {
            DataSource = () => Settings.RejectMeasurementIfOutsideRmsTolerance,
            OnUserChanged = () =>
            {
                // Written directly with no refresh; no other value in this class reads this
                // setting.
                Settings.RejectMeasurementIfOutsideRmsTolerance = RejectMeasurementsOutsideOfTolerance.BuildingValue;
                return default;
            },
            EnabledCheck = () => Settings.ShowRMS
        };
    }
    
    [Refreshable]
    public BoolValue ShowRMS { get;}
    [Refreshable]
    public LengthValue SamplingRMSWarning { get; }
    [Refreshable]
    public LengthValue SamplingRMSTolerance { get; }
    [Refreshable]
    public BoolValue RejectMeasurementsOutsideOfTolerance { get; }
}
