/*
 * Maps each view model type to the WPF view type that displays it. The mapping is a static
 * dictionary of sixteen pairs, filled once when the class is initialized and only read afterwards.
 * The class is exported as a shared IViewLookup, so callers get it from the container. Keys are
 * matched by exact Type, so a view model subclass that is not listed does not fall back to its
 * base type's view. An unknown type throws instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.Bindables.Instruments;
using UI.Graphics3D.Views;
using UI.Instruments.Views;
using UI.Instruments.Wpf.Views;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels.Tree;
using UI.Navigation.Wpf.Views;
using UI.Navigation.Wpf.Views.Tree;
using UI.Scripting.ViewModels;
using UI.Scripting.Wpf.Views;
using UI.Graphics3D.ViewModels;
using UI.Graphics3D.Wpf.Views;

namespace SA.Views
{
    /// <summary>
    /// A single shared instance serves every import of IViewLookup; it holds no state of its own
    /// beyond the static map.
    /// </summary>
    [Export(typeof(IViewLookup))]
    [Shared]
    public class ViewLookup : IViewLookup
    {
        /// <summary>
        /// A null vmType makes the dictionary lookup throw ArgumentNullException before the custom
        /// message is reached.
        /// </summary>
        public Type GetViewType(Type vmType)
        {
            Type viewType;
            // Any view model without an entry ends here with an exception naming the type.
            // Supporting a new view model therefore means adding its pair to the map.
            if (!ViewMap.TryGetValue(vmType, out viewType))
                throw new Exception($"Unable to find view type for viewmodel type named {vmType.Name}. Make sure you add the view to the ViewLookup's _viewMap dictionary!");
            // A non-null view Type, returned only when an exact key match exists.
            return viewType;
        }

        // Lookup map for the viewmodels/views
        private static readonly Dictionary<Type, Type> ViewMap = new Dictionary<Type, Type>() 
        {                                                           
                                                                     {typeof(MainGraphicsViewModel), typeof(MainGraphicsView)},
                                                                     
                                                                     {typeof(ToolsViewModel ), typeof(ToolsView)},

                                                                     // PaneContainers
                                                                     { typeof(InstrumentTrayViewModel ), typeof(InstrumentTrayView)},
                                                                     { typeof(TreeViewModel), typeof(TreeView)},
                                                                     { typeof(PlayListViewModel), typeof(PlayListView)},

                                                                     {typeof(CriteriaPanelViewModel), typeof(CriteriaPanelView)},  
                                                                     {typeof(PropertyMapViewModel), typeof(PropertyMapView)},  

                                                                     {typeof(CrossSectionViewModel), typeof(CrossSectionView)},

                                                                     // Scripting Vms
                                                                     { typeof(WatchWindowViewModel), typeof(WatchWindowView)},  
                                                                     { typeof(ScriptRunningViewModel), typeof(ScriptRunningView)},
                                                                     { typeof(ScriptRecorderViewModel), typeof(ScriptRecorderView)},
                                                                     { typeof(GraphicsPaneViewModel),  typeof(GraphicsPaneView)},
                                                                     {typeof(CloudToCloudViewModel), typeof(CloudToCloudView)},
                                                                     {typeof(CloudToCADGuidepointViewModel), typeof(CloudToCADGuidepointView)},

                                                                     // New LightVMs
                                                                     {typeof(LevelViewModel), typeof(LevelView)},
                                                                     {typeof(CriteriaWindowViewModel), typeof(CriteriaWindowView)},

            };
    }
}
