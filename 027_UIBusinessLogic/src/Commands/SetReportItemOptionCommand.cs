/*
 * Toggles one boolean report option on a report item options toy by swapping values. The command
 * holds one stored value, which starts as the requested new value. Do and Undo both call
 * SwapValue, which writes the stored value into the toy's view model and keeps the value it
 * replaced. Each call therefore reverses the one before it.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Interfaces.Data;
using UI.Localization;
using Building = GARSALIA.Data.Framework.Building;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets a reportable items value
    /// </summary>
    public class SetReportItemOptionCommand : CommandBase
    {
        private readonly ReportItemOptionsToy _reportToy;
        /// <summary>
        /// Option key passed to the view model's GetReportOption and SetReportOption.
        /// </summary>
        private readonly int _key;

        /// <summary>
        /// Because the other value can change based on undo and redos
        /// </summary>
        private bool _otherValue;

        public override Exception CanExecuteException
        {
            // A locked report toy blocks the command.
            get { return _reportToy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null; }
        }

        public SetReportItemOptionCommand(IFacade facade, bool newValue, int key, ReportItemOptionsToy reportToy)
            : base(facade)
        {
            _reportToy = reportToy;
            _key = key;
            // Holds the new value until the first swap; after that it holds the value the last
            // swap replaced.
            _otherValue = newValue;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }
            SwapValue();
        }

        public override void Undo()
        {
            // Undo runs the same swap as Do but without the lock check.
            SwapValue();
        }

        private void SwapValue()
        {
            // If the wrapped view model is missing or of another type, the cast yields null and
            // the command fails.
            var itemVm = (Facade.ViewModelManager.WaitForToyToBeWrapped(_reportToy) as ReportItemOptionsToyViewModel);
            if (itemVm == null)
            {
                throw new CommandFailureException(CommandStrings.Command_Failure);
            }
            // Example: stored true and option false. Do sets the option to true and stores false,
            // then Undo sets it to false and stores true again.
            var temp = _otherValue;
            _otherValue = itemVm.GetReportOption(_key);
            itemVm.SetReportOption(_key, temp);
            Facade.RequestRefresh(itemVm);
        }

        public override string Description
        {
            get { return CommandStrings.SetReportOption; }
            // Assignments are ignored, so the description text cannot be changed.
            set { }
        }
    }
}
