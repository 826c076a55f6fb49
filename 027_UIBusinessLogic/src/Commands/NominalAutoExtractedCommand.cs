using System;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command simply allows an Undo to delete
    /// any nominal that was automatically extracted.
    /// </summary>
    public class NominalAutoExtractedCommand : CommandBase
    {
        private readonly DeleteCommand _deleteCommand;
        private bool _alreadyDone;

        public override Exception CanExecuteException => null;

        public NominalAutoExtractedCommand(IFacade facade, IEnumerable<Cubby> nominalCubbies) : base(facade)
        {
            _deleteCommand = new DeleteCommand(facade, nominalCubbies);
        }

        /// <summary>
        /// The nominal already exists when this runs, so Do is a no-op and the cost falls on Undo.
        /// </summary>
        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // The Cubby has already been added, so we don't need to delete it to undo it.
        }

        public override void Undo()
        {
            // Since we don't delete the Item during Do, we undo needs to delete the item
            // Yet, since we don't want to lose the Data, we go ahead and "Do" the Delete Command in case we don't need to Undo it.
            if (_alreadyDone)
            {
                _deleteCommand.Redo();
            }
            else
            {
                _alreadyDone = true;
                _deleteCommand.Do();
            }
        }

        public override void Redo()
        {
            // Redo brings the nominal back by undoing the delete. This requires an Undo to have
            // run first.
            _deleteCommand.Undo();
        }

        public override string Description { get { return CommandStrings.AutoExtractionOfNominal; } set { } }
    }
}
