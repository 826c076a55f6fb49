/*
 * Imports a PLY file as a new toy in the building. The file is parsed, and its coordinates are
 * converted from the caller's units to the building's length units when the two differ. The data
 * is then added as a mesh toy if it can be built as one, and as a cloud otherwise. The new cubby
 * goes into the command's undo record, then the optional OnSuccess callback runs and a dirt sweep
 * is requested. Any parse or build failure throws the same localized failure naming the path.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Importers.Ply;
using System.IO;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;

namespace UI.BusinessLogic.Commands.ImportPLY
{
    public class ImportPLYCommand : CommandWithToyResult<Toy>
    {
        private readonly string _filePath;
        private readonly UnitType _fileUnits;

        /// <summary>
        /// Runs only after the toy has been added and recorded for undo; every failure path throws
        /// before reaching it.
        /// </summary>
        [CanBeNull]
        public Action OnSuccess { get; init; }

        public ImportPLYCommand(IFacade facade, string filePath, UnitType fileUnits) : base(facade)
        {
            _filePath = filePath;
            _fileUnits = fileUnits;
        }

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        /// <summary>
        /// This property has no setter or initializer, so it stays null and the command reports no
        /// precondition failure.
        /// </summary>
        public override Exception CanExecuteException { get; }

        private CommandFailureException FailedToParseException => new (string.Format(Localization.CommandStrings.Failed_to_import__0_, _filePath));

        public override void Do(CancellationToken cancelToken = default)
        {
            // Opening the path first makes a missing or unreadable file throw the FileStream
            // exception before the parser runs; the stream is disposed when Do returns.
            using var f = new FileStream(_filePath, FileMode.Open, FileAccess.Read);

            if (!PlyReader.TryParse(_filePath, out var plyData)) {
                throw FailedToParseException;
            }

            UnitType curUnit = Facade.Building.Converter.BuildingUnits.LengthUnits;

            if (_fileUnits != curUnit) {
                plyData = plyData.ConvertToUnits(_fileUnits, curUnit);
            }

            Cubby newCub = null;
            string objectName = Path.GetFileNameWithoutExtension(_filePath);

            // The mesh is tried first, so data that qualifies as both a mesh and a cloud is
            // imported as a mesh.
            if (NMeshBuilder.CanBuild(plyData, out var mesh)) {
                newCub = Building.AddToy(objectName, new MeshToy(mesh));
            }
            else if (CloudBuilder.CanBuild(plyData, out var cloud)) {
                newCub = Building.AddToy(objectName, cloud);
            }

            if (newCub == null) {
                throw FailedToParseException;
            }

            AddToUndo(newCub, cancelToken, DeletionMode.Default);
            OnSuccess?.Invoke();
            RequestDirtSweep();
        }

        public override string Description
        {
            get => Localization.Strings.Import_PLY_file_;
            set {}
        }
    }
}
