using System;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UiCollectionManager;

namespace UI.Interfaces
{
    /// <summary>
    /// Defines the viewmodel for displaying Criteria.  The data consumed can be filtered so that this can be used to
    /// display a filtered collection of criteria.  
    /// </summary>
    public interface ICriteriaSetViewModel : IRefreshable, IDisposable, ISynchronizeCriteriaDetails, IItemProvider<ICriteriaDetail>, IHaveReportingFrameInfo
    {
       

        /// <summary>
        /// Whether the item column is displayed.
        /// </summary>
        bool ShowItemColumn { get; }
        IButtonValue ToggleCharacteristicsIdColumn { get; }
        bool UsingCharacteristicsIdColumn { get; }
        /// <summary>
        /// Builds a command that shows or hides the characteristic id column.
        /// </summary>
        ICommandBase CreateSetCharacteristicsIdColumnVisibilityCommand();
    }

    /// <summary>
    /// Defines the ability to synchronise the ICriteriaDetail collection according to some key criteria.
    /// </summary>
    public interface ISynchronizeCriteriaDetails : IItemProvider<ICriteriaDetail>
    {
    }
}
