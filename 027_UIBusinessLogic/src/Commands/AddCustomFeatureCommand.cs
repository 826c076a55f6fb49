/*
 * Adds a new custom feature to the building as one undoable step: the feature is created and
 * placed, and the cubby that placement returns is recorded for undo.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using UI.Localization;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    public class AddCustomFeatureCommand : CommandWithCubbyResultsBase
    {
        public AddCustomFeatureCommand(IFacade facade) : base(facade)
        {
        }

        /// <summary>
        /// This is never assigned, so it stays null and nothing blocks execution.
        /// </summary>
        public override Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            var customFeature = new CustomFeature();
            var cubby = Building.AddToy(GARSALIA.Data.Metrology.Strings.Custom_Feature, customFeature);
            // It is the cubby returned by AddToy, not the feature itself, that is handed to the
            // undo record.
            AddToUndo(cubby, cancelToken);
        }

        /// <summary>
        /// The setter discards any value, so the description always comes from the localized
        /// string.
        /// </summary>
        public override string Description { get => CommandStrings.Add_Custom_Feature; set { } }
    }
}
