/*
 * Selection tool modes, and a view model that picks one and flags which tools are available. The
 * modes use the values 0, 2, 4 and 6, and each alias equals one of them; for example, Poly and
 * PolySelect are both 2.
 */
namespace UI.Interfaces;

public enum SelectionToolMode
{
	SelectionTool = 0,
	PolyLassoTool = 2,
	TranslateTool = 4,
	RotateTool = 6,
	Pointer = SelectionTool,
	SingleSelect = SelectionTool,
	Single = SelectionTool,
	Poly = PolyLassoTool,
	PolySelect = PolyLassoTool,
	Translate = TranslateTool,
	Rotate = RotateTool
}

public interface IToolsViewModel : IDisposable
{
	SelectionToolMode SelectMode { get; set; }
	bool CanPolySelect { get; set; }
	bool CanTranslateSelect { get; set; }
	bool CanRotateSelect { get; set; }
}
