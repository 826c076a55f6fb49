/*
 * Exposes the edge and surface filter distances of a surface construction to scripts. Both are
 * nullable and work only through a CADFeatureBehavior. Getters return null for any other behavior;
 * otherwise they read the settings object, cast to CADFeatureBehaviorSettings, and convert
 * building length to display length. Setters skip null. For a CADFeatureBehavior they send a
 * SetPropertyOrFieldCommand to the settings object, run it synchronously and wait for changes, and
 * with any other behavior they do nothing.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Geometry;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.Scripting;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace BrasaVel.Data
{
	/// <summary>
	/// Class representing a surface (CAD) construction
	/// </summary>
	[ExposeToScripting("Surface object")]
	public class IN_Surface : IN_ConstructionBase<GeometryConstructionToyViewModel>
	{
		public IN_Surface() : base() { }

		public IN_Surface(GeometryConstructionToyViewModel toy) : base(toy) { }

		public IN_Surface(string constructionName) : base(constructionName) { }

		/// <summary>
		/// Get or set the edge filter distance.
		/// Setting will only work if the underlying CADFeatureBehavior exists.
		/// </summary>
		[Parameter("Edge Filter Distance")]
		public double? EdgeFilterDistance
		{
			get
			{
				// For double? the default is null, so scripts see a missing value rather than
				// zero.
				if (ViewModel.Toy.Behavior is not CADFeatureBehavior cadFeatureBehavior)
					return default;
				return ConvertFromBuildingToDisplayLength(((CADFeatureBehaviorSettings)cadFeatureBehavior.Settings).EdgeFilterDistance);
			}
			set
			{
				// Comparing a double? with default matches only null, so zero and negative values
				// still reach the command.
				if (value == default)
					return;

				if (ViewModel.Toy.Behavior is CADFeatureBehavior cadFeatureBehavior)
				{
					// The cast throws InvalidCastException if the settings object is of another
					// type.
					var settings = (CADFeatureBehaviorSettings)cadFeatureBehavior.Settings;
					// The command edits the settings object, while the construction's toy is
					// passed as the last argument.
					var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, settings, "EdgeFilterDistance", ConvertToBuildingLength(value.Value),
						ViewModel.GetToy())
					{ Description = Strings.Set + " " + PropertyStrings.EdgeFilterDistance };

					RunSync(cmd);
					WaitForChanges();
				}
			}
		}

		/// <summary>
		/// Get or set the surface filter distance.
		/// Setting will only work if the underlying CADFeatureBehavior exists.
		/// </summary>
		[Parameter("Surface Filter Distance")]
		public double? SurfaceFilterDistance
		{
			get
			{
				if (ViewModel.Toy.Behavior is not CADFeatureBehavior cadFeatureBehavior)
					return default;
				return ConvertFromBuildingToDisplayLength(((CADFeatureBehaviorSettings)cadFeatureBehavior.Settings).SurfaceFilterDistance);
			}
			set
			{
				// As with the edge distance, only null is ignored here.
				if (value == default)
					return;

				if (ViewModel.Toy.Behavior is CADFeatureBehavior cadFeatureBehavior)
				{
					var settings = (CADFeatureBehaviorSettings)cadFeatureBehavior.Settings;
					var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, settings, "SurfaceFilterDistance", ConvertToBuildingLength(value.Value),
						ViewModel.GetToy())
					{ Description = Strings.Set + " " + PropertyStrings.SurfaceFilterDistance };

					RunSync(cmd);
					WaitForChanges();
				}
			}
		}

		// I solemnly swear this function should not do anything:
		[ScriptableMethod("Hide this from Ui.  Not applicable for surface feature.", true)]
		public void CreateNominalFromActual() { }
	}
}
