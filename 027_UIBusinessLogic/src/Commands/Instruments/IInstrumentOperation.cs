using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Data;
using UI.Settings;

namespace UI.BusinessLogic.Commands.Instruments;

/// <summary>
/// NotStarted is the default; NothingToDo and Cancelled are distinct from Failed.
/// </summary>
public enum OperationResult { NotStarted, Success, Failed, NothingToDo, Cancelled }

/// <summary>
/// This is really intended to be a 1 time use operation. Get a new one for each operation
/// </summary>
public interface IInstrumentOperation : IInstrumentOperationMessageStrings
{
    /// <summary>
    /// Runs the operation once against the live instrument and reports how it ended.
    /// </summary>
    OperationResult Drive(LiveInstrumentViewModel liveInstVm);
}

/// <summary>
/// Checked before Drive so an operation can be refused before any instrument work.
/// </summary>
public interface IHavePreFlightCheck
{ OperationDriveStatus PreFlightCheck(LiveInstrumentViewModel liveInstVm); }

/// <returns>null on failure. Check <see cref="UiMessagesModel"/> for what the failure is.
/// Will have valid <see cref="UiMessagesModel"/> on success too. Things like <see cref="UiMessagesModel.NothingToDo"/> means its a success</returns>
public interface IInstrumentOperationBuilder<in TObj, TInstrumentOperation> where TInstrumentOperation : IInstrumentOperation
{ (Instrument? Instrument, TInstrumentOperation InstrumentOperation) Build(TObj obj); }

/// <summary>
/// Turns an operation result into user text for the named instrument.
/// </summary>
public interface IInstrumentOperationMessageStrings
{
    string GetResultMessage(OperationResult operationResult, string instrumentName);
    string ResultsLabel { get; }
}
