/*
 * A module that is started by awaiting its asynchronous Initialize.
 */
namespace UI.Interfaces.UI;

public interface IGarsaliaModule
{
    Task Initialize();
}
