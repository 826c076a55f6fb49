/*
 * Wraps a check for display in the characteristic list, showing its glyph and descriptive name,
 * which falls back to an empty string. The "Multiple" subclass keeps a check but shows the
 * multiple-watermark label and name instead.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Bindables.Components;

public class GDTCheckWrapperItem : RefreshableVmBase
{
	public GDTCheckWrapperItem(GDTCheckToy checkToy)
	{
		CheckToy = checkToy;
	}
	public GDTCheckToy CheckToy { get; }

	public virtual char GDTLabel => GDTStringFormatHelper.GetGdtGlyph(CheckToy).MainGlyph;
	public virtual string Name => CheckToy.DescriptiveName ?? "";

	/// <summary>
	/// Returning `Name` lets plain text rendering show the same text as the bound name.
	/// </summary>
	public override string ToString() => Name;
}
public class MultiGDTCheckWrapperItem : GDTCheckWrapperItem
{
	public MultiGDTCheckWrapperItem(GDTCheckToy checkToy) : base(checkToy) {}

	public override char GDTLabel => DisplayProperty.MultipleWatermarkChar;
	public override string Name => DisplayProperty.MultipleWatermark;
}
