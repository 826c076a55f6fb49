/*
 * View model for a measurement target. It joins the shared toy view model contracts with fit and
 * form data, and adds a HUD augment flag, a measurement limit, the tolerance state and an icon
 * resource path for the HUD.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.ComponentModel;

public interface IMeasurementTargetViewModel : IToyViewModel,
                                               INotifyPropertyChanged,
                                               IHaveToyVmEventManager,
                                               IExposeToy,
                                               IExposeToy<Toy>,
                                               IRefreshable,
                                               IBlurSerializable,
                                               IFitAndForm
{
    bool HasHudAugment { get; }
    int MeasurementLimit { get; }
    IToyViewModel ProjectionPlaneVm { get; }
    /// <summary>
    /// The projection plane is reachable both as a toy view model and as a bindable summary with a
    /// tooltip for the measurement panel.
    /// </summary>
    IProjectionPlaneBindable ProjectionPlaneBindable { get; }
    MeasurementTargetToleranceState ToleranceState { get; }

    /// <summary>
    ///     Provides Resource path to icon for use with HUD.
    /// </summary>
    string MeasurementTypeIconResource { get; }
}
