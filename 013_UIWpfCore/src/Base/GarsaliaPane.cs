/*
 * Extends the Telerik RadPane to report docking changes through DockingEventManager and to become
 * active on a mouse press. OnStateChange keeps a _docked flag. Docked fires on the first
 * non-floating change after a float or at start, and Floating fires only when leaving a docked
 * state. Hiding disposes the manager.
 */
using GARSALIA.Core;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace UI.WpfCore.Base;

public class GarsaliaPane : RadPane
{
    public GARSALIA.Core.EventManager<GarsaliaDocking.DockingState> DockingEventManager =
        new(GarsaliaDocking.DockingState.Disposed);
    private bool _docked;

    protected override void OnStateChange(RadRoutedEventArgs routedEventArgs)
    {
        base.OnStateChange(routedEventArgs);
        if (IsHidden)
        {
            DockingEventManager.Dispose();
        } else if (!_docked && !IsFloating)
        {
            DockingEventManager.Fire(GarsaliaDocking.DockingState.Docked);
            _docked = true;
        } else if (IsFloating)
        {
            GarsaliaDocking.SetToolWindow(this, DockingLogicalTreeHelper.GetParentToolWindow(this));
            if (_docked)
            {
                DockingEventManager.Fire(GarsaliaDocking.DockingState.Floating);
            }

            _docked = false;
        }
    }
    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        // Activation is set in the preview phase, before child controls receive the press.
        IsActive = true;
        base.OnPreviewMouseDown(e);
    }
}
