/*
 * A view model for a points-export toy that shows six checkboxes backed by an
 * ExportPointsToCsvSettings object and builds a command writing points to CSV. Each BoolValue
 * reads its flag from the settings object. On change, it issues a SetViewModelPropertyCommand for
 * that same flag through the ExportPointsToCsvSettings property, so edits go through the command
 * system. CommonInit builds these wrappers after construction and again in OnFacadeAssigned. The
 * settings object is serialized after the base data and read back in that order.
 */
using System.Linq;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys.Export
{
	[Blur( "PlayExportPointsViewModel", 0 )]
	public class PlayExportPointsViewModel : PlayExportBaseViewModel<PlayExportPoints>
	{
		/// <summary>
		/// These wrappers are created in CommonInit; on a deserialized instance they stay null
		/// until OnFacadeAssigned runs.
		/// </summary>
		private BoolValue _exportDirectionDisplay;
		private BoolValue _exportIntensitiesDisplay;
		private BoolValue _exportQualitiesDisplay;
		private BoolValue _exportErrorsDisplay;
		private BoolValue _exportBoundariesDisplay;
		private BoolValue _reverseExportDirectionDisplay;
		/// <summary>
		/// A new toy starts with only ExportDirection on; when loading, the deserializing
		/// constructor replaces this object with the saved one.
		/// </summary>
		private ExportPointsToCsvSettings _exportPointsToCsvSettings = new ExportPointsToCsvSettings("",
																								true,
																								SaveBehaviorOption.DateAndTimePrefix,
																								true,
																								false,
																								false,
																								false,
																								false,
																								false);

		public PlayExportPointsViewModel( PlayExportPoints toy, IFacade facade ) : base( toy, facade )
		{
			CommonInit();
		}

		/// <summary>
		/// The base setup runs first, then all six wrappers are rebuilt. Each closure reads
		/// _exportPointsToCsvSettings when it is called, so a settings object replaced through the
		/// setter is seen without rebuilding.
		/// </summary>
		protected override void CommonInit()
		{
			base.CommonInit();

			// GetPropOrField names the flag on the current settings object. The selector casts the
			// view model to this type to reach its settings, and the checkbox is disabled while
			// Toy is locked.
			_exportDirectionDisplay = new BoolValue(
				() => PropertyStrings.Export_Direction,
				DisplayPropertyTooltip.None)
			{
				DataSource = () => _exportPointsToCsvSettings.ExportDirection,
				CommandWhenChanged = newVal => new SetViewModelPropertyCommand(Facade,
													 _exportPointsToCsvSettings.GetPropOrField(nameof(_exportPointsToCsvSettings.ExportDirection)),
													 Toy,
													 vm => ((PlayExportPointsViewModel)vm).ExportPointsToCsvSettings,
													 newVal),
				EnabledCheck = () => !Toy.Locked
			};
			_exportIntensitiesDisplay = new BoolValue(
				() => PropertyStrings.Export_Intensities,
				DisplayPropertyTooltip.None)
			{
				DataSource = () => _exportPointsToCsvSettings.ExportIntensities,
				CommandWhenChanged = newVal => new SetViewModelPropertyCommand(Facade,
													 _exportPointsToCsvSettings.GetPropOrField(nameof(_exportPointsToCsvSettings.ExportIntensities)),
													 Toy,
													 vm => ((PlayExportPointsViewModel)vm).ExportPointsToCsvSettings,
													 newVal ),
				EnabledCheck = () => !Toy.Locked
			};
			_exportQualitiesDisplay = new BoolValue(
				() => PropertyStrings.Export_Qualities,
				DisplayPropertyTooltip.None)
			{
				DataSource = () => _exportPointsToCsvSettings.ExportQualities,
				CommandWhenChanged = newVal => new SetViewModelPropertyCommand(Facade,
													 _exportPointsToCsvSettings.GetPropOrField(nameof(_exportPointsToCsvSettings.ExportQualities)),
													 Toy,
													 vm => ((PlayExportPointsViewModel)vm).ExportPointsToCsvSettings,
													 newVal ),
				EnabledCheck = () => !Toy.Locked
			};
			_exportErrorsDisplay = new BoolValue(
				() => PropertyStrings.Export_Errors,
				DisplayPropertyTooltip.None)
			{
				DataSource = () => _exportPointsToCsvSettings.ExportErrors,
				CommandWhenChanged = newVal => new SetViewModelPropertyCommand(Facade,
													 _exportPointsToCsvSettings.GetPropOrField(nameof(_exportPointsToCsvSettings.ExportErrors)),
													 Toy,
													 vm => ((PlayExportPointsViewModel)vm).ExportPointsToCsvSettings,
													 newVal ),
				EnabledCheck = () => !Toy.Locked
			};
			_exportBoundariesDisplay = new BoolValue(
				() => PropertyStrings.Export_Boundaries,
				DisplayPropertyTooltip.None)
			{
				DataSource = () => _exportPointsToCsvSettings.ExportBoundaries,
				CommandWhenChanged = newVal => new SetViewModelPropertyCommand(Facade,
													 _exportPointsToCsvSettings.GetPropOrField(nameof(_exportPointsToCsvSettings.ExportBoundaries)),
													 Toy,
													 vm => ((PlayExportPointsViewModel)vm).ExportPointsToCsvSettings,
													 newVal ),
				EnabledCheck = () => !Toy.Locked
			};
			_reverseExportDirectionDisplay = new BoolValue(
				() => PropertyStrings.Reverse_Export_Direction,
				DisplayPropertyTooltip.None)
			{
				DataSource = () => _exportPointsToCsvSettings.ReverseDirection,
				CommandWhenChanged = newVal => new SetViewModelPropertyCommand(Facade,
													 _exportPointsToCsvSettings.GetPropOrField(nameof(_exportPointsToCsvSettings.ReverseDirection)),
													 Toy,
													 vm => ((PlayExportPointsViewModel)vm).ExportPointsToCsvSettings,
													 newVal ),
				EnabledCheck = () => !Toy.Locked
			};
		}

		/// <summary>
		/// Reads the settings object after the base data, mirroring Serialize; CommonInit is left
		/// to OnFacadeAssigned.
		/// </summary>
		protected PlayExportPointsViewModel( BlurSerializer s ) : base( s )
		{
			_exportPointsToCsvSettings = (ExportPointsToCsvSettings)s.ReadObject();
		}

		/// <summary>
		/// Base data goes first and the settings object second, the order the protected constructor
		/// expects.
		/// </summary>
		public override void Serialize( BlurSerializer s )
		{
			base.Serialize( s );
			s.Write( _exportPointsToCsvSettings );
		}

		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}

		/// <summary>
		/// The setter swaps the whole settings object, which the display wrappers pick up on their
		/// next read.
		/// </summary>
		public ExportPointsToCsvSettings ExportPointsToCsvSettings
		{
			get => _exportPointsToCsvSettings;
			set => _exportPointsToCsvSettings = value;
		}

		/// <summary>
		/// Orders 16 to 21 place the six checkboxes in sequence among the toy's displayed
		/// properties, each with the label-left boolean template.
		/// </summary>
		[Property(Order = 16, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue ExportDirectionDisplay
		{
			get { return _exportDirectionDisplay; }
		}
		[Property(Order = 17, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue ExportIntensitiesDisplay
		{
			get { return _exportIntensitiesDisplay; }
		}
		[Property(Order = 18, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue ExportQualitiesDisplay
		{
			get { return _exportQualitiesDisplay; }
		}
		[Property(Order = 19, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue ExportErrorsDisplay
		{
			get { return _exportErrorsDisplay; }
		}
		[Property(Order = 20, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue ExportBoundariesDisplay
		{
			get { return _exportBoundariesDisplay; }
		}
		[Property(Order = 21, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue ReverseExportDirectionDisplay
		{
			get { return _reverseExportDirectionDisplay; }
		}

		protected override ICommandBase GetExportCommand()
		{
			// create a list of objects to export

			var allToys = _exportEverything
				? Facade.ViewModelManager.AllToyViewModels.Select(tvm => tvm.GetToy()).ToList()
				: GetSelectedVmsForExport().Select(tvm => tvm.GetToy()).ToList();
			
			// Remove the InputBuckets that are grouped inside Mesh GeometryConstructions from the list, add the GeometryConstruction instead.
			//   This will export the points from the GC and any IBs that aren't in GCs
			var inputBucketsToExport = allToys.Where(t => t is InputBucket).ToList();
			// Example: the list holds GeometryConstruction G, bucket A whose parent is G, and
			// bucket B whose parent is not in the list. A is removed and B stays.
			foreach(var t in inputBucketsToExport)
			{
				// The as cast yields null for a parent that is not a GeometryConstruction, so such
				// buckets are always kept.
				var parentGC = t.GetParent() as GeometryConstruction;
				if( parentGC != null && allToys.Contains( parentGC ) )
					allToys.Remove( t );
			}

			// Built from the reduced list; this same list and info go to the command together.
			var info = ExportedPointsInfo.GetPointsAndDirectionsForExport( allToys );

			// finally, modify the file name to reflect the save behavior
			if( ExportSettings.Option != SaveBehaviorOption.Overwrite)
				ExportSettings.OutputFilePath = ExportSettings.Option.AugmentFileNameForSaveBehavior( ExportSettings.OutputFilePath );

			// Gets the path after any save-behavior change, which was also written back into
			// ExportSettings.
			return new Commands.ExportPointsCommand( Facade, ExportSettings.OutputFilePath, allToys, info );
		}

		protected override IEnumerable<IPromptStep> SelectTargetsPromptStep()
		{
			// The holder wraps Toy for the prompt step, and the iterator yields exactly one step.
			var toyHolder = new ToyHolder<PlayExportPoints> { Toy = Toy };
			yield return new SelectTargetsForPlayExportPointsStep( Facade, toyHolder );
		}

		protected override bool IsValidChildForExportWrapper(ICubbyViewModel cvm)
		{
			// Unlike the criteria and QDAS view models, the cubby view model goes straight to
			// IsValidChild without mapping to a toy view model.
			return Commands.ExportPointsCommand.IsValidChild(cvm);
		}

		protected override string GetFileNameFromDialog()
		{
			var d = GarsaliaLightVmBase.Injector.GetInstance<ISaveFileService>();
			d.DefaultExt = "csv";
			d.Filter = "CSV File (*.csv) | *.csv";
			// The dialog is pre-filled with the localized points name plus .csv; cancelling
			// returns null below.
			d.FileName = Strings.Points + ".csv";
			d.AddExtension = true;
			d.OverwritePrompt = true;
			d.PromptTitle = PropertyStrings.ExportToCsv;
			return d.ShowDialog() != true ? null : d.FileName;
		}
	}
}
