using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Embeds files and the files inside folders into the building as one undoable step.
    /// </summary>
    public class EmbedFilesCommand : CommandWithCubbyResultsBase
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(EmbedFilesCommand));

        public List<string> FilePaths { get; }
        public Cubby Parent { get; }

        public override IProgressDialogBehavior ProgressDialogBehavior =>
            base.ProgressDialogBehavior.ShowsDialogImmediately();


        /// <inheritdoc />
        public override Exception CanExecuteException => null;

        public override string Description
        {
            get => CommandStrings.Embed_Files;
            set { }
        }

        public EmbedFilesCommand(IFacade facade, List<string> filePaths, Cubby parent = null) : base(facade)
        {
            FilePaths = filePaths;
            Parent = parent;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var wereSomeSkipped = false;
            // Folders are expanded recursively, and paths that are neither a file nor a folder are
            // dropped silently. Only files the building rejects count as skipped.
            var validFiles = GetValidFilesToEmbed(FilePaths);
            var resultCubbies = new List<Cubby>();
            foreach (var file in validFiles)
            {
                var fileName = Path.GetFileName(file);
                // The embedded name is the bare file name, so two files with the same name from
                // different folders keep the same name.
                var cub = Building.AddEmbeddedFile(Parent?.GetToy() ?? Building.DataNode, fileName, file);
                if (cub == null)
                    wereSomeSkipped = true;
                else
                    resultCubbies.Add(cub);
            }

            AddToUndo(resultCubbies, cancelToken, DeletionMode.Default);
            if (wereSomeSkipped)
            {
                var toastMsg = new ShowToastPayload(CommandStrings.OneOrMoreFilesCouldNotBeEmbedded, ToastSeverity.Warning);
                GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toastMsg);
            }

            // If nothing was embedded, the command is marked non-undoable so the undo stack stays
            // clean.
            if (!resultCubbies.Any())
            {
                CanUndo = false;
            }
        }

        /// <summary>
        /// Expands groups into files and filters invalid files
        /// </summary>
        /// <param name="filePaths"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetValidFilesToEmbed(IEnumerable<string> filePaths)
        {
            var res = new List<string>();
            foreach (var filePath in filePaths)
            {
                if (File.Exists(filePath))
                {
                    res.Add(filePath);
                }
                else if(Directory.Exists(filePath))
                {
                    res.AddRange(GetValidFilesToEmbed(Directory.EnumerateFiles(filePath)));
                }
            }

            return res;
        }
    }


}
