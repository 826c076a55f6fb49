/*
 * Exposes creating a new project to scripts. It builds a NewFileCommand bound to the facadeless
 * runner. After that command runs, it announces the resulting facade through the event aggregator
 * and keeps it in NewFacade.
 */
using BrasaVel.Actions.Base;
using UI;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.GDT;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;
using Prism.Events;
using BrasaVel.Data.Base;
using System.ComponentModel;
using System.IO;

namespace BrasaVel.Actions.FileOperations
{
    [ExposeToScripting(Description = "New project file.")]
    [Category("File Operations")]
    public class IN_NewFile : ScriptingCommandWithFacade<NewFileCommand>
    {
        protected override NewFileCommand OnGetCommandFromThis()
        {
            var t = new NewFileCommand
            {
                Runner = FacadelessRunner.Runner,
            };
            return t;
        }

        public override bool WrapCommands => false;

        /// <summary>
        /// Does nothing when no command was built. Otherwise, subscribers to SwapFacadeContextEvent
        /// receive the new facade before NewFacade is assigned.
        /// </summary>
        protected override void HarvestResults()
        {
            if (_command == null)
            {
                return;
            }
            IoC.GetInstance<IEventAggregator>().GetEvent<SwapFacadeContextEvent>().Publish(_command.NewFacade);
            NewFacade = _command.NewFacade;
        }

        protected override void WaitForChanges()
        {
        }

        public IFacade NewFacade { get; private set; }
    }
}
