/*
 * A view model for a criteria-export toy that turns the toy's targets into a command writing
 * criteria to a CSV file. GetExportCommand takes either every toy view model or the base class's
 * selection, drops input buckets, and keeps only toys the criteria-selection prompt step would
 * accept. It then adjusts the output path for the save behavior. The base class calls the
 * overridden hooks for the target prompt, the child check and the save dialog. CommonInit runs
 * after normal construction and again when a facade is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys.Export
{
	[Blur( "PlayExportCriteriaViewModel", 0 )]
	public class PlayExportCriteriaViewModel : PlayExportBaseViewModel<PlayExportCriteria>
	{
		public PlayExportCriteriaViewModel( PlayExportCriteria toy, IFacade facade ) : base( toy, facade )
		{
			CommonInit();
		}
		/// <summary>
		/// Used by the Blur serializer; CommonInit is not called here and runs later in
		/// OnFacadeAssigned.
		/// </summary>
		protected PlayExportCriteriaViewModel( BlurSerializer s ) : base( s )
		{
		}

		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}

		protected override ICommandBase GetExportCommand()
		{
			// _exportEverything chooses the whole model; otherwise only the view models the base
			// class reports as selected are taken.
			var allToys = _exportEverything
				? Facade.ViewModelManager.AllToyViewModels.Select(tvm => tvm.GetToy()).ToList()
				: GetSelectedVmsForExport().Select( tvm => tvm.GetToy() ).ToList();
			// Input buckets are dropped before the selectability test, so they never reach the
			// criteria command.
			allToys.RemoveAll(t => t is InputBucket);

			// get the valid export children
			var criteriaToExport = new List<Toy>();
			// The prompt step's IsObjectSelectable is the filter, so the exported set matches what
			// the step would let the user pick.
			var validExportPrompt = new SelectExportCriteriaItemsStep( Facade );
			foreach( var t in allToys )
			{
				if (validExportPrompt.IsObjectSelectable(t))
					criteriaToExport.Add(t);
			}

			// finally, modify the file name to reflect the save behavior
			if(ExportSettings.Option != SaveBehaviorOption.Overwrite)
				ExportSettings.OutputFilePath = ExportSettings.Option.AugmentFileNameForSaveBehavior( ExportSettings.OutputFilePath );

			// The command gets the path after any save-behavior change, and that changed path was
			// also stored back into ExportSettings.
			return new ExportCriteriaToCsvFileCommand(Facade, ExportSettings.OutputFilePath, criteriaToExport);
		}

		protected override IEnumerable<IPromptStep> SelectTargetsPromptStep()
		{
			var toyHolder = new ToyHolder<PlayExportCriteria>{Toy = Toy};
			yield return new SelectTargetsForPlayExportCriteriaStep( Facade, toyHolder );
		}

		protected override bool IsValidChildForExportWrapper(ICubbyViewModel cvm)
		{
			// The cubby's toy is mapped back to its view model, since the command's IsValidChild
			// takes a view model.
			var toy = Facade.ViewModelManager.ViewModelForToy(cvm.GetToy());
			return ExportCriteriaToCsvFileCommand.IsValidChild(toy);
		}

		protected override string GetFileNameFromDialog()
		{
			var d = GarsaliaLightVmBase.Injector.GetInstance<ISaveFileService>();
			d.DefaultExt = "csv";
			d.Filter = "CSV (*.csv)|*.csv";
			d.AddExtension = true;
			d.OverwritePrompt = true;
			d.PromptTitle = Strings.Export_Criteria_To_Csv;
			// ShowDialog returning false or null counts as cancel and gives null; otherwise the
			// chosen file name is returned.
			return d.ShowDialog() != true ? null : d.FileName;
		}
	}
}
