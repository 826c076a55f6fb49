using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    /// <summary>
    /// View model of the options a report item is printed with.
    /// </summary>
    public interface IReportItemOptionsToyViewModel : IToyViewModel
    {
    }
}
