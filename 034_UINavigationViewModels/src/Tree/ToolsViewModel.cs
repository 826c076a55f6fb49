/*
 * Tracks the active selection tool and announces each mode transition on the event aggregator.
 * Every SelectMode change first leaves the old mode, publishing false, then enters the new one,
 * publishing true. Single select has no events. Commands, the A and S shortcuts and the
 * facade-generated app event all change modes through SelectMode. While a poly selection has
 * points, an Enter shortcut that publishes PolySelectModeCancel is registered, and it is removed
 * again when the selection completes, is cancelled, or poly mode is left. Disposal releases
 * subscriptions, the settings reload handler and shortcuts.
 */
#nullable enable

using System;
using System.Composition;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using GARSALIA.Core;
using GARSALIA.Graphics;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using static UI.BusinessLogic.KeyboardShortcuts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Settings.Base;
using UI.Settings;
using Key = UI.Interfaces.UI.Key;
using ModifierKeys = UI.Interfaces.UI.ModifierKeys;


namespace UI.Navigation.ViewModels.Tree
{
    public class ToolsViewModel : PaneViewModelBase, IToolsViewModel
    {
        // events
        private readonly IDisposable _polySelectPointAddedToken;
        private readonly IDisposable _polySelectCompletedToken;
        private readonly IDisposable _polySelectModeCancelToken;
        private readonly IDisposable _didGenerateFacadeEventToken;

        /// <summary>
        /// The constructor sets SingleSelect through the setter. If that equals the field's default
        /// value, the setter returns early and nothing is published.
        /// </summary>
        private SelectionToolMode _selectMode;
        /// <summary>
        /// Makes sure the Enter shortcut is pushed once per poly selection and removed only if it
        /// was pushed.
        /// </summary>
        private bool _cancelLassoSelectKeyboardShortcutAdded = false;

        /// <summary>
        /// Only CanPolySelect raises change notification. The translate and rotate flags are plain
        /// auto-properties.
        /// </summary>
        private bool _canPolySelect = true;

        public bool CanTranslateSelect { get; set; } = true;

        public bool CanRotateSelect { get; set; } = true;

        public bool CanPolySelect
        {
            get => _canPolySelect;
            set
            {
                if (value == _canPolySelect)
                {
                    return;
                }

                _canPolySelect = value;
                RaisePropertyChanged(nameof(CanPolySelect));
            }
        }

        /// <summary>
        /// Each get builds a new DelegateCommand. The toggle revalidates selectable items first,
        /// then saves the application settings.
        /// </summary>
        public ICommand OnToggleAdvancedPromptingMode => new DelegateCommand(()=>
                                                                             {
                                                                                 Facade.PromptingManager.RevalidateSelectableItems();
                                                                                 OverwriteSettingsProfile<ApplicationSettings>.Save();
                                                                             });

        public ICommand OnSelectTranslate => new DelegateCommand(() => SelectMode = SelectionToolMode.Translate);

        public ICommand OnSelectRotate => new DelegateCommand(() => SelectMode = SelectionToolMode.Rotate);

        public ICommand OnSelectPoly => new DelegateCommand(() => SelectMode = SelectionToolMode.PolySelect);

        public ICommand OnSelectSingle => new DelegateCommand(() => SelectMode = SelectionToolMode.SingleSelect);

        /// <summary>
        /// Returns the shared settings instance. SettingsReloaded re-announces it so bindings read
        /// the reloaded values.
        /// </summary>
        public ApplicationSettings State => OverwriteSettingsProfile<ApplicationSettings>.Instance;

        void SettingsReloaded(object sender, EventArgs e) => RaisePropertyChanged(nameof(State));

        public ApplicationRuntimeState RunState { get; } = ApplicationRuntimeState.Instance;

        public ToolsViewModel( IFacade facade ) : base ( facade, false, false, false )
        {
            SelectMode = SelectionToolMode.SingleSelect;
            OverwriteSettingsProfile<ApplicationSettings>.Reloaded += SettingsReloaded;

            // Shortcuts are skipped in unit tests. OnDispose removes them under the same
            // condition, so pushes and removals stay paired.
            if ( !Globals.InUnitTest )
            {
                ApplicationShortcuts.Push(() => SelectMode             = SelectionToolMode.SingleSelect, Key.A, ModifierKeys.None);
                ApplicationShortcuts.Push(() => SelectMode = SelectionToolMode.PolySelect, Key.S, ModifierKeys.None);
            }

            // Register for global poly select events
            _polySelectPointAddedToken = Aggregator.GetEvent<PolySelectPointAdded>().Subscribe( _ => PolySelectPointAdded() );
            _polySelectCompletedToken = Aggregator.GetEvent<PolySelectCompleted>().Subscribe( _ => PolySelectCompleted() );
            _polySelectModeCancelToken = Aggregator.GetEvent<PolySelectModeCancel>().Subscribe( _ => CancelPolyMode() );
            _didGenerateFacadeEventToken = Notifier.RegisterAppEvent(AppProjectEvent.DidGenerateFacade, OnDidGenerateFacadeEvent);
        }

        protected override void OnDispose()
        {
            _polySelectPointAddedToken.Dispose();
            _polySelectCompletedToken.Dispose();
            _polySelectModeCancelToken.Dispose();
            _didGenerateFacadeEventToken.Dispose();
            OverwriteSettingsProfile<ApplicationSettings>.Reloaded -= SettingsReloaded;

            if(!Globals.InUnitTest)
            {
                ApplicationShortcuts.Remove(Key.A, ModifierKeys.None);
                ApplicationShortcuts.Remove(Key.S, ModifierKeys.None);
            }

            base.OnDispose();
        }

        // Whenever a facade is created, reset all modes to default mode
        public async Task OnDidGenerateFacadeEvent( object param )
        {
            SelectMode = SelectionToolMode.SingleSelect;
        }

        /// <summary>
        /// Example: going from PolySelect to Translate removes the Enter shortcut if present,
        /// publishes PolySelectMode false, then publishes TranslateSelectMode true. Only then are
        /// the field and notification updated, so handlers of those events still read the old mode.
        /// </summary>
        public SelectionToolMode SelectMode
        {
            get => _selectMode;
            set
            {
                if (_selectMode == value)
                {
                    return; 
                }

                // Disable mode
                if ( _selectMode == SelectionToolMode.PolySelect )
                {
                    LeavePolySelect();
                }
                else if ( _selectMode == SelectionToolMode.Translate )
                {
                    LeaveTranslateSelect();
                }
                else if ( _selectMode == SelectionToolMode.Rotate )
                {
                    LeaveRotateSelect();
                }

                // Enable mode
                if ( value == SelectionToolMode.PolySelect )
                {
                    EnterPolySelect();
                }
                else if ( value == SelectionToolMode.Translate )
                {
                    EnterTranslateSelect();
                }
                else if ( value == SelectionToolMode.Rotate )
                {
                    EnterRotateSelect();
                }

                _selectMode = value;
                RaisePropertyChanged(nameof(SelectMode));
            }
        }

        private void EnterPolySelect()
        {
            Aggregator.GetEvent<PolySelectMode>().Publish(true);
        }

        /// <summary>
        /// The shortcut is removed before poly mode is switched off.
        /// </summary>
        private void LeavePolySelect()
        {
            PolySelectCompleted();
            Aggregator.GetEvent<PolySelectMode>().Publish(false);
        }

        /// <summary>
        /// Removes only the Enter shortcut. SelectMode stays PolySelect.
        /// </summary>
        private void CancelPolyMode()
        {
            PolySelectCompleted();
        }

        /// <summary>
        /// The first added point registers Enter to publish a cancel with a null payload. Later
        /// points find the flag set and do nothing.
        /// </summary>
        private void PolySelectPointAdded()
        {
            if ( !_cancelLassoSelectKeyboardShortcutAdded )
            {
                ApplicationShortcuts.Push( () => Aggregator.GetEvent<PolySelectModeCancel>().Publish(null), Key.Enter , ModifierKeys.None);

                _cancelLassoSelectKeyboardShortcutAdded = true;
            }
        }

        private void PolySelectCompleted()
        {
            if ( _cancelLassoSelectKeyboardShortcutAdded )
            {
                ApplicationShortcuts.Remove( Key.Enter, ModifierKeys.None );

                _cancelLassoSelectKeyboardShortcutAdded = false;
            }
        }

        private void EnterTranslateSelect()
        {
            Aggregator.GetEvent<TranslateSelectMode>().Publish(true);
        }

        private void LeaveTranslateSelect()
        {
            TranslateSelectCompleted();
            Aggregator.GetEvent<TranslateSelectMode>().Publish(false);
        }

        private void TranslateSelectCompleted()
        {}

        private void EnterRotateSelect()
        {
            Aggregator.GetEvent<RotateSelectMode>().Publish(true);
        }

        private void LeaveRotateSelect()
        {
            RotateSelectCompleted();
            Aggregator.GetEvent<RotateSelectMode>().Publish(false);
        }

        private void RotateSelectCompleted()
        {}
    }
}
