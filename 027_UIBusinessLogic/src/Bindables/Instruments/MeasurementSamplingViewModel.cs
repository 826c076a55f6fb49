/*
 * Presents the RMS of one sampled measurement and decides whether the pane shows it. The value is
 * fixed at construction and exposed through a lazily made length display value. Visibility
 * combines the rejected flag with the RMS settings of the application settings profile, which are
 * read anew on each get.
 */
using System;
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Bindables.Instruments;

public class MeasurementSamplingViewModel : GarsaliaLightVmBase
{
    private readonly IFacade _facade;
    private readonly double? _rmsValue;
    private LengthValue? _sampleValue;

    public MeasurementSamplingViewModel(IFacade facade, double newRms, bool rejectedLast)
    {
        _facade = facade;
        _rmsValue = newRms;
        RejectedLastMeasurement = rejectedLast;
        // The view model is made anew for each measurement, so its value is read once here.
        SampleValue.ProcessorRefresh();
    }

    /// <summary>
    /// Made on first read; its data source returns the stored RMS value, and the label text is
    /// fetched through a delegate.
    /// </summary>
    public LengthValue SampleValue => _sampleValue ??= new LengthValue(
        () => _facade,
        () => Strings.RMS_,
        DisplayPropertyTooltip.None,
        true)
    {
        DataSource = () => _rmsValue
    };

    public bool RmsIsVisible
    {
        get
        {
            // Always show override
            if (RejectedLastMeasurement)
                return true;

            // Without a rejection, the ShowRMS setting must be on and a value present before the
            // sampling mode is consulted.
            if (
                !OverwriteSettingsProfile<ApplicationSettings>.Instance.ShowRMS ||
                !_rmsValue.HasValue)
                return false;

            // Always shows the value, and the two threshold modes show it only when the RMS lies
            // outside the warning or rejection tolerance; any other mode throws.
            return OverwriteSettingsProfile<ApplicationSettings>.Instance.CurrentSamplingRmsMode switch
            {
                ApplicationSettings.SamplingRMSMode.Always => true,
                ApplicationSettings.SamplingRMSMode.ExceedsWarning => ExceedsWarning,
                ApplicationSettings.SamplingRMSMode.ExceedsTolerance => ExceedsTolerance,
                _ => throw new ArgumentOutOfRangeException(),
            };
        }
    }

    /// <summary>
    /// Both checks read their tolerance from the settings profile on each call and are false
    /// without a value.
    /// </summary>
    public bool ExceedsWarning =>
        _rmsValue.HasValue && _rmsValue.Value.IsOutsideTolerance(OverwriteSettingsProfile<ApplicationSettings>.Instance.MeasurementRmsWarningTolerance);

    public bool ExceedsTolerance =>
        _rmsValue.HasValue && _rmsValue.Value.IsOutsideTolerance(OverwriteSettingsProfile<ApplicationSettings>.Instance.MeasurementRmsRejectionTolerance);


    /// <summary>
    /// Whether the measurement was shown despite not being within the specified range
    /// <seealso cref="RmsIsVisible"/>
    /// </summary>
    public bool RejectedLastMeasurement { get; }
}
