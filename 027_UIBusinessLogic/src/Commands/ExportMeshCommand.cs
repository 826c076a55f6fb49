/*
 * Non-undoable command that writes one mesh toy to a file, using the building's current display
 * length units and working frame. A failed export is raised as a CommandFailureException with a
 * localized message.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ExportMeshCommand : CommandBase
    {
        /// <inheritdoc />
        public override Exception CanExecuteException => null;

        public ExportMeshCommand(IFacade facade, MeshToy meshToy, string filePath) : base(facade)
        {
            MeshToy = meshToy;
            FilePath = filePath;
        }

        private MeshToy MeshToy { get; }
        private string FilePath { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            // A missing mesh ends the command quietly instead of throwing.
            if (MeshToy == null)
            {
                return;
            }

            // The file therefore reflects the user's current unit and frame settings, not fixed
            // ones.
            var success = Building.ExportMesh(MeshToy, Facade.Building.Converter.DisplayFormatter.LengthUnits, Facade.Building.Converter.WorkingFrame, FilePath);
            if (!success)
            {
               throw new CommandFailureException(CommandStrings.Could_not_export_mesh_);
            }
        }

        /// <summary>
        /// Writing a file cannot be reversed, so this command never joins the undo history.
        /// </summary>
        protected override bool Undoable => false;

        public override string Description
        {
            get => CommandStrings.Export_to_STL_MenuItem;
            set { }
        }

        public override string IconResource
        {
            get => "MeshIcon";
        }
    }
}
