/*
 * Checks whether a facade allows driving, drives under a cancellation token, and keeps the last
 * result and the failure text.
 */
using System.Threading;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.Instruments;

public interface IOperationsDriver
{
    bool CanDrive(IFacade facade);
    OperationResult Drive(CancellationToken cancelToken);
    OperationResult LastDriveResult { get; }
    string GetFailureMessages();
}
