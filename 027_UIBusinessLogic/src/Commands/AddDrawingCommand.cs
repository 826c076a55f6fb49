/*
 * Creates a new drawing under a drawings group or a report templates group, registers it for undo,
 * then sets its page size and any starting content through nested commands. Do chooses the parent
 * group by drawing type and takes the name from the settings or a default. It adds the drawing and
 * keeps the result in NewDrawingToy, which the nested commands then use. Drawing type and page
 * size are set on the new toy's view model, so Do waits for that view model before setting them.
 */
using System;
using System.Linq;
using System.Threading;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using UI.Settings;
using UI.Localization;
using UI.Settings.Base;
using Prism.Properties;

namespace UI.BusinessLogic.Commands
{
	public class AddDrawingCommand : CommandWithCubbyResultsBase
	{
		private readonly NewDrawingSettings _settings;

		/// <summary>
		/// Always null, so this command never supplies a blocking exception of its own.
		/// </summary>
		public override Exception CanExecuteException
		{
			get
			{
				return null;
			}
		}

		public AddDrawingCommand(IFacade facade, NewDrawingSettings settings) : base(facade)
		{
			_settings = settings;
		}

		public DrawingToy NewDrawingToy { get; set; }

		public override void Do(CancellationToken cancelToken = default(CancellationToken))
		{
			SignalAnalytics("Drawing");

			Node parentNode;
			
			var measurementRoot = Facade.Building.DataNode.GetToy().GetFirstHolderOfMe();

			// Layout and Figure drawings go under the drawings group, and every other type goes
			// under the report templates group. Passing DoNestedCommand lets any group creation
			// run as a nested command of this one.
			if (_settings.DrawingType == DrawingType.Layout || _settings.DrawingType == DrawingType.Figure)
			{
				parentNode = CreateGroupCommand.GetOrCreateGroupNode(Facade, measurementRoot, Strings.Drawings, DoNestedCommand);
			}
			else // templates
			{
				parentNode = CreateGroupCommand.GetOrCreateGroupNode(Facade, measurementRoot, CommandStrings.Report_Templates, DoNestedCommand);
			}

			// With no name set, the default is the type's localized word plus "1", e.g. a Figure
			// gets Strings.Figure + "1". A type missing from the switch leaves the name empty.
			var name = string.Empty;
			if (_settings.NewDrawingName == null)
			{
				switch (_settings.DrawingType)
				{
					case (DrawingType.Layout):
						name = Strings.Drawing + "1";
						break;
					case (DrawingType.Figure):
						name = Strings.Figure + "1";
						break;
					case (DrawingType.PageTemplate):
						name = CommandStrings.Page_Layout + "1";
						break;
					case (DrawingType.TitlePageTemplate):
						name = Strings.Title_Page + "1";
						break;
				}
			}
			else
			{
				name = _settings.NewDrawingName;
			}

			//Don't use the DrawingSettings API, we need to do undo here
			var newDrawingCubby = Facade.Building.AddDrawing(parentNode, name, new DrawingToy());
			// The new cubby joins this command's undo record before any nested command adds
			// content to it.
			AddToUndo(newDrawingCubby, cancelToken);

			NewDrawingToy = newDrawingCubby.GetToy() as DrawingToy;

			// Only page templates get a title annotation, added as a nested command on the new
			// drawing.
			if (_settings.DrawingType == DrawingType.PageTemplate) // create title group node
			{				
				var command = new AddDrawingAnnotationCommand(Facade, NewDrawingToy, AnnotationType.Title);
				DoNestedCommand(command, cancelToken);
			} 

			// The drawing type and page size live on the view model, not the toy, so this line
			// blocks until the new toy has been wrapped.
			var viewModel = (DrawingToyViewModel) Facade.ViewModelManager.WaitForToyToBeWrapped(NewDrawingToy); //HACK: timing issue with waiting for wrapping without this. 
			viewModel.DrawingType = _settings.DrawingType;

			var width = _settings.Width;
			var height = _settings.Height;
			// Only width is tested. A zero width replaces both width and height, even a height
			// that was given: Figure drawings use the figure size and all other types use the page
			// size.
			if (width.IsEqualWithinTolerance(0)) //If the width is 0, then just take it from the settings.
			{
				width = _settings.DrawingType == DrawingType.Figure ? PageLayoutSettings.Instance.FigureWidth : PageLayoutSettings.Instance.PageWidth;
				height = _settings.DrawingType == DrawingType.Figure ? PageLayoutSettings.Instance.FigureHeight : PageLayoutSettings.Instance.PageHeight;
			}

			viewModel.UpdatePageSizeAndOrientation(PageLayoutSettings.Instance.PageName, PageLayoutSettings.Instance.PageOrientation, width, height);

			// A quick drawing gets exactly one starting view: a cross-section view when the
			// settings carry a cross section, and a graphical view otherwise.
			if (_settings.QuickDrawing)
			{
				if (_settings.CrossSection != null)
				{
					var command = new AddDrawingCrossSectionCommand(Facade, NewDrawingToy, _settings.CrossSection);
					DoNestedCommand(command, cancelToken);
				}
				else //If no cs, then graphical view in top left viewport
				{
					var command = new AddDrawingGraphicalViewCommand(Facade, NewDrawingToy);
					DoNestedCommand(command, cancelToken);
				}
			}
			RequestDirtSweep();
		}

		/// <summary>
		/// The setter ignores its value, so the description always follows the current settings.
		/// </summary>
		public override string Description
		{
			get { return AddDrawingUserAction.GetMenuTitle(_settings); }
			set { }
		}
	}
}
