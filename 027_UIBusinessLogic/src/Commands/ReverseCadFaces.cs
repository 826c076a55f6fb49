/*
 * Reverses selected CAD faces, using EditCadCommandBase to save and restore model state. The lock
 * status of the given CAD toys is captured once in the constructor. Do refuses if any toy was
 * locked or no faces were given, clears the component selection, and stops unless at least one
 * face belongs to a mesh entity. Model state is saved before CadOperations.ModifyFaces runs, and
 * Undo restores it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Helpers;
using GARSALIA.GraphicsPanes;
using static UI.Localization.CommandStrings;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Interfaces.Graphics;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    public class ReverseCadFaces : EditCadCommandBase
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ReverseCadFaces));

        private readonly bool _canExecute;


        #region Overrides of CommandBase

        public override Exception CanExecuteException
        {
            get
            {
                if (!_canExecute)
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                return null;
            }
        }

        public override string Description { get; set; } = Reverse_Faces;

        #endregion



        public ReverseCadFaces(IFacade facade, IEnumerable<SelectedObCADModelInfo> faces,
            IEnumerable<Toy> cadToys) : base(facade, faces)
        {
            // Evaluated only once, so toys locked after construction do not block Do; an empty toy
            // list counts as unlocked.
            _canExecute = cadToys.All(t => !t.Locked);
        }




        public override void Undo()
        {
            RestoreCADStateAllModels();
        }




        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // An empty face list fails quietly, while a lock sets LastResult false and then
            // throws.
            if (!_facesToEdit.HasElements() || CanExecuteException != null)
            {
                LastResult = false;
                if (CanExecuteException != null)
                    throw CanExecuteException;

                return;
            }

            // The selection is cleared even when the mesh check below then ends the command.
            Facade.SelectionManager.ClearComponentSelection();

            // One mesh face is enough to continue, and the whole face list, including any non-mesh
            // faces, is passed to ModifyFaces.
            var containsMeshes = _facesToEdit.Any(info =>
                info.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Mesh);

            if (!containsMeshes)
            {
                LastResult = false;
                return;
            }

            try
            {
                // State is saved before the modification so Undo can restore it, even if
                // ModifyFaces throws afterwards.
                SaveCADStateForModelsWithEditedFaces();
                var timer = Stopwatch.StartNew();
                CadOperations.ModifyFaces(Facade, _facesToEdit, CadFaceOperation.Reverse);
                // Logs the face count and the elapsed time at trace level.
                logger.Trace($"reversed {_facesToEdit.Count} faces in {timer.Elapsed.TotalMilliseconds} ms");

            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, and LastResult is set to false.
                LastResult = false;
                logger.Error("exception in Do(), " + e.Message);
            }
        }
    }
}
