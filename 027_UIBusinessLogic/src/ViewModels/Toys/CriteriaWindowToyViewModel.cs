using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using Prism.Ioc;
using Prism.Mvvm;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    /// <summary>
    /// This class represents a Criteria Window toy view model.
    /// </summary>
    [Blur(nameof(CriteriaWindowToyViewModel), 0)]
    public class CriteriaWindowToyViewModel : WindowWithInstrumentBaseViewModel<CriteriaWindowToy>
    {
        #region SERIALIZATION
        /// <summary>
        /// Deserialization constructor. No fields specific to this class are read, so the schema
        /// stays at 0 and the stream order is set entirely by the base class.
        /// </summary>
        protected CriteriaWindowToyViewModel(BlurSerializer s) : base(s)
        {
            // This class has no class specific serialization
        }
        #endregion SERIALIZATION

        #region Initialization & Teardown
        /// <summary>
        /// Common constructor logic after serialized state is established
        /// </summary>
        public void CommonInitialization()
        {
            // Watch for when an instrument is plugged in or unplugged so we can bind to it if it's connected
            _instrumentConnectionToken = GarsaliaLightVmBase.Aggregator.GetEvent<InstrumentConnectedEvent>().Subscribe(payload =>
            {
                // Compares view models rather than instruments, so the window reacts only when its
                // own instrument is connected and ignores every other instrument event.
                if (payload.InstrumentToyVm ==
                    Facade.ViewModelManager.ViewModelForToy(Toy.GetInstrument()))
                {
                    // The window is shown through a deferred refresh request instead of being
                    // opened directly inside the event handler.
                    Facade.RequestRefresh(ShowWindow);
                }
            });
        }

        /// <summary>
        /// The window starts visible. The subscription is made here for new items and in
        /// OnFacadeAssigned for items loaded from a project, because the deserialization
        /// constructor never calls CommonInitialization.
        /// </summary>
        public CriteriaWindowToyViewModel(CriteriaWindowToy toy, IFacade facade)
            : base(toy, facade, VisibilityState.Visible)
        {
            CommonInitialization();
        }

        /// <summary>
        /// Returns true only for criteria already held in this window's list.
        /// </summary>
        private bool InWatchList(Criteria criteria)
        {
            return Toy.WindowCriteriaList.Contains(criteria);
        }

        /// <summary>
        /// The subscription token from CommonInitialization. It is disposed in OnDispose so the
        /// aggregator no longer calls back into a disposed view model.
        /// </summary>
        private IDisposable _instrumentConnectionToken;
        #endregion Initialization & Teardown

        #region BindingProperties

        /// <inheritDoc/>
        public override string IconResource => "CriteriaWindowIcon";

        /// <inheritDoc/>
        public override HashSet<Type> GetMenuItems()
        {
            HashSet<Type> ret = base.GetMenuItems();
            ret.Add(typeof(ShowCriteriaWindowUserAction));
            return ret;
        }

        /// <inheritDoc/>
        public override void GetAndShowWindow()
        {
            ShowCriteriaWindow();
        }

        /// <summary>
        /// Shows the criteria window.
        /// </summary>
        public void ShowCriteriaWindow()
        {
            //Only one per toy
            if (IoC.Current.Container.GetInstance<IWorkspaceManager>().Panes.FirstOrDefault(p => p.PaneType == PaneType.CriteriaWindow && ReferenceEquals(p.UniqueIdentifier, Toy)) != null) return;
            // The item itself is passed as the pane identifier. The duplicate check above matches
            // panes by reference against it, so only one criteria pane exists per item.
            var criteriaWindow = new CriteriaWindowViewModel(Facade, Toy);
            IoC.Current.Container.GetInstance<IWorkspaceManager>().AddPane(PaneType.CriteriaWindow, criteriaWindow, Toy);
            CriteriaWindow = criteriaWindow;
        }

        /// <summary>
        /// Gets the <see cref="Facade"/> and <see cref="Toy"/> specific the <see cref="CriteriaWindowViewModel"/>.
        /// </summary>
        private CriteriaWindowViewModel CriteriaWindow { get; set; }

        /// <summary>
        /// The ButtonNoLabelIgnoreLock template is used; the lock is applied instead through
        /// EnabledCheck below.
        /// </summary>
        [Property(Group.None, true, 1000, PreferedTemplate = "ButtonNoLabelIgnoreLock", Order = 50)]
        public ButtonValue EditCriteria
        {
            get
            {
                if (_editCriteria == null)
                {
                    // Created lazily on first binding and then reused, so the click handler is
                    // attached only once.
                    _editCriteria = new ButtonValue(default, () => CommandStrings.Edit_Criteria);
                    _editCriteria.OnUserClicked = () =>
                    {
                        // The editor receives a copy of the criteria list as a HashSet, so editing
                        // in the dialog does not change the item's list directly.
                        var dialog = new CriteriaFormatEditorViewModel(Toy.WindowCriteriaList.ToHashSet(), Toy, CriteriaWindow);
                        dialog.ShowAndForget();
                        return null;
                    };
                    // Editing is disabled while the item is locked.
                    _editCriteria.EnabledCheck = () => !Toy.Locked;
                }
                return _editCriteria;
            }
        }

        private ButtonValue _editCriteria;
        #endregion BindingProperties

        //If the CriteriaWindow is opened and the associated instrument is disconnected from the pool and not the project.  i.e. Measure Units, the Criteria Window will stay displayed.  If a user opens another project, those criteria will still be used if they were added to the window.  Also, the Show Window and the DM Go No Go Icons will also still be displayed even if there isn't a display associated.  This code will to be directly called by some other logic, and will be the first processor refresh triggered after a building event.  This sets the visibility of the window and the display properties to refresh where they can be needed most.
        /// <inheritDoc/>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            // Nothing to refresh or close unless a criteria pane was opened by this view model.
            if (CriteriaWindow == null) return;

            // Once the instrument is no longer associated, the pane is closed instead of
            // refreshed, so stale pass/fail criteria are not left on screen.
            if (GetAssociatedInstrument == null)
            {
                CloseWindow();
                return;
            }

            CriteriaWindow.ProcessorRefresh();
        }

        /// <summary>
        /// Closes the window
        /// </summary>
        public void CloseWindow()
        {
            // Closing a pane touches the UI, so it is marshalled onto the dispatcher thread,
            // because processor refreshes may run on other threads.
            Dispatcher.Invoke(new System.Action(() =>
            {
                IoC.Current.Container.GetInstance<IWorkspaceManager>().CloseTransientPane(CriteriaWindow);
            }));
        }

        /// <summary>
        /// The pane is closed before base deletion runs, so it does not outlive the item it shows.
        /// </summary>
        public override void OnDeleted()
        {
            if (CriteriaWindow != null)
            {
                CloseWindow();
            }
            base.OnDeleted();
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInitialization();
        }

        /// <summary>
        /// The subscription is released first so no connect event arrives during teardown. The pane
        /// view model is disposed before the base class.
        /// </summary>
        protected override void OnDispose()
        {
            _instrumentConnectionToken?.Dispose();
            CriteriaWindow?.Dispose();
            base.OnDispose();
        }
    }
}
