/*
 * A view reduced to its settable data context.
 */
namespace UI.Interfaces.UI;

public interface IView
{
    object DataContext { get; set; }
}
