using System.ComponentModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using UI.Settings;
using UI.Localization;
using UI.Injection;
using Prism.Properties;
#if UIKIT
using UnsupportedPlugins;
#endif


namespace UI.BusinessLogic.Commands
{
	public class AddDrawingUserAction : UserAction
	{
		public AddDrawingUserAction(IFacade facade, NewDrawingSettings drawingSettings)
			: base(facade)
		{
			DrawingSettings = drawingSettings;
		}

		protected override async Task OnExecute()
		{
			if (Globals.InUnitTest)
				return;

			var drawingSettings = DrawingSettings;

			var crossSectionVm = Facade.UIContext as CrossSectionCutToyViewModel;
			if (crossSectionVm != null)
			{
				drawingSettings = DrawingSettings.MakeCopy();
				drawingSettings.CrossSection = crossSectionVm.Toy;
			}

			IDocumentSettingsViewModel newDrawingSettingsViewModel = IoC.Current.Container.GetInstance<IDocumentSettingsViewModel>();
			newDrawingSettingsViewModel.InitializeForNewDrawingSettings(drawingSettings);
			newDrawingSettingsViewModel.ShowAndForget();
		}

		public NewDrawingSettings DrawingSettings { get; set; }

		public override string MenuTitle
		{
			get { return GetMenuTitle(DrawingSettings); }
		}

		public override string IconResource
		{
			get
			{
				switch (DrawingSettings.DrawingType)
				{
					case DrawingType.Layout:
						{
							return DrawingSettings.QuickDrawing ? "CreateQuickDrawingIcon" : "AddDrawingIcon";
						}
					case DrawingType.PageTemplate:
						return "AddPageTemplateIcon";
					case DrawingType.TitlePageTemplate:
						return "AddTitlePageIcon";
					default:
						return "CreateQuickDrawingIcon";
				}
			}
		}

		public override string Tooltip
		{
			get
			{
				switch (DrawingSettings.DrawingType)
				{
					case DrawingType.Layout:
						return DrawingSettings.QuickDrawing ? TooltipStrings.CreateQuickDrawingTooltip : TooltipStrings.CreateDrawingTooltip;
					case DrawingType.PageTemplate:
						return TooltipStrings.CreatePageTemplateTooltip;
					case DrawingType.TitlePageTemplate:
						return TooltipStrings.CreateTitlePageTemplateTooltip;
					default:
						return TooltipStrings.CreateDrawingTooltip;
				}
			}
		}

		public static string GetMenuTitle(NewDrawingSettings dwgSettings)
		{
			switch (dwgSettings.DrawingType)
			{
				case DrawingType.Layout:
					{
						return dwgSettings.QuickDrawing ? CommandStrings.CreateQuickDrawing : CommandStrings.CreateDrawing;
					}
				case DrawingType.PageTemplate:
					return Strings.CreatePageTemplate;
				case DrawingType.TitlePageTemplate:
					return Strings.CreateTitlePageTemplate;
				default:
					return CommandStrings.CreateDrawing;
			}
		}
	}
}
