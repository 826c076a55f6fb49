/*
 * Adds report items to a report section for each reportable toy among the inputs.
 * GetReportableToys keeps a toy only when the report factory can build a report for it, and it
 * asks for SPC reports when the owning report is an SPCReportToy. A cross-section cut is wrapped
 * in a new drawing, sized from the section template's content region or from the page layout, and
 * the cut is then added to that drawing. Other toys are added directly. When an Index is given,
 * each new item is moved there and the index advances, so the batch keeps its input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Reporting.Reports;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
	public class AddReportItemCommand : CommandWithToyResult<ReportItemToy>
	{
		public override Exception CanExecuteException
		{
			get
			{
				// A locked section rejects the command, and Do rethrows this same check.
				if (!ReportSectionToy.Locked)
				{
					return null;
				}
				return new UI.BusinessLogic.Base.CommandFailureException(CommandStrings.CommandPreventedToyLocked);
			}
		}
		public AddReportItemCommand(IFacade facade, ReportSectionToy reportSectionToy, IEnumerable<Toy> toysToWrap, int index = -1) : base(facade)
		{
			// A null input becomes an empty list, which makes Do return with LastResult false.
			ToysToWrap = toysToWrap?.ToList() ?? new List<Toy>();
			ReportSectionToy = reportSectionToy;
			Index = index;
		}

		public List<Toy> ToysToWrap { get; set; }
		public ReportSectionToy ReportSectionToy { get; set; }
		public int Index { get; set; }

		public override string Description
		{
			get { return CommandStrings.Add_Report_Item; }
			set { }
		}

		public override void Do(CancellationToken cancelToken = default(CancellationToken))
		{
			if (CanExecuteException != null)
			{
				throw CanExecuteException;
			}

			var toysToWrap = GetReportableToys(ToysToWrap, Facade, ReportSectionToy.GetFirstInstanceOfTypeInFirstPathToRoot<ReportToy>());

			// Nothing reportable: LastResult is set to false, and no items, undo entries or dirt
			// sweep follow.
			if (!toysToWrap.Any())
			{
				LastResult = false;
				return;
			}

			foreach (var toy in toysToWrap)
			{
				if (toy is CrossSectionCutToy crossSectionCutToy)
				{
					var drawingSettings = new NewDrawingSettings()
					{
						DrawingType = DrawingType.Normal,
						NewDrawingName = toy.Name + " " + Strings.Drawing + "1",
					};

					// Finds the first child of the section template that is a content-region
					// annotation, then its view model. A missing link anywhere in this chain
					// leaves drawingToy null.
					var drawingToy = Facade.ViewModelManager
							.ViewModelForToy(
								ReportSectionToy.GetSectionTemplateToy()?
									.Children
									.Select(c => c.GetToy() as DrawingAnnotation)?
									.FirstOrDefault(t => t != null && t.AnnotationType == AnnotationType.ContentRegion)
							) as DrawingContentRegionViewModel;

					// Without a content region, the drawing takes the page layout's width and
					// height.
					drawingSettings.Width = drawingToy?.Width ?? PageLayoutSettings.Instance.PageWidth;
					drawingSettings.Height = drawingToy?.Height ?? PageLayoutSettings.Instance.PageHeight;


					var addDrawingCommand = new AddDrawingCommand(Facade, drawingSettings);
					DoNestedCommand(addDrawingCommand, cancelToken);

					// The report item wraps the new drawing rather than the cut itself. Its name
					// is the toy's name formatted with NameWithInstanceCount.
					var newCub = Facade.Building.AddReportItem(
						ReportSectionToy,
						string.Format(CommandStrings.NameWithInstanceCount, toy.Name),
						addDrawingCommand.NewDrawingToy)!;

					AddToUndo(newCub, cancelToken);

					MoveToProperIndexIfNeeded(newCub, cancelToken);

					// The cross section is attached only after the item has been placed and moved.
					AddDrawingCrossSectionCommand addCsCommand = new AddDrawingCrossSectionCommand(Facade, addDrawingCommand.NewDrawingToy, crossSectionCutToy);
					DoNestedCommand(addCsCommand, cancelToken);
				}
				else
				{
					// The "as" cast gives null for toys that are not MetrologyBuildingToy.
					var newCub = Facade.Building.AddReportItem(
						ReportSectionToy,
						string.Format(CommandStrings.NameWithInstanceCount, toy.Name),
						toy as MetrologyBuildingToy)!;

					AddToUndo(newCub, cancelToken);

					MoveToProperIndexIfNeeded(newCub, cancelToken);
				}
			}

			RequestDirtSweep();
		}

		private void MoveToProperIndexIfNeeded(Cubby newCub, CancellationToken cancelToken)
		{
			// An Index of -1 means no move. For example, Index 2 with three items places them at
			// 2, 3 and 4 in input order.
			if (Index > -1)
			{
				var moveCommand = new MoveCommand(Facade, newCub.Yield(), ReportSectionToy, index: Index);
				DoNestedCommand(moveCommand, cancelToken);
				Index++;
			}
		}


		/// <summary>
		/// For a node, its reportable children (including drill containers) are collected as well
		/// as the node itself. Distinct drops repeats, so a toy passed directly and also found as a
		/// child of a passed node appears once.
		/// </summary>
		public static List<Toy> GetReportableToys(IEnumerable<Toy> sourceToys, IFacade facade, ReportToy reportToy)
		{
			var factory = GarsaliaLightVmBase.Injector.GetInstance<IReportFactory>();
			var outputToys = new List<Toy>();

			foreach (var sourceToy in sourceToys)
			{
				if (sourceToy is Node src)
				{
					foreach (var childToy in src.GetChildToysAndDrillContainers())
					{
						if (factory.GetNewReportFromObjectType(childToy, facade, reportToy is SPCReportToy) != null)
						{
							outputToys.Add(childToy);
						}
					}
				}

				if (factory.GetNewReportFromObjectType(sourceToy, facade, reportToy is SPCReportToy) != null)
				{
					outputToys.Add(sourceToy);
				}
			}

			return outputToys.Distinct().ToList();
		}
	}
}
