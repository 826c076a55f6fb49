/*
 * Turns pane descriptions (PaneInfo items) into docking panes and places, finds and removes them.
 * CreatePaneForItem builds a pane. It either gives the pane a layout serialization tag or excludes
 * it from layout saving, binds its header and title to a path on its DataContext, and for
 * view-model-backed types sets DataContext and Content. The PaneInfo is stored in the pane's Tag,
 * which AddPane and PaneForItem read back. AddPane puts the pane in the graphics group, in a new
 * floating window, or in the split container whose name equals its serialization tag. RemovePane
 * disposes the pane's content and view model before the base removal.
 */
using System.Windows;
using GARSALIA.Logging;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels.Base;
using UI.Graphics3D.ViewModels;
using UI.Interfaces.Managers;
using UI.WpfCore.Base;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace UI.WpfCore.WindowSupport;

public class TelerikDockingPaneFactory : DockingPanesFactory
{
    /// <summary>
    /// Each tag also names the split container AddPane searches for that type. Any type that
    /// reaches AddPane's default case needs an entry here, or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<PaneType, string> SerializationTagLookup = new()
    {
        {PaneType.Tools, "ToolsPane"},
        {PaneType.Instrument, "InstrumentsPane"},
        {PaneType.Tree, "TreePane"},
        {PaneType.Actions, "ActionsPane"},
        {PaneType.Properties, "PropertiesPane"},
        {PaneType.Graphics, "GraphicsPane"},
        {PaneType.Criteria, "CriteriaPane"},
        {PaneType.ScriptRunning, "ScriptRunningPane"},
        {PaneType.ScriptRecorder, "ScriptRecorderPane"}
    };

    /// <summary>
    /// The member of each pane's view model (the pane's DataContext) that holds the pane's title.
    /// </summary>
    private static readonly Dictionary<PaneType, string> TitlePathLookup = new()
    {
        {PaneType.Tree, "TitleForTreePane"},
        {PaneType.Actions, "Facade.PlayToysManager.TitleForActionPane"},
        {PaneType.Properties, "TitleForPropertiesWindow"},
        {PaneType.Criteria, "TitleForCriteriaWindow"},
        {PaneType.ScriptRunning, "PaneHeaderTitle"},
        {PaneType.ScriptRecorder, "PaneHeaderString"},
        {PaneType.WatchWindow, "WindowHeaderString"},
        {PaneType.CriteriaWindow, "WindowHeaderString"},
        {PaneType.Level, "TitleForWindow"}
    };

    /// <summary>
    /// True only for types that get a serialization tag and so take part in saved layouts.
    /// </summary>
    public static bool IsPaneTypeSerialized(PaneType paneTypeToCheck) => SerializationTagLookup.ContainsKey(paneTypeToCheck);

    /// <summary>
    /// The item must be a PaneInfo; any other object fails the cast with InvalidCastException.
    /// </summary>
    protected override RadPane CreatePaneForItem(RadDocking radDocking, object item)
    {
        var paneModel = (PaneInfo)item;
        var paneType = paneModel.PaneType;

        var radPane = new GarsaliaPane();
        if (SerializationTagLookup.TryGetValue(paneType, out var serializationTag))
        {
            // The tag lets layout save and load match this pane across sessions.
            RadDocking.SetSerializationTag(radPane, serializationTag);
        }
        else
        {
            // Untagged panes are left out of saved layouts so that loading a layout does not try
            // to recreate them.
            RadDocking.SetExcludedFromLayoutSave(radPane, true);
        }

        // Clearing the template removes the pane's context menu.
        radPane.ContextMenuTemplate = null;
        // AddPane, PaneForItem and RemovePane's lookups all rely on the PaneInfo kept here.
        radPane.Tag = paneModel;
        if (TitlePathLookup.TryGetValue(paneType, out var titlePath))
        {
            // Header and title share one path, resolved against the pane's DataContext. This is
            // the view model set below for the switch types and the inherited DataContext for the
            // others; the Actions path walks through nested members.
            radPane.SetBinding(RadPane.HeaderProperty, titlePath);
            radPane.SetBinding(RadPane.TitleProperty, titlePath);
        }

        // Only these six types get DataContext and Content here, taken from the view model's View;
        // other types are left without content by this method.
        switch (paneType)
        {
            case PaneType.CrossSection:
                var crossVm = (CrossSectionViewModel)paneModel.ViewModel;
                radPane.DataContext = crossVm;
                radPane.Content = crossVm.View;
                // Activates the cross-section pane once it is loaded into the visual tree.
                radPane.Loaded += (_, _) =>
                {
                    radDocking.ActivePane = radPane;
                };
                break;

            case PaneType.CloudToCloud:
                var compareVM = (CloudToCloudViewModel)paneModel.ViewModel;
                radPane.DataContext = compareVM;
                radPane.Content = compareVM.View;
                break;

            case PaneType.CloudToCAD:
                var guidepointVM = (CloudToCADGuidepointViewModel)paneModel.ViewModel;
                radPane.DataContext = guidepointVM;
                radPane.Content = guidepointVM.View;
                break;

            case PaneType.WatchWindow:
                var watchVm = (WatchWindowViewModel)paneModel.ViewModel;
                radPane.DataContext = watchVm;
                radPane.Content = watchVm.View;
                break;

            case PaneType.CriteriaWindow:
                var criteriaVm = (CriteriaWindowViewModel)paneModel.ViewModel;
                radPane.DataContext = criteriaVm;
                radPane.Content = criteriaVm.View;
                break;

            case PaneType.Level:
                var levelsVm = (LevelViewModel)paneModel.ViewModel;
                radPane.DataContext = levelsVm;
                radPane.Content = levelsVm.View;
                break;
        }

        // Pinning is turned off for every pane this factory creates.
        radPane.CanUserPin = false;
        return radPane;
    }

    /// <summary>
    /// Reads the PaneInfo that CreatePaneForItem stored in Tag to choose where the pane goes.
    /// </summary>
    protected override void AddPane(RadDocking radDocking, RadPane pane)
    {
        var paneModel = (PaneInfo)pane.Tag;
        var paneType = paneModel.PaneType;

        switch (paneType)
        {
            // Cross-section panes become tabs of the graphics group; First throws
            // InvalidOperationException if no split item has that name.
            case PaneType.CrossSection:
                ((RadPaneGroup)radDocking.SplitItems.First(i => i.Control.Name == SerializationTagLookup[PaneType.Graphics])).Items.Add(pane);
                break;

            // These three types open as floating 700×500 windows rather than docked tabs.
            case PaneType.WatchWindow:
                AddFloatingPane(radDocking, pane, desiredWidth: 700, desiredHeight: 500);
                break;
            case PaneType.CriteriaWindow:
                AddFloatingPane(radDocking, pane, desiredWidth: 700, desiredHeight: 500);
                break;
            case PaneType.Level:
                AddFloatingPane(radDocking, pane, desiredWidth: 700, desiredHeight: 500);
                break;

            case PaneType.CloudToCloud:
                ((RadPaneGroup)radDocking.SplitItems.First(i => i.Control.Name == SerializationTagLookup[PaneType.Graphics])).Items.Add(pane);
                break;

            case PaneType.CloudToCAD:
                ((RadPaneGroup)radDocking.SplitItems.First(i => i.Control.Name == SerializationTagLookup[PaneType.Graphics])).Items.Add(pane);
                break;

            default:
                // Other types go into the split container named by their serialization tag; a
                // missing container raises the explicit error below.
                var radPaneGroup = (RadPaneGroup)radDocking.SplitItems.ToList().FirstOrDefault(i => i.Control.Name == SerializationTagLookup[paneType]);
                if (radPaneGroup is null)
                {
                    throw new InvalidOperationException("Pane cannot be found in any split containers");
                }

                radPaneGroup.Items.Add(pane);
                break;
        }
    }

    /// <summary>
    /// Centres a floating window over the main window, or on the primary screen, then clamps
    /// negative coordinates to 0. For example, a main window at Left 0 with ActualWidth 1920 gives
    /// left = (1920 - 700) / 2 = 610.
    /// </summary>
    private static void AddFloatingPane(RadDocking radDocking, RadPane pane, double desiredWidth, double desiredHeight)
    {
        double defaultTop;
        double defaultLeft;
        var mainWindow = System.Windows.Application.Current.MainWindow;

        // A missing main window, or one that is maximized or minimized, falls back to the primary
        // screen centre.
        if (mainWindow?.WindowState == WindowState.Normal)
        {
            // Center over main window
            defaultLeft = mainWindow.Left + (mainWindow.ActualWidth - desiredWidth) / 2;
            defaultTop = mainWindow.Top + (mainWindow.ActualHeight - desiredHeight) / 2;
        }
        else
        {
            // Use primary screen center
            defaultLeft = (SystemParameters.PrimaryScreenWidth - desiredWidth) / 2;
            defaultTop = (SystemParameters.PrimaryScreenHeight - desiredHeight) / 2;
        }

        // Ensure floating window doesn't go off screen
        if (defaultLeft < 0)
        {
            defaultLeft = 0;
        }
        if (defaultTop < 0)
        {
            defaultTop = 0;
        }

        var splitContainer = new RadSplitContainer
        {
            InitialPosition = DockState.FloatingDockable
        };

        // Location and size are attached to the new split container, which the docking uses as the
        // floating window's bounds.
        RadDocking.SetFloatingLocation(splitContainer, new Point(defaultLeft, defaultTop));
        RadDocking.SetFloatingSize(splitContainer, new Size(desiredWidth, desiredHeight));

        var group = new RadPaneGroup();
        // The pane is made floating-dockable before it is added, so the user can drag it back into
        // the dock.
        pane.MakeFloatingDockable();
        group.Items.Add(pane);
        splitContainer.Items.Add(group);
        radDocking.Items.Add(splitContainer);
    }

    /// <summary>
    /// Uses this factory's lookup first and falls back to the base lookup only when it finds no
    /// pane.
    /// </summary>
    protected override RadPane GetPaneFromItem(RadDocking docking, object item) => PaneForItem(docking, item) ?? base.GetPaneFromItem(docking, item);

    public static RadPane? PaneForItem(RadDocking docking, object item)
    {
        var paneInfo = (PaneInfo)item;

        // Find pane by exact ViewModel reference for transient panes
        if (PaneInfo.IsTransient(paneInfo.PaneType))
        {
            // Transient types can have several panes at once, so they are matched by view-model
            // reference. Other types are matched by PaneType, which assumes one pane per type and
            // a PaneInfo in every pane's Tag.
            return docking.Panes.FirstOrDefault(p => p.DataContext == paneInfo.ViewModel);
        }
        else
        {
            // Otherwise match by PaneType
            return docking.Panes.FirstOrDefault(p => ((PaneInfo)p.Tag).PaneType == paneInfo.PaneType);
        }
    }

    /// <summary>
    /// Disposes the content first and then the view model, before the base removal; a DataContext
    /// that is not a PaneViewModelBase fails the cast, while a null one is skipped.
    /// </summary>
    protected override void RemovePane(RadPane pane)
    {
        if (pane is null)
        {
            return;
        }

        // Dispose the content UserControl if it implements IDisposable
        if (pane.Content is IDisposable disposableContent)
        {
            disposableContent.Dispose();
        }

        ((PaneViewModelBase)pane.DataContext)?.Dispose();
        base.RemovePane(pane);
    }
}
