/*
 * Holds six on/off flags that control which point data goes into a CSV export, and saves and loads
 * them with the Blur serializer. Serialize writes the flags in a fixed order, and the protected
 * constructor reads them back in that same order. A copy constructor lets callers duplicate the
 * flags.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys.Export
{
	[Blur( "ExportPointsToCsvSettings", 0 )]
	public class ExportPointsToCsvSettings : IBlurSerializable
	{
		#region Interface IBlurSerializable

		/// <summary>
		/// The flags are written in the exact order the protected constructor reads them, so
		/// reordering or adding one on only one side misreads saved data.
		/// </summary>
		public void Serialize( BlurSerializer s )
		{
			s.Write( ExportDirection );
			s.Write( ExportIntensities );
			s.Write( ExportQualities );
			s.Write( ExportErrors );
			s.Write( ExportBoundaries );
			s.Write( ReverseDirection );
		}

		#endregion
		/// <summary>
		/// The Blur serializer uses this constructor when loading; it reads six booleans in the
		/// order Serialize wrote them.
		/// </summary>
		protected ExportPointsToCsvSettings( BlurSerializer s )
		{
			ExportDirection = s.ReadBool();
			ExportIntensities = s.ReadBool();
			ExportQualities = s.ReadBool();
			ExportErrors = s.ReadBool();
			ExportBoundaries = s.ReadBool();
			ReverseDirection = s.ReadBool();
		}
		public ExportPointsToCsvSettings(string outputFilePath, bool promptForFileName, SaveBehaviorOption option, bool exportDirection, bool exportIntensities, bool exportQualities, bool exportErrors, bool exportBoundaries, bool reverseDirection)
		{
			ExportDirection = exportDirection;
			ExportIntensities = exportIntensities;
			ExportQualities = exportQualities;
			ExportErrors = exportErrors;
			ExportBoundaries = exportBoundaries;
			ReverseDirection = reverseDirection;
		}
		/// <summary>
		/// Copies the six flags, so the new instance can be edited without touching exportInfo; a
		/// null exportInfo throws NullReferenceException on the first read.
		/// </summary>
		public ExportPointsToCsvSettings(ExportPointsToCsvSettings exportInfo)
		{
			ExportDirection = exportInfo.ExportDirection;
			ExportIntensities = exportInfo.ExportIntensities;
			ExportQualities = exportInfo.ExportQualities;
			ExportErrors = exportInfo.ExportErrors;
			ExportBoundaries = exportInfo.ExportBoundaries;
			ReverseDirection = exportInfo.ReverseDirection;
		}

		/// <summary>
		/// PlayExportPointsViewModel binds its checkboxes to these properties by name through
		/// nameof, so renaming one changes what those bindings resolve.
		/// </summary>
		public bool ExportDirection { get; set; }
		public bool ExportIntensities { get; set; }
		public bool ExportQualities { get; set; }
		public bool ExportErrors { get; set; }
		public bool ExportBoundaries { get; set; }
		public bool ReverseDirection { get; set; }
	}
}
