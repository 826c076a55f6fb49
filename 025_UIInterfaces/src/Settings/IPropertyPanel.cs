/*
 * Declares a multi-panel that loads a collection of toy view models, reacts to lock-state changes
 * and can be waited on until it has loaded.
 */
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Settings;

public interface IPropertyPanel : IMultiPanel
{
    void LoadItems(ICollection<IToyViewModel> toLoad);
    void OnLockStateChanged();
    void WaitForPanelToLoad();
}
