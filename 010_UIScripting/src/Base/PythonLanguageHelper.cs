/*
 * Builds the Python tooling for the scripting view model: a shaper, an execution service, and an
 * interpreter. The constructor passes `reactToUnitChangeEvent: true` to the base view model. The
 * execution service is given the same shaper instance together with the breakpoint and deprecation
 * services. All three results are exposed through properties that only this class can set.
 */
using IronPython.Runtime.Exceptions;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Runtime;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Scripting.Annotations;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Interpreters;
using UI.Scripting.Services;
using UI.Scripting.Shapers;

namespace UI.Scripting.Base
{
    public class PythonLanguageHelper : ViewModelBase
    {
        public PythonLanguageHelper(IBreakpointMarkerService service, IDeprecationManager preProcessorService)
            : base(reactToUnitChangeEvent: true)
        {
            Shaper = new PythonShaper();
            // `Shaper` must be assigned first so that the execution service gets that instance
            // rather than null. The cast back to `PythonShaper` is needed because the property is
            // typed as `ILanguageShaper`.
            ExecutionService = new PythonExecutionService((PythonShaper)Shaper, service, preProcessorService);
            Interpreter = new PythonInterpreter();
        }

        public IExecutionService ExecutionService { get; private set; }
        public ILanguageInterpreter Interpreter { get; private set; }
        public ILanguageShaper Shaper { get; private set; }
    }
}
