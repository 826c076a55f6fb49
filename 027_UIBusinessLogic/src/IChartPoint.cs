/*
 * Contract for a chart point: coordinates, name, visibility, and settable label and selection
 * state.
 */
namespace UI.BusinessLogic
{

    public interface IChartPoint
    {
        double XVal { get; }
        double YVal { get; }
        string Name { get; }
        bool LabelVisibility { get; set; }
        bool IsSelected { get; set; }
        bool IsVisible { get; }
    }

}
