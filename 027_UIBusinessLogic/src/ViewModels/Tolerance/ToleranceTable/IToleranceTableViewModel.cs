using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Extensions;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceTable
{
    /// <summary>
    /// Tolerance table view model interface.
    /// </summary>
    public interface IToleranceTableViewModel : IRefreshable
    {
        /// <summary>Gets name of the table.</summary>
        string TableName { get; }
    }
}
