/*
 * Records executed commands as Python snippet entries in an ordered SnippetDetails list and keeps
 * that list in step with undo, redo and history clearing. A direct command maps to one snippet,
 * while a parent logged through LogLinkedCommandRan owns a list of child snippets that move
 * together. Undo moves entries into a separate undone list or map. Redo moves them back or, when
 * nothing was stored, logs the command afresh. All snippets share one PythonInterpreter, which is
 * disposed along with the logger.
 */
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Interpreters;
using UI.Scripting.Models;

namespace UI.Scripting.Services
{
    /// <summary>
    /// Exported to MEF composition under the ICommandLogger contract.
    /// </summary>
    [Export(typeof(ICommandLogger))]
    public class CommandLoggerForScripting : GarsaliaLightVmBase, ICommandLogger
    {
        private readonly ILanguageInterpreter _languageInterpreter;
        private readonly SnippetDetails _snippetDetails;
        private readonly SnippetDetails _snippetDetailsUndone;
        /// <summary>
        /// Maps a parent command to the snippets logged for the commands it ran. Those snippets
        /// also sit in _snippetDetails.
        /// </summary>
        private readonly Dictionary<ICommandBase, List<SnippetDetail>> _linkedSnippets = new Dictionary<ICommandBase, List<SnippetDetail>>();
        /// <summary>
        /// Holds the child lists of undone parents until they are redone.
        /// </summary>
        private readonly Dictionary<ICommandBase, List<SnippetDetail>> _linkedSnippetDetailsUndone = new Dictionary<ICommandBase, List<SnippetDetail>>();

        public CommandLoggerForScripting()
        {
            _languageInterpreter = new PythonInterpreter();
            _snippetDetails = new SnippetDetails(_languageInterpreter);
            _snippetDetailsUndone = new SnippetDetails(_languageInterpreter); 
        }

        public ISnippetDetails SnippetDetails => _snippetDetails;

        /// <summary>
        /// A null parent or child is ignored. The first child logged for a parent creates that
        /// parent's list.
        /// </summary>
        public void LogLinkedCommandRan(ICommandBase parent, ICommandBase cmd)
        {
            if (parent is null || cmd is null) return;
            var command = new SnippetDetail(_languageInterpreter, "Python")
            {
                Command = new LoggableCommand(ExecutionType.Set, cmd)
            };
            if (!_linkedSnippets.ContainsKey(parent))
                _linkedSnippets.Add(parent, new List<SnippetDetail>());
            _linkedSnippets[parent].Add(command);
            _snippetDetails.Add(command);
        }

        public void LogCommandRan(ICommandBase cmd)
        {
            _snippetDetails.Add(new SnippetDetail(_languageInterpreter, "Python")
            {
                Command = new LoggableCommand(ExecutionType.Set, cmd)
            });
        }

        public void LogActionRan(ISnippetDetail snippetDetail)
        {
            // The argument must be a SnippetDetail, because any other ISnippetDetail
            // implementation fails this cast.
            _snippetDetails.Add((SnippetDetail)snippetDetail);
        }

        public void LogCommandUndone(ICommandBase cmd)
        {
            // Direct commands are checked before linked parents. FirstOrDefault takes the earliest
            // snippet for cmd, so if the same command was logged twice, the older entry is the one
            // moved.
            var command = _snippetDetails.FirstOrDefault(d => d.Command?.Command == cmd);
            if (command != null)
            {
                _snippetDetailsUndone.Add(command);
                _snippetDetails.Remove(command);
            }
            else if (_linkedSnippets.TryGetValue(cmd, out var linked))
            {
                if (!_linkedSnippetDetailsUndone.ContainsKey(cmd))
                {
                    // An earlier stash for the same parent is kept rather than overwritten.
                    _linkedSnippetDetailsUndone[cmd] = linked;
                }
                // Removes every child snippet of the parent from the main list in one pass.
                _snippetDetails.RemoveAll(s => linked.Contains(s));
                _linkedSnippets.Remove(cmd);
            }
        }

        public void LogCommandRedone(ICommandBase cmd)
        {
            var command = _snippetDetailsUndone.FirstOrDefault(d => d.Command?.Command == cmd);
            if (command != null)
            {
                // The snippet is appended, so it lands at the end of the list rather than in its
                // former position.
                _snippetDetails.Add(command);
                _snippetDetailsUndone.Remove(command);
            }
            else if (_linkedSnippetDetailsUndone.TryGetValue(cmd, out var linked))
            {
                _linkedSnippets.Add(cmd, new List<SnippetDetail>());
                _linkedSnippets[cmd].AddRange(linked);
                _snippetDetails.AddRange(linked);
                _linkedSnippetDetailsUndone.Remove(cmd);
            }
            else if (cmd is ILogInternalCommand c)
            {
                // Nothing was stored for this command, so it is logged again. A command exposing
                // CommandsToScriptRecord logs each recorded command as a linked child, and any
                // other command is logged as one snippet.
                foreach (var command1 in c.CommandsToScriptRecord)
                {
                    LogLinkedCommandRan(cmd, command1);
                }
            }
            else
            {
                LogCommandRan(cmd);
            }
        }

        public void CommandHistoryCleared()
        {
            // Clears both lists and both maps together, so no undo or redo entry refers to a
            // dropped snippet.
            _snippetDetails.Clear();
            _snippetDetailsUndone.Clear();
            _linkedSnippets.Clear();
            _linkedSnippetDetailsUndone.Clear();
        }

        protected override void OnDispose()
        {
            // The shared interpreter is disposed after the base cleanup runs.
            base.OnDispose();
            _languageInterpreter.Dispose();
        }
    }
}
