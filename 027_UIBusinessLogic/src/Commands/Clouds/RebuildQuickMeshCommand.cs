/*
 * Rebuilds the preview mesh of an IPreviewMesh object as a cancellable, non-undoable command. A
 * locked toy blocks it, and an object that can't rebuild makes it do nothing. A failed rebuild is
 * reported only when it wasn't cancelled.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Clouds
{
    public class RebuildQuickMeshCommand : CommandBase
    {
        private readonly IPreviewMesh _meshCreator;

        public RebuildQuickMeshCommand(IFacade facade, IPreviewMesh meshCreator) : base(facade)
        {
            _meshCreator = meshCreator;
        }

        public override Exception CanExecuteException => _meshCreator is Toy t && t.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        protected override bool Undoable => false;
        public override bool IsCancelable => true;

        public override void Do(CancellationToken cancelToken = default)
        {
            // A null creator, or one that can't rebuild, ends quietly without an error.
            if(_meshCreator?.CanRebuildPreviewMesh != true)
                return;

            // A false result after cancellation counts as a normal stop; only a false result
            // without cancellation throws.
            if(!_meshCreator.RebuildPreviewMeshFromCloudData(cancelToken) && !cancelToken.IsCancellationRequested) 
                throw new CommandFailureException(CommandStrings.UnableToRebuildQuickMesh);
        }

        /// <summary>
        /// User presented description of command.
        /// </summary>
        public override string Description
        {
            get => CommandStrings.RebuildQuickMesh;
            set { }
        }
    }
}
