using UI.BusinessLogic;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Reporting.Views;

namespace UI.WpfCore.ViewModels
{
    /// <summary>
    /// Drives the floating error set chart window; the window hands this same object to its chart.
    /// </summary>
    public class ErrorSetChartWindowViewModel : ErrorSetChartViewModel, IDriveDialog
    {
        public IFacade Facade { get; set; }

        public event EventHandler CloseDialog;

        public string Title => Strings.Error_Set;
        public bool CanResize => true;
        public bool SizeToContentManual => false;
        public string MatchingViewOverride => null;

        public bool Closing() => true;

        public void OnUserCanceled() { }

        public void ForceClose() => CloseDialog?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Shows the window without a modal wait; the task ends when the window closes. The window
        /// closes when its fit's item is deleted, and on closing tells the fit details, so that
        /// they can open a chart again.
        /// </summary>
        public Task Show()
        {
            var closed = new TaskCompletionSource();
            var deletedToken = Aggregator.GetEvent<OnFacadeCloseReportErrorSet>().Subscribe(OnFitDetailsDeleted);
            IoC.GetInstance<IGarsaliaDialogService>().Show(this, () =>
            {
                deletedToken.Dispose();
                FacadeHolder.ClosedErrorChartDialog = true;
                closed.TrySetResult();
            });
            return closed.Task;
        }

        private void OnFitDetailsDeleted(IFitDetailsBindable fitDetails)
        {
            if (fitDetails == FacadeHolder)
                ForceClose();
        }
    }
}
