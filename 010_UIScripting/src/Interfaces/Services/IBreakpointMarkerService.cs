/*
 * Contract for the service that steers debugging of a running script. It holds the debugging state
 * and decides at a traceback frame whether to pause, giving back a reset event. It also exposes
 * step-in, step-out, step-over and continue commands, and links to the execution service and
 * shaper. Markers are created from a start offset and length, and variable values are read as
 * strings.
 */
using System;
using System.Threading;
using System.Windows.Input;
using IronPython.Runtime.Exceptions;

namespace UI.Scripting.Interfaces.Services
{
    public interface IBreakpointMarkerService
    {
        /// <summary>
        /// The last five names are aliases that share values with earlier members: None equals Off,
        /// Break equals AtDebugMarker, and the Step names equal the InStep ones. A switch therefore
        /// cannot list both names of a pair.
        /// </summary>
        enum DebuggingState
        {
            Off,
            AtDebugMarker,
            InStepIn,
            InStepOut,
            InStepOver,
            Continue,
            Stop,
            None = Off,
            Break = AtDebugMarker,
            StepIn = InStepIn,
            StepOut = InStepOut,
            StepOver = InStepOver
        }

        DebuggingState DebuggerState { get; set; }
        
        bool PauseScriptExecution(TraceBackFrame frame, string result, object payload, out ManualResetEvent resetEvent);

        string BaseString { get; set; }
        ICommand OnStepIn { get; }
        ICommand OnStepOut { get; }

        ICommand OnStepOver { get; }

        ICommand OnContinue { get; }

        bool ScriptStopRequested { get; set;  }
        bool CanDebug { get; }
        bool InUserDefinedModule { get; }

        IExecutionService ExecutionService { get; set; }
        ILanguageShaper Shaper { get; set; }

        event EventHandler ScriptReadyToTerminateAtBreak;

        object Create(int startOffset, int length);

        string GetVariableValue(Object e);

        void Start();

        void ShutDown();
    }
}
