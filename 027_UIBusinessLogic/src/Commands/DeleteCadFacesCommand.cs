/*
 * Removes selected CAD faces from their models as an undoable command. The constructor records
 * whether every given CAD toy is unlocked. Do refuses locked input by throwing. Otherwise it
 * clears component selection, saves the state of each affected model through the base class, and
 * then removes the faces in one call. Undo restores those saved model states.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class DeleteCadFacesCommand : EditCadCommandBase
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("DeleteCadFacesCommand");

        private readonly bool _canExecute;
        private readonly List<CADToy> _cadToys;

        public override Exception CanExecuteException
        {
            get
            {
                if (!_canExecute)
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);    
                }
                return null;
            }
        }

        public DeleteCadFacesCommand(IFacade facade, IEnumerable<SelectedObCADModelInfo> faces, List<CADToy> cadToys)
            : base(facade, faces)
        {
            _cadToys = cadToys;
            // Computed once here, so a toy locked after construction does not block Do; an empty
            // toy list yields true.
            _canExecute = _cadToys.All(t => !t.Locked);
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // No faces and a lock both fail the command, but only the lock is thrown; an empty
            // face list just returns with LastResult false.
            if (!_facesToEdit.HasElements() || CanExecuteException != null)
            {
                LastResult = false;
                if (CanExecuteException != null)
                {
                    throw CanExecuteException;
                }

                return;
            }

            // while this isn't the only place where the face select operations can occur
            // it will caught most of the cases
            Facade.SelectionManager.ClearComponentSelection(true, true);
            
            //if all of the faces are not surfaces, we can't proceed
            if (_facesToEdit.All(info => info.SubEntity.Entity.TypeOfEntity != CADModelEntity.EntityType.Surface))
            {
                LastResult = false;
                return;
            }


            // At least one face is a surface here, yet the whole list, non-surfaces included, is
            // passed on to the removal.
            try
            {
                // State must be saved before the faces change, since Undo restores from these
                // saved states.
                SaveCADStateForModelsWithEditedFaces();

                var sw = Stopwatch.StartNew();

                CadOperations.ModifyFaces(Facade, _facesToEdit, CadFaceOperation.Remove);

                logger.Trace($"deleted {_facesToEdit.Count} faces in {sw.Elapsed.TotalMilliseconds} ms");

            }
            catch (Exception e)
            {
                // A failure is logged and swallowed, and LastResult is set to false.
                LastResult = false;
                logger.Error("exception in Do(), " + e.Message);
            }
        }

        public override void Undo()
        {
            // Restores the model states saved before the faces were removed.
            RestoreCADStateAllModels();
        }
        
        public override string Description
        {
            get => Strings.Remove_Faces;
            // Assignments are ignored, so the description stays the localized remove-faces text.
            set
            {
                //read only
            }
        }
    }
}
