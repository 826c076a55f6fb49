/*
 * Base for commands that edit CAD faces. It holds the faces to edit and saves the CAD state of
 * each model that owns one of them, once per model. Derived commands can then restore those
 * states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public abstract class EditCadCommandBase : SaveRestoreCADStateBase
    {
        protected List<SelectedObCADModelInfo> _facesToEdit;

        public EditCadCommandBase(IFacade facade, IEnumerable<SelectedObCADModelInfo> facesToEdit)
            : base(facade)
        {
            // Copied into a new list, so later changes to the caller's sequence do not affect the
            // command; a null sequence throws here.
            _facesToEdit = facesToEdit.ToList();
        }

        protected void SaveCADStateForModelsWithEditedFaces()
        {
            try
            {
                //loop through the faces we are to edit and extract their CADModels
                // keeping track of them so as not to we don't save any of these
                // models more than once

                var cadModelSet = new HashSet<CADModel>();

                foreach (SelectedObCADModelInfo info in _facesToEdit)
                {
                    // The face's owning object must expose a CADToy with a model; anything else
                    // resolves to null and is logged and skipped rather than saved.
                    var cadModel = ((info.Ob as IExposeToy)?.GetToy() as CADToy)?.Model;
                    if (cadModel != null)
                    {
                        if (!cadModelSet.Contains(cadModel))
                        {
                            SaveCADState(cadModel);
                            cadModelSet.Add(cadModel);
                        }
                    }
                    else
                    {
                        logger.Warn("entry in faces to edit list has an invalid object reference");
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so models handled before the failure stay saved
                // and later ones do not.
                logger.Error("exception in SaveCADStateForModelsWithEditedFaces(), " + e.Message);
            }
        }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("EditCadCommandBase");
    }
}
