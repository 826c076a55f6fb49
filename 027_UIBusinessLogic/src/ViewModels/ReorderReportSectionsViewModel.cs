/*
 * Hosts reordering of a report's sections through the ReportSectionsBindable of the report's
 * existing view model, so edits act on it directly. Load starts an OperationGrouper that captures
 * all commands. Accept wraps them as one Edit Report Sections operation and closes, while Cancel
 * rolls them back and closes.
 */
using System.Threading.Tasks;
using Prism.Commands;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.UI;
using UI.Localization;
using System.Windows.Input;

namespace UI.BusinessLogic.ViewModels
{
    public class ReorderReportSectionsViewModel : ViewBoss
    {
        private OperationGrouper _operationGrouper;

        public ReportToy ReportToy { get; set; }
        
        public ReportSectionsBindable ReportSectionsBindable { get; }

        public ReorderReportSectionsViewModel(ReportToy reportToy) : base(new WindowParameters())
        {
            ReportToy = reportToy;
            // The view model registered for the toy must be a ReportToyViewModel, or the cast
            // throws.
            ReportSectionsBindable = ((ReportToyViewModel)Facade.ViewModelManager.ViewModelForToy(ReportToy)).ReportSectionsBindable;
        }

        public override void Load(IGarsaliaWindow window = null)
        {
            base.Load(window);
            // The grouper is created only on the first Load, so a second Load keeps the commands
            // already captured.
            if (_operationGrouper == null)
            {
                _operationGrouper = OperationGrouper.CaptureAllCommands(Facade);
            }
        }

        public ICommand Accept
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    // Awaits the grouped accept before closing, so the window stays open until the
                    // wrapped operation is recorded.
                    await _operationGrouper.Accept(AcceptAction.WrapCommands(PropertyStrings.Edit_Report_Sections));
                    ForceClose();
                });
            }
        }

        public ICommand Cancel
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    OnUserCanceled();
                    ForceClose();
                });
            }
        }

        public override void OnUserCanceled()
        {
            // CancelChanges runs on a thread-pool task that is not awaited, so the base cancel and
            // the close go ahead without waiting for the rollback.
            Task.Run(() => _operationGrouper.CancelChanges());
            base.OnUserCanceled();
        }
        public override string Title => PropertyStrings.ReorderReportSections;
    }
}
