/*
 * Extracts the file embedded in a single selected toy to a path the user picks, then opens that
 * path's folder in Explorer. CanExecute stores the selected toy in a field that OnExecute reads,
 * so CanExecute must have run and returned true before execution. The command then writes the file
 * and starts Explorer.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Injection.Services.Interfaces;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Localization;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using System.Linq;
using System.Diagnostics;

namespace UI.BusinessLogic.Commands
{
    public class ExtractEmbeddedFilesUserAction : UserAction
    {
        private EmbeddedFileToy _embeddedToy;
        public ExtractEmbeddedFilesUserAction(IFacade facade) : base(facade)
        {
        }

        public override string MenuTitle => CommandStrings.Extract_Embedded_Files;
        
        public override string IconResource => "ExtractFileIcon";

        protected override async Task OnExecute()
        {
            var saver = Injector.GetInstance<ISaveFileService>();
            saver.OverwritePrompt = true;
            saver.FileName = _embeddedToy.FileName;
            // Nothing runs when the dialog is closed without a choice.
            if (saver.ShowDialog().GetValueOrDefault())
            {
                var cmd = new ExtractEmbeddedFilesCommand(Facade, _embeddedToy, saver.FileName);
                await cmd.Run();
            }
        }

        protected override bool CanExecute()
        {
            var contextToys = ContextToys;
            // Zero or several selected toys disable the action, even if one of them holds an
            // embedded file.
            if (contextToys.Count != 1)
                return false;

            _embeddedToy = contextToys.FirstOrDefault() as EmbeddedFileToy;
            return _embeddedToy != null;
        }
    }

    public class ExtractEmbeddedFilesCommand : CommandBase
    {
        private string _savedFilePath;
        private EmbeddedFileToy Toy { get; }
        protected override bool Undoable => false;
        public override Exception CanExecuteException => null;

        public ExtractEmbeddedFilesCommand(IFacade facade, EmbeddedFileToy embeddedFileToy, string savedFilePath) : base(facade)
        {
            _savedFilePath = savedFilePath;
            Toy = embeddedFileToy;
        }

        public override string Description { get => CommandStrings.Extract_Embedded_Files; set { } }
        public override string IconResource => "ExtractFileIcon";

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            // With no toy nothing is written and no folder opens.
            if (Toy == null)
                return;
            Toy.ExtractFile(_savedFilePath);
            var path = System.IO.Path.GetDirectoryName(_savedFilePath);
            // The folder is quoted so a path with spaces reaches Explorer as one argument.
            Process.Start("explorer.exe", "\"" + path + "\"");
        }
    }
}
