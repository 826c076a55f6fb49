/*
 * Exposes a replaceable function that decides whether the item is visible.
 */
namespace UI.Interfaces;

public interface IHaveVisibilityCheck
{
	Func<bool> VisibilityCheck { get; set; }
}
