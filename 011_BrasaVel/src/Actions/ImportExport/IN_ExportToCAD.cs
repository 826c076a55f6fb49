using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Data;
using BrasaVel.Actions.Base;

namespace BrasaVel.Actions.ImportExport
{
	/// <summary>
	/// Exports the listed items to a CAD file whose format is chosen by the extension of FilePath.
	/// </summary>
	[Category("Import/Export")]
	[ExposeToScripting(Description = "Export to CAD.")]
	public class IN_ExportToCAD : ScriptingCommandWithFacade<ExportToCADFileCommand>
	{
		#region Constructors

		public IN_ExportToCAD() { }

		public IN_ExportToCAD(string filePath, List<string> exportItems)
		{
			FilePath = filePath;
			ExportItems = exportItems;
		}

		#endregion

		#region Input| Output Properties

		/// <summary>
		/// File path for exported file.
		/// Must be a supported type. (File export extension determines file type)
		/// "File extension '.YADDA' is an unsupported format..."
		/// </summary>
		[Input("File path for exported file. File extension determines export format.")]
		public string FilePath { get; set; }

		/// <summary>
		/// List of items to export in thingpath format (i.e. Damn_Thing%PhysicalToy)
		/// </summary>
		[ListInput("List of items to export", typeof(string), typeof(GARSALIA.Data.Framework.Toy), null, 1, MappedArgument = nameof(ExportToCADFileCommand.ToysToExport))]
		public List<string> ExportItems { get; set; }

		#endregion

		/// <summary>
		/// Verify command is exportable
		/// </summary>
		protected override ExportToCADFileCommand OnGetCommandFromThis()
		{
			//Filepath/type check
			var lastDotIdx = FilePath.LastIndexOf('.');
			// The extension keeps its leading dot, so "part.stp" yields ".stp"; a path with no dot
			// yields an empty extension, which fails the check below.
			var ext = lastDotIdx >= 0 ? FilePath.Substring(lastDotIdx, FilePath.Length - lastDotIdx) : string.Empty;
			// Both sides are upper-cased, so ".stp" and ".STP" match the same format.
			if (!ExportToCADFileCommand.GetCADExportFileExtensions().Select(fmt => fmt.ToUpper()).Contains(ext.ToUpper()))
			{
				throw new ScriptCommandException(
$@"File extension '{ext}' is an unsupported format.  Supported formats are:
.3MF, .SAT, .SAB, .FBX, .IGS, .IGES, .GLTF, .GLB, .JT
.OBJ, .X_T, .PRC, .STP, .STL, .U3D, .WRL and .VRML", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			//Export item check
			InputValidator.Parse(() => ExportItems, out List<GARSALIA.Data.Framework.Toy> paths);
			// Every parsed item must be a PhysicalToy; one item of another type fails the whole
			// export.
			if (paths.Any(i => (i is not GARSALIA.Data.Metrology.PhysicalToy)))
			{
				throw new ScriptCommandException("At least one export item is an invalid type.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			// The display name passed is only the file name of the facade's current path, without
			// its folder.
			return new ExportToCADFileCommand(CurrentFacade, Path.GetFileName(CurrentFacade.FilePathForDisplay), FilePath, paths, CurrentFacade.Building.Converter.DisplayFormatter.UnitsProfile);


		} //OnGetCommandFromThis
	}
}
