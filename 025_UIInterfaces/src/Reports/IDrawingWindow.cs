/*
 * A window showing one drawing toy, with its view model exposed through the interface type.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces.UI;

namespace UI.Interfaces.Reports;

public interface IDrawingWindow : IGarsaliaWindow
{
    DrawingToy DrawingToy { get; }
    void RefitAndCenterView();
    IDrawingWindowViewModel InterfacedViewModel { get; }
}
