/*
 * Lists the report items selected for a report section and opens a prompt to add more to it. The
 * base class gets a filter that accepts only view models whose toy is a ReportItemToy. For
 * loading, each selected report item is swapped for the view model of its report options, and a
 * summary line names the single selection or counts several.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.Bindables
{
	public class SectionInputsBindable : ReportInputsBindableBase
	{
		private readonly ReportSectionToy _sectionToy;
		private ButtonValue _addInputs;
		private TextValue _selectedSectionInputsDisplay;

		public SectionInputsBindable(ReportSectionToy sectionToy, IFacade facade, Func<bool> enabledCheck)
			: base(facade, sectionToy, enabledCheck, true, cvm => cvm.GetToy() is ReportItemToy)
		{
			_sectionToy = sectionToy;
			UpdateReportItemOptionsVm();
		}

		public bool Locked => _sectionToy.Locked;

		public ReportSectionToy SectionToy => _sectionToy;

		[Refreshable]
		public ButtonValue AddInputs
		{
			get
			{
				return _addInputs ??
				       (_addInputs = new ButtonValue {
					       OnUserClicked = () =>
                           {
                               // The add step is given this section as its target, so items chosen
                               // in the prompt go into it.
                               var promptStep = new AddItemToReportStep(Facade, null,
                                   () => _sectionToy);

                               Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptStep,
                                   () => PromptingStrings.Add_Report_Items, null));
                               return null;
                           },
					       EnabledCheck = _enabledCheck
				       });
			}
		}

		[Refreshable]
		public TextValue SelectedSectionInputsDisplay
		{
			get
			{
				return _selectedSectionInputsDisplay ??
				       (_selectedSectionInputsDisplay = new TextValue(() => Facade, () => string.Empty)
				       {
					       DataSource = () =>
                           {
                               var str = new System.Text.StringBuilder(PropertyStrings.ReportOptions);
                               // With no selection the text is empty; with one item it reads the
                               // options label plus " [Name]"; with three it appends the count
                               // string formatted with 3.
                               switch (SelectedItems.Count)
                               {
                                   case 0:
                                       return string.Empty;
                                   case 1:
                                       var toy = SelectedItems[0].ToyViewModel.GetToy();
                                       str.Append($" [{toy.Name}]");
                                       return str.ToString();
                                   default:
                                       str.Append(" " + string.Format(PropertyStrings.__0__items_, SelectedItems.Count));
                                       return str.ToString();
                               }
                           },
					       VisibilityCheck = () => SelectedItems.Any(),
					       EnabledCheck = _enabledCheck
				       });
			}
		}

		/// <summary>
		/// Selections whose toy is not a report item are skipped, and the order of the rest is
		/// kept.
		/// </summary>
		protected override List<IToyViewModel> GetItemsToLoad()
		{
			var returnValue = new List<IToyViewModel>();
			foreach (var selectedItem in SelectedItems)
			{
				if (selectedItem.GetToy() is ReportItemToy reportItemToy)
				{
					returnValue.Add(Facade.ViewModelManager.ViewModelForToy(reportItemToy.GetReportOptions()));
				}
			}

			return returnValue;
		}

		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			// Locked reads straight from the section, so it is raised here for bindings to read
			// the lock state again.
			RaisePropertyChanged(nameof(Locked));
		}
	}
}
