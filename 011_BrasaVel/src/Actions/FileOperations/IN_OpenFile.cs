/*
 * Lets scripts open an existing project file. The path is checked on disk before an
 * OpenFileCommand is built for the facadeless runner. Once the command has run, the loaded facade
 * is published as the new context and kept in NewFacade. FilePath must be set, through the
 * property or the constructor, before the command is requested.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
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
using System.IO;
using System.ComponentModel;

namespace BrasaVel.Actions.FileOperations
{
    [ExposeToScripting(Description = "Opens an existing project file.")]
    [Category("File Operations")]
    public class IN_OpenFile : ScriptingCommandWithFacade<OpenFileCommand>
    {
        public IN_OpenFile()
        {

        }

        public IN_OpenFile(string filePath)
        {
            FilePath = filePath;
        }

        [Input("The project file path to load. Windows file paths only (e.g. 'c:\\projects\\testProject.sai'", 0, true, "")]
        public string FilePath { get; set; }


        protected override OpenFileCommand OnGetCommandFromThis()
        {
            // File.Exists returns false for a null, empty or missing path, so each of these ends
            // in a Failure-level script exception and no command is built.
            if (!File.Exists(FilePath))
            {
                throw new ScriptCommandException("File and/or file path does not exist.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            var t = new OpenFileCommand(FilePath)
            {
                Runner = FacadelessRunner.Runner,
            };
            return t;
        }

        public override bool WrapCommands => false;

        protected override void HarvestResults()
        {
            if (_command == null)
            {
                return;
            }
            // Subscribers see the swap event before NewFacade is assigned, so they cannot read the
            // new facade from this object while handling it.
            IoC.GetInstance<IEventAggregator>().GetEvent<SwapFacadeContextEvent>().Publish(_command.NewFacade);
            NewFacade = _command.NewFacade;
        }

        protected override void WaitForChanges()
        {
        }

        public IFacade NewFacade { get; private set; }
    }
}
