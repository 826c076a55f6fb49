using System.Collections.Generic;
using System.ComponentModel;
using UI.Interfaces.Data;

namespace UI.Interfaces
{

    /// <summary>
    /// This allows the underlying actual icon 
    /// presented by the criteria panel to be updated.
    /// </summary>
    public interface ICriteriaPanelIcon : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Resource key of the icon currently shown.
        /// </summary>
        string Resource { get; }

        /// <summary>
        /// Updates the criteria panel icon to pass robustly through the collection
        /// and provide an intelligent root image.  For example, if only flatness criteria
        /// is present, then it only makes sense to display a flatness image, not a 
        /// multi purpose image.
        /// </summary>
        void Update(List<ICriteria> updatedSelection);
    }
}
