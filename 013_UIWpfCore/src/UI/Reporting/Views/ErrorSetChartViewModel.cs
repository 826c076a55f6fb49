using System.Composition;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.Reporting.Views
{
    /// <summary>
    /// View model of the error set chart: holds the fit details whose errors are plotted and acts on the selected points.
    /// </summary>
    [Export]
    public class ErrorSetChartViewModel : ViewModelBase
    {
        private IFitDetailsBindable _facadeHolder;

        public IFitDetailsBindable FacadeHolder
        {
            get => _facadeHolder;
            set
            {
                _facadeHolder = value;
                RaisePropertyChanged();
            }
        }

        public void DeselectAll()
        {
            foreach (var point in ErrorItemWrapper.SelectedItems.ToList())
            {
                point.IsSelected = false;
            }
        }

        /// <summary>
        /// Runs the delete command of every selected error item, one after the other.
        /// </summary>
        public async Task DeleteSelectedPoints()
        {
            foreach (var point in ErrorItemWrapper.SelectedItems.ToList())
            {
                var delete = point.GetDeleteCommand;
                if (delete != null)
                {
                    await delete.Run();
                }
            }
        }
    }
}
