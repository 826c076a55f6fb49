/*
 * Holds the tooling definitions shown as menu items. SetToolingDefinitions takes a whole list at
 * once, while AddNewToolingDefinition and RemoveToolingDefinition each change one entry; the
 * manager is also disposable and refreshable.
 */
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Interfaces.Settings.Instruments;

namespace UI.Interfaces.InstrumentInterfaces;

public interface IToolingManager : IDisposable, IRefreshable
{
    IList<IHudTargetAndToolingMenuItemProps> DefinedTooling { get; }

    void SetToolingDefinitions(
        IList<IHudTargetAndToolingMenuItemProps> toolingDefinitions);

    void AddNewToolingDefinition(
        IHudTargetAndToolingMenuItemProps toolingDefinitionBindable);

    void RemoveToolingDefinition(
        IHudTargetAndToolingMenuItemProps toolingDefinitionBindable);
}
