/*
 * Keeps the color bar context menu and the set of shown color bars in step with colorizable
 * outputs as they are added and removed, and tracks one cross-section cut view. Outputs are
 * grouped by their working colorizer settings object, and a group shares one toggle menu item.
 * Visibility itself lives in the graphic settings' visible color bar provider set. Add, remove,
 * initialize and visibility calls run their collection changes on the UI dispatcher under one lock
 * and make the caller wait until that work has run. When the last output of a visible group goes
 * away, its settings object is remembered, so a later output with the same settings comes back
 * visible. CrossSectionCutViewsManager keeps the active cut view in static state, reusing it for
 * new cut toys and closing or forgetting it when its toy or view is removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Commands.UserActions.ColorBar;
using UI.BusinessLogic.ViewModels.Base;
using UI.Data.Data;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.PopupViews;
using UI.Injection;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;

namespace UI.BusinessLogic.Managers
{
    /// <summary>
    /// Maintain pruned, up to date nodes of the Analysis tree (only the pertaining Nominals/Measureds)
    /// Provide menu items and visibility methods for those items
    /// </summary>
    public class ColorBarOverlay : RefreshableVmBase, IColorBarOverlay
    {
        /// <summary>
        /// Guards the menu collections, the option maps and reads of the visible set; the
        /// dispatcher lambdas raise property notifications only after leaving it.
        /// </summary>
        private readonly object _cbMenuItemsLock = new object();
        /// <summary>
        /// Settings objects whose color bar was visible when their last output was removed;
        /// AddNewMenuItemForOutputsColorizerSetting takes an entry out and makes the newly added
        /// output visible again.
        /// </summary>
        private readonly HashSet<IWorkingColorizerSettingsViewModel> _visibleWhenRemovedToys = new HashSet<IWorkingColorizerSettingsViewModel>(); // retain top level color bar context menu items visibility 
        /// <summary>
        /// One toggle menu item per settings object, kept in step with _colorBarOptions; when a
        /// comparison option is swapped, its item is replaced in place rather than removed and
        /// re-added.
        /// </summary>
        private readonly ObservableCollection<ToggleColorBarGraphicsMenuUserAction> _availableColorBarToggleActions = new ObservableCollection<ToggleColorBarGraphicsMenuUserAction>();
        /// <summary>
        /// View models whose color bars are shown; AddUserRequestedColorBarVms admits one per
        /// settings object, though the comparison path in AddNewMenuItemForOutputsColorizerSetting
        /// can add a second view model sharing settings.
        /// </summary>
        private readonly ObservableCollection<IProvideValuesForColorizedOutputVm> _userRequestedColorBarVms = new ObservableCollection<IProvideValuesForColorizedOutputVm>();
        /// <summary>
        /// Maps each settings object to its menu toggle and the view model that toggle was built
        /// from; entries leave when their group empties or when InitializeMenuAndColorBars clears
        /// everything.
        /// </summary>
        readonly Dictionary<IWorkingColorizerSettingsViewModel, ValueTuple<ToggleColorBarGraphicsMenuUserAction, IProvideValuesForColorizedOutputVm>>
            _colorBarOptions = new Dictionary<IWorkingColorizerSettingsViewModel, ValueTuple<ToggleColorBarGraphicsMenuUserAction, IProvideValuesForColorizedOutputVm>>();
        /// <summary>
        /// A list used as a multimap from a settings object to every output sharing it; a group is
        /// dropped once its set empties, and that is what removes its menu item.
        /// </summary>
        private List<ValueTuple<IWorkingColorizerSettingsViewModel, HashSet<IHaveColorizableData>>> _availableToBeColorized = new List<ValueTuple<IWorkingColorizerSettingsViewModel, HashSet<IHaveColorizableData>>>();
        /// <summary>
        /// Not readonly because InitializeMenuAndColorBars may swap it, which also switches the set
        /// UserRequestedToys returns.
        /// </summary>
        private IGraphicSettings _graphicSettings;
        /// <summary>
        /// Filter supplied by the owner; outputs failing it get no menu item and are dropped from
        /// the visible set during initialization.
        /// </summary>
        private readonly Func<IHaveColorizableData, bool> _canDisplayColorBarFor;

        public IFacade Facade { get; }

        public DrawingGraphicalBase DrawingGraphicsItem { get; set; }

        /// <summary>
        /// True while any output is in the visible set, whether or not a view model for it reached
        /// UserRequestedColorBarVms.
        /// </summary>
        public bool ShowingAColorBar
        {
            get
            {
                lock (_cbMenuItemsLock)
                {
                    return UserRequestedToys.Any();
                }
            }
        }

        public bool HasColorBarOptions
        {
            get
            {
                lock (_cbMenuItemsLock)
                {
                    return _availableColorBarToggleActions.Any();
                }
            }
        }

        public INotifyCollectionChanged AvailableColorBarToggleActions => _availableColorBarToggleActions;
        public INotifyCollectionChanged UserRequestedColorBarVms => _userRequestedColorBarVms;
        /// <summary>
        /// The visible set belongs to the graphic settings, so it follows whichever settings object
        /// is current rather than being held by this overlay.
        /// </summary>
        public GarsaliaThreadSafeHashSet<IHaveColorizableData> UserRequestedToys => _graphicSettings.VisibleColorbarProviders;

        /// <summary>
        /// Registers with the color bar manager at once; OnDispose undoes the registration.
        /// </summary>
        public ColorBarOverlay(IFacade facade,  IGraphicSettings settings, Func<IHaveColorizableData, bool> canDisplayColorBarFor)
        {
            Facade = facade;
            _canDisplayColorBarFor = canDisplayColorBarFor;
            _graphicSettings = settings;
            Facade.ColorBarManager.AddColorBarOverlay(this);
        }

        /// <summary>
        /// Queues the menu update on the UI dispatcher and makes the caller wait on the event until
        /// it has run, so on return the menu already holds the output's item.
        /// </summary>
        public void OnAddedIProvideValuesForColor(IHaveColorizableData colorizableOutputToy)
        {
            if (_canDisplayColorBarFor(colorizableOutputToy))
            {
                ManualResetEventSlim waiter = new ManualResetEventSlim(false);
                // Set only when the options were empty before this add, so HasColorBarOptions is
                // raised for that case alone, after the lock is released.
                bool refreshHasColorBarOptions = false;
                GarsaliaLightVmBase.Dispatcher
                    .BeginInvoke(() =>
                    {
                        lock (_cbMenuItemsLock)
                        {
                            if (ColorBarOptionsAreEmpty)
                            {
                                refreshHasColorBarOptions = true;
                            }
                            // A vector group taken from a cross-section cut of a cross-section
                            // analysis also puts the analysis on the menu, ahead of the vector
                            // group's own item.
                            if (colorizableOutputToy is VectorGroupToy vgt && vgt.MyComputable is CrossSectionCutToy cst && cst.MyComputable is CrossSectionAnalysis csa)
                            {
                                AddNewMenuItemForOutputsColorizerSetting(csa);
                            }
                            AddNewMenuItemForOutputsColorizerSetting(colorizableOutputToy);
                        }
                        if (refreshHasColorBarOptions)
                        {
                            RaisePropertyChanged(nameof(HasColorBarOptions));
                        }
                        waiter.Set();
                    });
                waiter.Wait();
            }
        }

        private bool ColorBarOptionsAreEmpty => _colorBarOptions.Count == 0;

        /// <summary>
        /// Shows the output's view model unless it has none, is already shown, or another shown
        /// view model uses the same settings object; two outputs sharing settings therefore yield
        /// one color bar through this path.
        /// </summary>
        private void AddUserRequestedColorBarVms(IHaveColorizableData colorizableOutputToy)
        {
            IProvideValuesForColorizedOutputVm vmWithColorizerSettings = GetProvideValuesForColorizedOutputVm(colorizableOutputToy);
            if (vmWithColorizerSettings != null
                && !_userRequestedColorBarVms.Contains(vmWithColorizerSettings)
                && HaveNotAddedThisColorizerSettingsViewModel(vmWithColorizerSettings))
            {
                _userRequestedColorBarVms.Add(vmWithColorizerSettings);
            }
        }

        /// <summary>
        /// True when no shown view model refers to the same settings object; settings are compared
        /// by reference.
        /// </summary>
        private bool HaveNotAddedThisColorizerSettingsViewModel(IProvideValuesForColorizedOutputVm vmWithColorizerSettings)
        {
            return _userRequestedColorBarVms.All(vm => vm.WorkingColorizerSettingsVm != vmWithColorizerSettings.WorkingColorizerSettingsVm);
        }

        [CanBeNull]
        private IProvideValuesForColorizedOutputVm GetProvideValuesForColorizedOutputVm(IHaveColorizableData colorizableOutputToy)
        {
            return colorizableOutputToy.GetToyViewModel(Facade) as IProvideValuesForColorizedOutputVm;
        }

        /// <summary>
        /// Either joins the output to an existing settings group or opens a new group with its own
        /// menu item. Example: outputs A and B share settings S; adding A creates group (S,{A}),
        /// option S-&gt;(toggle A, vm A) and one menu item; adding B only grows the set to {A,B}
        /// and returns, unless A's toy is computed by a comparison, in which case B's toggle
        /// replaces the option and the menu item.
        /// </summary>
        private void AddNewMenuItemForOutputsColorizerSetting(IHaveColorizableData colorizableData)
        {
            IProvideValuesForColorizedOutputVm vmWithColorizerSettings = colorizableData.GetToyViewModel(Facade) as IProvideValuesForColorizedOutputVm;
            // Outputs whose view model lacks colorizer settings or an output are ignored and never
            // reach the menu.
            if (vmWithColorizerSettings == null)
            {
                return;
            }

            if (vmWithColorizerSettings.GetColorizableOutput() == null)
            {
                return;
            }

            IWorkingColorizerSettingsViewModel? settingsVm = vmWithColorizerSettings.WorkingColorizerSettingsVm;
            if (settingsVm == null)
            {
                return;
            }

            // Built before the lookup; on the existing-group path it is used only when it replaces
            // a comparison option, otherwise it is discarded.
            ToggleColorBarGraphicsMenuUserAction newToggleAction = new ToggleColorBarGraphicsMenuUserAction(Facade, vmWithColorizerSettings, this);
            ValueTuple<ToggleColorBarGraphicsMenuUserAction, IProvideValuesForColorizedOutputVm> newToggleActionsAndViewmodel 
                = new ValueTuple<ToggleColorBarGraphicsMenuUserAction, IProvideValuesForColorizedOutputVm>(newToggleAction, vmWithColorizerSettings);

            IWorkingColorizerSettingsViewModel settingsViewModel = vmWithColorizerSettings.WorkingColorizerSettingsVm;
            foreach ((IWorkingColorizerSettingsViewModel colorizerSettings, HashSet<IHaveColorizableData> sharedOutputs) in _availableToBeColorized)
            {
                if (colorizerSettings == settingsVm)
                {
                    sharedOutputs.Add(colorizableData);
                    // If the view model already shown for these settings has a toy computed by a
                    // comparison, this view model is shown as well.
                    var foundVmWithThisSettingsObject = _userRequestedColorBarVms.FirstOrDefault(u => u.WorkingColorizerSettingsVm == settingsVm);
                    if (!_userRequestedColorBarVms.Contains(vmWithColorizerSettings))
                    {
                        var colorizable = foundVmWithThisSettingsObject?.GetToy() as ICanBeComputableOutput;
                        if (colorizable is { MyComputable: ComparisonToy })  // display only the comparison color bar, while strange in an analysis, keeps consistency with historic behavior
                        {
                            _userRequestedColorBarVms.Add(vmWithColorizerSettings);
                        }
                    }
                    // Each visible output computed by a comparison with these settings makes the
                    // new output visible too.
                    foreach (var bar in UserRequestedToys)
                    {
                        if (bar is ICanBeComputableOutput { MyComputable: ComparisonToy })
                        {
                            if (bar.GetToyViewModel(Facade) is IProvideValuesForColorizedOutputVm toyColorizerSettings && toyColorizerSettings.WorkingColorizerSettingsVm == settingsVm)
                            {
                                UserRequestedToys.Add(colorizableData);
                            }
                        }
                    }

                    // An option built from a comparison-computed output gives way to the newer
                    // output's toggle, and the menu item at the matching position is overwritten
                    // in place, keeping the menu order.
                    if (_colorBarOptions.TryGetValue(settingsVm, out ValueTuple<ToggleColorBarGraphicsMenuUserAction, IProvideValuesForColorizedOutputVm> oldColorBarOption))
                    {
                        if (oldColorBarOption.Item2.GetToy() is ICanBeComputableOutput { MyComputable: ComparisonToy }) // display only the comparison color bar
                        {
                            _colorBarOptions[settingsVm] = newToggleActionsAndViewmodel;
                            for (int i = 0; i < _availableColorBarToggleActions.ToList().Count; i++)
                            {
                                if (_availableColorBarToggleActions.ToList()[i].WorkingColorizerSettingsVm == settingsVm)
                                {
                                    _availableColorBarToggleActions[i] = newToggleAction;
                                }
                            }
                        }
                    }
                    // The group already existed, so no new menu item is added.
                    return;
                }
            }
            // First output with these settings: open a group holding only it.
            ValueTuple<IWorkingColorizerSettingsViewModel, HashSet<IHaveColorizableData>> matchingSettingsAndColorizable = new ValueTuple<IWorkingColorizerSettingsViewModel, HashSet<IHaveColorizableData>>(settingsVm, new HashSet<IHaveColorizableData>(){ colorizableData });
            _availableToBeColorized.Add(matchingSettingsAndColorizable);

            // add all
            _colorBarOptions.Add(settingsViewModel, newToggleActionsAndViewmodel);
            _availableColorBarToggleActions.Add(newToggleAction);

            // In case the output that was just added had persisted color bar visibility set to true.
            if (_visibleWhenRemovedToys.Remove(settingsViewModel))
            {
                UserRequestedToys.Add(colorizableData);
                AddUserRequestedColorBarVms(colorizableData);
                // Refreshes the toggle so the menu shows the restored visibility.
                newToggleAction.ProcessorRefresh();
            }
        }

        /// <summary>
        /// Takes the output out of its settings group. When the group empties, its menu item,
        /// option and shown view models go too, and any visible outputs involved are hidden with
        /// their settings remembered for later restoration.
        /// </summary>
        private void RemoveAvailableToBeColorized(IProvideValuesForColorizedOutputVm provideValuesForColorizedOutput)
        {
            IWorkingColorizerSettingsViewModel settingsVm = provideValuesForColorizedOutput.WorkingColorizerSettingsVm;
            if (settingsVm == null)
            {
                return;
            }

            IHaveColorizableData removedItem = provideValuesForColorizedOutput.GetColorizableOutput();
            // Iterates a copy because the matching group may be removed from the list inside the
            // loop.
            foreach ((IWorkingColorizerSettingsViewModel colorizerSettings, HashSet<IHaveColorizableData> sharedOutputs) in _availableToBeColorized.ToList())
            {
                if (colorizerSettings == settingsVm)
                {
                    sharedOutputs.Remove(removedItem);
                    _userRequestedColorBarVms.Remove(provideValuesForColorizedOutput);
                    bool noOutputsAvailableToBeColorized = sharedOutputs.Count == 0;
                    // Hiding a visible comparison-computed output hides every shown view model for
                    // these settings, but only once no other visible output uses them; the
                    // settings are then remembered.
                    if (removedItem is ICanBeComputableOutput { MyComputable: ComparisonToy } toScaleOn &&
                        UserRequestedToys.Remove(removedItem))
                    {
                        if (UserRequestedNoLongerContainsTheseColorizationSettings(settingsVm))
                        {
                            foreach (IProvideValuesForColorizedOutputVm vm in _userRequestedColorBarVms.ToList())
                            {
                                if (vm.WorkingColorizerSettingsVm == settingsVm)
                                {
                                    _userRequestedColorBarVms.Remove(vm);
                                }
                            }
                            _visibleWhenRemovedToys.Add(settingsVm);   // persist visibility
                        }
                    }

                    if (noOutputsAvailableToBeColorized)
                    {
                        // Removed by value: the tuple holds the same settings and set references,
                        // so it equals this entry.
                        _availableToBeColorized.Remove((colorizerSettings, sharedOutputs));
                        // Copies are iterated because entries are removed while looping.
                        foreach (KeyValuePair<IWorkingColorizerSettingsViewModel, ValueTuple<ToggleColorBarGraphicsMenuUserAction, IProvideValuesForColorizedOutputVm>> optionsValuePair in _colorBarOptions.ToList())
                        {
                            if (optionsValuePair.Value.Item2.WorkingColorizerSettingsVm == settingsVm)
                            {
                                _availableColorBarToggleActions.Remove(optionsValuePair.Value.Item1);
                                _colorBarOptions.Remove(optionsValuePair.Key);
                            }
                        }

                        foreach (IProvideValuesForColorizedOutputVm vm in _userRequestedColorBarVms.ToList())
                        {
                            if (vm.WorkingColorizerSettingsVm == settingsVm)
                            {
                                _userRequestedColorBarVms.Remove(vm);
                            }
                        }
                        // The output this one was computed from is hidden too when it is
                        // colorizable, before the removed output itself.
                        if (removedItem is ICanBeComputableOutput comparedComputable && comparedComputable.MyComputable is IHaveColorizableData toReplace)
                        {
                            RemoveUserRequestedToy(toReplace, settingsVm);
                        }
                        RemoveUserRequestedToy(removedItem, settingsVm);
                    }
                }
            }
        }

        /// <summary>
        /// Hides one output; the settings are remembered for restoration only if the output was
        /// visible and no other visible output still uses them.
        /// </summary>
        private void RemoveUserRequestedToy(IHaveColorizableData colorizableData, IWorkingColorizerSettingsViewModel settingsVm)
        {
            if (UserRequestedToys.Remove(colorizableData))
            {
                if (UserRequestedNoLongerContainsTheseColorizationSettings(settingsVm))
                {
                    _visibleWhenRemovedToys.Add(settingsVm); // persist visibility
                }
            }
        }

        /// <summary>
        /// True when no visible output's view model uses this settings object, including when the
        /// visible set is empty; outputs without a colorizer view model are skipped, and after a
        /// match the loop runs on without changing anything.
        /// </summary>
        private bool UserRequestedNoLongerContainsTheseColorizationSettings(IWorkingColorizerSettingsViewModel settingsVm)
        {
            bool toggleVisibility = true;
            foreach (IHaveColorizableData data in UserRequestedToys)
            {
                if (toggleVisibility)
                {
                    if (data.GetToyViewModel(Facade) is IProvideValuesForColorizedOutputVm provideValuesForColorizedOutput)
                    {
                        IWorkingColorizerSettingsViewModel toyWorkingColorizerSettingsVm = provideValuesForColorizedOutput.WorkingColorizerSettingsVm;
                        if (toyWorkingColorizerSettingsVm == settingsVm)
                        {
                            toggleVisibility = false;
                        }
                    }
                }
            }
            return toggleVisibility;
        }

        /// <summary>
        /// Same dispatcher-and-wait pattern as the add path; HasColorBarOptions is raised whenever
        /// the options are empty after the removal, not only when this call emptied them.
        /// </summary>
        public void OnRemovedIProvideValuesForColor(IProvideValuesForColorizedOutputVm provideValuesForColorizedOutput)
        {
            ManualResetEventSlim waiter = new ManualResetEventSlim(false);
            GarsaliaLightVmBase.Dispatcher
                .BeginInvoke(() =>
                {
                    bool refreshHasColorBarOptions = false;
                    lock (_cbMenuItemsLock)
                    {
                        RemoveAvailableToBeColorized(provideValuesForColorizedOutput);
                        if (ColorBarOptionsAreEmpty)
                        {
                            refreshHasColorBarOptions = true;
                        }
                    }

                    if (refreshHasColorBarOptions)
                    {
                        RaisePropertyChanged(nameof(HasColorBarOptions));
                    }
                    waiter.Set();
                });
            waiter.Wait();
        }

        /// <summary>
        /// Rebuilds the menu from scratch for the given view models while keeping the visibility
        /// already recorded in the visible set. Visible outputs are first put back on the shown
        /// list; then menu items, groups and options are cleared and each output is re-added, which
        /// also restores remembered visibility.
        /// </summary>
        public void InitializeMenuAndColorBars(List<IProvideValuesForColorizedOutputVm> colorizedVms, IGraphicSettings settings=null)
        {
            // A new settings object swaps the visible set that the steps below read.
            if (settings != null)
            {
                _graphicSettings = settings;
            }
            var toMakeVisible = colorizedVms
                .Select(vm => (vm, vm.GetColorizableOutput()))
                .Where((c) => UserRequestedToys.Contains(c.Item2)).ToList();
            // Walks backwards so RemoveAt leaves the indices still to visit unchanged; e.g.
            // [a,b,c] with b rejected keeps c at i=2, removes b at i=1 and keeps a at i=0, leaving
            // [a,c].
            for (int i = toMakeVisible.Count - 1; i >= 0; i--)
            {
                IHaveColorizableData? data = toMakeVisible[i].Item2;
                if (!_canDisplayColorBarFor(data))
                {
                    UserRequestedToys.Remove(data);
                    toMakeVisible.RemoveAt(i);
                }
            }
            if (toMakeVisible.Any())
            {
                ManualResetEventSlim waiter = new ManualResetEventSlim(false);
                GarsaliaLightVmBase.Dispatcher
                    .BeginInvoke(() =>
                    {
                        lock (_cbMenuItemsLock)
                        {
                            foreach ((IProvideValuesForColorizedOutputVm outputVm, IHaveColorizableData colorizableData) in toMakeVisible)
                            {
                                AddUserRequestedColorBarVms(colorizableData);
                            }
                        }
                        waiter.Set();
                    });
                waiter.Wait();
            }

            // Cleared synchronously with Invoke; the shown view models and the remembered settings
            // are kept.
            GarsaliaLightVmBase.Dispatcher.Invoke(() =>
            {
                _availableColorBarToggleActions.Clear();
                _availableToBeColorized.Clear();
                _colorBarOptions.Clear();
            });

            // Each call applies the filter and waits on the dispatcher in turn.
            foreach (IProvideValuesForColorizedOutputVm vm in colorizedVms)
            {
                OnAddedIProvideValuesForColor(vm.GetColorizableOutput());
            }

            RaisePropertyChanged(nameof(ShowingAColorBar));
        }

        /// <summary>
        /// Shows or hides the color bar of each settings object's output and returns the outputs
        /// actually changed as (added, removed). Example: vms [S1, S2] with isVisible true and S1's
        /// output already visible gives ([output of S2], []).
        /// </summary>
        public virtual (List<IHaveColorizableData>, List<IHaveColorizableData>) SetColorBarVis(List<IWorkingColorizerSettingsViewModel> vms, bool isVisible)
        {
            ManualResetEventSlim waiter = new ManualResetEventSlim(false);
            List<IHaveColorizableData> itemsAdded = new List<IHaveColorizableData>();
            List<IHaveColorizableData> itemsRemoved = new List<IHaveColorizableData>();

            GarsaliaLightVmBase.Dispatcher.BeginInvoke(() =>
            {
                foreach (IWorkingColorizerSettingsViewModel item in vms)
                {
                    IHaveColorizableData outputData = item.GetColorizableOutput();
                    if (outputData == null)
                    {
                        continue; // It can be null when this method is called from the ui before the model is loaded.
                    }
                    lock (_cbMenuItemsLock)
                    {
                        if (isVisible && !UserRequestedToys.Contains(outputData))
                        {
                            UserRequestedToys.Add(outputData);
                            AddUserRequestedColorBarVms(outputData);
                            itemsAdded.Add(outputData);
                        }
                        else if (!isVisible && UserRequestedToys.Contains(outputData))
                        {
                            UserRequestedToys.Remove(outputData);
                            IProvideValuesForColorizedOutputVm vmWithColorizerSettings = GetProvideValuesForColorizedOutputVm(outputData);
                            _userRequestedColorBarVms.Remove(vmWithColorizerSettings);
                            itemsRemoved.Add(outputData);
                        }

                        // Refreshed whether or not the state changed, so the menu toggle matches
                        // the visible set.
                        if (_colorBarOptions.TryGetValue(item, out var toggleAndVm))
                        {
                            toggleAndVm.Item1.ProcessorRefresh();
                        }
                    }
                }
                // Raised on the dispatcher after the loop and before the waiting caller is
                // released.
                RaisePropertyChanged(nameof(ShowingAColorBar));
                waiter.Set();
            });
            waiter.Wait();
            return (itemsAdded, itemsRemoved);
        }

        public bool IsColorBarVisible(IHaveColorizableData colorizableToy)
        {
            lock (_cbMenuItemsLock)
            {
                return UserRequestedToys.Contains(colorizableToy);
            }
        }

        protected override void OnDispose()
        {
            Facade.ColorBarManager.RemoveColorBarOverlay(this);
            base.OnDispose();
        }
    }

    /// <summary>
    /// Static, so a single active cross-section view is shared by every caller.
    /// </summary>
    public static class CrossSectionCutViewsManager
    {
        private static ICrossSectionViewModel _activeCutView;

        /// <summary>
        /// Reuses the active view by pointing it at the new toy; only when there is none is a view
        /// resolved from the container and opened as a cross-section pane.
        /// </summary>
        public static void AddNewCutView(CrossSectionCutToy cutToy)
        {

            if (_activeCutView != null)
            {
                _activeCutView.SetToy(cutToy);
                return;
            }
            var frameVm = IoC.Current.Container.GetInstance<ICrossSectionViewModel>();
            frameVm.SetToy(cutToy);
            _activeCutView = frameVm;
            IoC.Current.Container.GetInstance<IWorkspaceManager>().AddPane(PaneType.CrossSection, frameVm);
        }

        /// <summary>
        /// Refreshes the camera only when the active view shows this cut toy; with no active view
        /// it does nothing.
        /// </summary>
        public static void UpdateViewsMatchingCutToy(CrossSectionCutToy cutToy)
        {
            if (_activeCutView?.CrossSectionCutToy == cutToy)
            {
                _activeCutView.UpdateCamera();
            }
        }

        /// <summary>
        /// Removing the cut toy that is shown closes its transient pane and forgets the view.
        /// </summary>
        public static void RemovingCutToy(CrossSectionCutToy toy)
        {
            if (_activeCutView?.CrossSectionCutToy == toy)
            {
                IoC.Current.Container.GetInstance<IWorkspaceManager>().CloseTransientPane(_activeCutView);
                _activeCutView = null;
            }
        }

        /// <summary>
        /// Only forgets the reference when the closed view is the active one; no pane is closed
        /// here.
        /// </summary>
        public static void RemovingCutToyView(ICrossSectionViewModel viewVm)
        {
            if (_activeCutView == viewVm)
            {
                _activeCutView = null;
            }
        }
    }
}
