/*
 * Exposes a replaceable function that decides whether the item is enabled.
 */
namespace UI.Interfaces;

public interface IHaveEnabledCheck
{
	Func<bool> EnabledCheck { get; set; }
}
