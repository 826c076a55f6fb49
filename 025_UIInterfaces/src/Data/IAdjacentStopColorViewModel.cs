/*
 * Exposes a color and an ICommand named SetColor.
 */
using System.Drawing;

namespace UI.Interfaces.Data;

public interface IAdjacentStopColorViewModel
{
	Color Color { get; }
	System.Windows.Input.ICommand SetColor { get; }
}
