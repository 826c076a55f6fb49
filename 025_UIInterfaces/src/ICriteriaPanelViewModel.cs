using System.Collections.Generic;
using System.ComponentModel;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UiCollectionManager;

namespace UI.Interfaces
{
    public interface ICriteriaPanelViewModel : IMultiPanel, IRefreshable, IDisposable, INotifyPropertyChanged
    {
        ICriteriaPanelIcon PanelIcon { get; }

        /// <summary>
        /// Replaces the criteria shown in the panel with the given items.
        /// </summary>
        void LoadCriteriaItems(IEnumerable<ICriteria> items);

        /// <summary>Spawned when we are conected up and running.  The UI collection manager has our ui collection, our item collection, and we can chat on the ui.</summary>
        [CanBeNull]
        IUiCollectionManager<ICriteriaDetail> UiCollectionManager { get; }
        /// <summary>
        /// Selects the criteria that belong to the given GD&amp;T check.
        /// </summary>
        void SelectCheckAsync(GDTCheckToy check);

        /// <summary>
        /// Called when the lock state changes so the panel can update.
        /// </summary>
        void OnLockStateChanged();
    }
}
