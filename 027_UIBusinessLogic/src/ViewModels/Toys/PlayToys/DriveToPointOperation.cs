/*
 * Drives a live instrument to one fixed world point and reports the outcome as a user message.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public class DriveToPointOperation : IInstrumentOperation, IInstrumentOperationMessageStrings
    {
  
        private readonly NVector3 _worldPoint;

        /// <summary>
        /// The point is kept as given and reused on every Drive call.
        /// </summary>
        public DriveToPointOperation(NVector3 worldPoint)
        {
            _worldPoint = worldPoint;
        }


        public OperationResult Drive(LiveInstrumentViewModel liveInstVm)
        {
            // Success or failure follows the boolean returned by DriveFromWorldPoint, which is
            // given the view model's facade, instrument toy and live instrument.
            if (!PointInstrumentCommand.DriveFromWorldPoint(liveInstVm.Facade, liveInstVm.InstrumentToy, liveInstVm.LiveInstrument,
                _worldPoint))
            {
                return OperationResult.Failed;
            }
            return OperationResult.Success;
        }
 
        /// <summary>
        /// Handles success, failure and cancellation; NothingToDo or any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetResultMessage(OperationResult operationResult, string instrumentName)
        {
            string resultMessage;
            switch (operationResult)
            {
                case OperationResult.Success:
                    resultMessage = string.Format(CommandStrings.Successfully_drove_to_point_for__0_, instrumentName);
                    break;
                case OperationResult.Failed:
                    resultMessage = string.Format(CommandStrings.Failed_driving_to_point_for__0_, instrumentName);
                    break;
                case OperationResult.Cancelled:
                    resultMessage = string.Format(CommandStrings.Canceling__0____, ResultsLabel);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            return resultMessage;
        }

        public string ResultsLabel
        {
            get { return UI.Localization.PropertyStrings.Drive_to_Point; }
        }
    }
}
