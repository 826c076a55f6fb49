/*
 * A view that hosts one optional child and can register for size changes.
 */
namespace UI.Interfaces;

public interface IDrawingItemView
{
	void SetContent(object? child, bool registerForSizeChanged = false);
}
