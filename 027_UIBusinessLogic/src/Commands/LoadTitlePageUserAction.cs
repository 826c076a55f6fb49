/*
 * Loads a title page template, limiting the inherited open dialog to .int files with an all-files
 * fallback choice.
 */
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class LoadTitlePageUserAction : LoadDrawingUserAction
{
	public LoadTitlePageUserAction(IFacade facade) : base(facade)
	{
	}

	public override string MenuTitle => CommandStrings.LoadTitlePageTemplate;

	public override string IconResource => "LoadTitlePageIcon";

	public override string Tooltip => TooltipStrings.LoadTitlePageTooltip;

	protected override string FileType => Strings.Title_Page + "(*.int)|*.int|" + Strings.All_Files + "(*.*)|*.*";

	protected override string DefaultExtension => "*.int";
}
