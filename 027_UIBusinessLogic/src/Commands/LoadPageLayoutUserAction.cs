/*
 * Loads a page layout template, limiting the inherited open dialog to .inp files with an all-files
 * fallback choice.
 */
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class LoadPageLayoutUserAction : LoadDrawingUserAction
{
	public LoadPageLayoutUserAction(IFacade facade) : base(facade)
	{
	}

	public override string MenuTitle => Strings.LoadFromDisk;

	public override string IconResource => "LoadPageTemplateIcon";

	public override string Tooltip => TooltipStrings.LoadPageTemplateTooltip;

	protected override string FileType => Strings.Page_Template + "(*.inp)|*.inp|" + Strings.All_Files + "(*.*)|*.*";

	protected override string DefaultExtension => "*.inp";
}
