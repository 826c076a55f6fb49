/*
 * Bindable projection plane summary for a measurement panel: visibility, tooltip, resource path,
 * and delete and select actions.
 */
using UI.Interfaces;

namespace UI.Interfaces.Data;
using System.Windows.Input;

public interface IProjectionPlaneBindable
{
    bool IsVisible { get; }
    string TooltipForMeasurementPanel { get; }
    string ProjectionPlaneResource { get; }
    ICommand DeleteProjectionPlane { get; }
    IButtonValue SelectProjectionPlane { get; }
}
