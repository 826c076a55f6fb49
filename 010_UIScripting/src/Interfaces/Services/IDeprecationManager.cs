/*
 * Contract for a service that checks script text, including imported module text, for deprecated
 * content. It counts removed, renamed and replaced items and lists details by deprecation type and
 * reason. It also handles traceback frames asynchronously during execution and is told when
 * execution finishes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IronPython.Runtime.Exceptions;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Scripting.ViewModels;

namespace UI.Scripting.Interfaces.Services
{
    public interface IDeprecationManager
    {
        void Setup();
        void ClearDeprecations();
        string ScriptText { get; }
        int RemovedCount { get; }
        int RenamedCount { get; }
        int ReplacedCount { get; }

        Task<bool> HasDeprecatedText(IFacade facade, string text, bool importedModuleText = false, string modulePath = "");

        bool CancelledOperation { get; }

        void DetailsByType(string scriptText, DeprecationType dType, DeprecationReason reason, out List<DeprecationDetails> details);
        Task<bool> OnTraceback(TraceBackFrame frame, string result, object payload, IExecutionService pythonEngineService);
        void OnExecutionFinished();
    }
}
