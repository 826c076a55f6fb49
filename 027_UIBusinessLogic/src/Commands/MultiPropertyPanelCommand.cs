/*
 * Runs a list of commands as one MultiCommand that both executes and script-records that same
 * list, while keeping a multi-edit panel's refreshes in step. Undo and Redo suppress panel
 * refreshes, run the base logic, request a dirt sweep and then re-enable refreshes; Do only
 * re-enables them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class MultiPropertyPanelCommand : MultiCommand
    {
        /// <summary>
        /// May be null; every call on it is null-conditional.
        /// </summary>
        private readonly IMultiPanel _panel;

        public MultiPropertyPanelCommand(IFacade facade, List<ICommandBase> cmds, IMultiPanel panel, string description = null) 
            : base(facade, cmds, cmds, description)
        {
            _panel = panel;
            // If any command has a runner, every command must share the first command's runner,
            // with null counted as a mismatch, or construction throws; that shared runner is then
            // adopted.
            if (cmds.Any(c => c.Runner != null))
            {
                var desiredRunner = cmds.First().Runner;
                if (cmds.Any(c => c.Runner != desiredRunner))
                {
                    throw new InvalidOperationException("Commands need to all share the same command runner!");
                }
                Runner = desiredRunner;
            }
        }

        /// <summary>
        /// Returns null for a null or empty list instead of letting the base constructor throw, and
        /// takes the facade and description from the first command.
        /// </summary>
        public static MultiPropertyPanelCommand Create(List<ICommandBase> cmds, IMultiPanel panel)
        {
            if (cmds == null || cmds.Any() == false)
            {
                return null;
            }

            var one = cmds.First();
            return new MultiPropertyPanelCommand(one.Facade, cmds, panel, one.Description);
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            base.Do(cancelToken);

            RequestDirtSweep();
            _panel?.EnableMultiEditRefreshes();
        }

        public override void Undo()
        {
            _panel?.SuppressMultiEditRefreshes();
            base.Undo();

            RequestDirtSweep();
            _panel?.EnableMultiEditRefreshes();
        }

        public override void Redo()
        {
            _panel?.SuppressMultiEditRefreshes();
            base.Redo();

            RequestDirtSweep();
            _panel?.EnableMultiEditRefreshes();
        }
    }
}
