using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Extensions;
using UI.BusinessLogic.EventServices;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs.ItemDescriptions;
using UI.BusinessLogic.ViewModels.ToleranceQuality;
using UI.Interfaces.Data;
using UI.Interfaces.DisplayProperties;
using UI.Localization.GlobalResources;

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
