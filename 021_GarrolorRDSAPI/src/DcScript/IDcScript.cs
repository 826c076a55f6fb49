using System;
using System.Collections.Generic;


namespace Garrolor.RDS_API.DcScript
{
    /// <summary>
    /// Completion events for script commands; commands report their outcome here rather than in the
    /// return code alone.
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// Callbacks and events
        /// </summary>
        event RdsSimpleEvent		OnCaptureStartEvent;					// callback called when the capture is launched

        /// <summary>
        /// Raised with the deserialized ScriptResult after ExecuteScript finishes.
        /// </summary>
        event RdsDeserializeResultEvent<ScriptResult> OnResultExecuteScriptEvent;    // If you plugged a result C# delegate to any callback,

        event RdsSimpleResultEvent OnResultCancelScriptEvent; // success/failure result
        event RdsSimpleResultEvent OnResultSyncScriptEvent; // success/failure result
        event RdsSimpleResultEvent OnResultApplyScriptResultsEvent; // success/failure result
    }

    public interface ICommands
    {
        /// <summary>
        /// Wrap functions for the ICommand interface inside RDSWrapperDotNet.
        /// </summary>
        eRDSReturnCode ExecuteScript(eScriptId scriptId);

        /// <summary>
        /// Parameters are sent by key; keys a script does not use are left to the service to
        /// handle.
        /// </summary>
        eRDSReturnCode ExecuteScript(eScriptId scriptId, Dictionary<eParamKey, float> parameters);

        eRDSReturnCode CancelScript();

        /// <summary>
        /// syncProbe defaults to false, so applying results does not sync the probe unless asked
        /// to.
        /// </summary>
        eRDSReturnCode ApplyScriptResults(bool syncProbe = false);

        eRDSReturnCode SyncScript();
    }
}
