/*
 * Runs a layout editor window. It holds the loaded drawing in a DrawingViewModel. A
 * DrawingSelectionManager raises SelectionChanged, and that rebuilds the property panel, the
 * position and size panel and the toolbar enable states. Tool-mode flags set the cursor and choose
 * what NewFeature adds; added items pass through the facade's command runner and are then
 * selected. Edit mode tracks one EditItem, which can be locked against replacement, and graphics
 * prompts save and restore it around a prompt workflow. The window force-closes when its drawing
 * toy is deleted or the SPC context changes, and OnDispose unhooks the subscriptions made here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.Reports;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Navigation.ViewModels.Tree;
using UI.Reporting.Wpf.Helpers;
using UI.Reporting.Wpf.PromptSteps;
using UI.Reporting.Wpf.Reports;
using UI.Reporting.Wpf.Views;

namespace UI.Reporting.Wpf.ViewModels
{
    /// <summary>
    /// Coordinates drawing, selection, property panel and tool state for one editor window; most
    /// commands act on DrawingViewModel.Toy and SelectionManager.SelectedItems.
    /// </summary>
    public class DrawingWindowViewModel : ViewBoss, IDrawingWindowViewModel
    {
        /// <summary>
        /// Used by Nudge: Left and Right change an item's Left, Up and Down change its Top, and Up
        /// lowers Top.
        /// </summary>
        public enum NudgeDirection
        {
            Left,
            Right,
            Up,
            Down
        }

        private DrawingViewModel _drawingViewModel;
        /// <summary>
        /// Init loads this toy once and then clears it to null, so it is applied at most once per
        /// assignment.
        /// </summary>
        private DrawingToy _pendingDrawingToy;
        private bool _alignToSelection = false;
        /// <summary>
        /// Registration for SelectionChanged; disposed in OnDispose.
        /// </summary>
        private readonly IDisposable _selectionChangedToken;
		/// <summary>
		/// Replaced on every LoadDrawing, so only the currently loaded toy's deletion closes the
		/// window.
		/// </summary>
		private IDisposable _toyDeletedToken;
        private DrawingSelectionManager _selectionManager;
        private PropertyMapViewModel _propertyPanel;
        private Cursor _overrideCursor;
        private bool _textMode = false;
        private bool _ellipseMode = false;
        private bool _rectangleMode = false;
        private bool _lineMode = false;
        private bool _propPaneShowing = true;
        private bool _layerPaneShowing = true;
        private bool _alignToDrawing = true;
        /// <summary>
        /// Snapshot of EditItem taken by PrepareForGraphicsPrompt and compared in
        /// CleanupAfterGraphicsPrompt.
        /// </summary>
        private DrawingItemBaseToyViewModel _savedEditItem;
        /// <summary>
        /// Held weakly so the cached window reference does not keep that window alive; filled by
        /// GetDrawingWindow.
        /// </summary>
        private WeakReference<IGarsaliaWindow> _drawingWindowRef;
        /// <summary>
        /// One registration per selected item for lock changes, disposed and rebuilt on each
        /// selection change.
        /// </summary>
        private readonly List<IDisposable> _lockChangedTokens = new List<IDisposable>();
        /// <summary>
        /// Selection mode starts on while every drawing tool mode starts off.
        /// </summary>
        private bool _selectionMode = true;


        /// <summary>
        /// Order matters: assigning DrawingViewModel through its property hooks ItemsChanged and
        /// runs Init before the selection manager and property panel exist.
        /// </summary>
        public DrawingWindowViewModel(IFacade facade) : base(new WindowParameters(), null, facade: facade)
		{
			DrawingViewModel = new DrawingViewModel();

            SelectionManager = new DrawingSelectionManager(facade);
			// Each selection change runs SelectionChangedActions; the token is kept so OnDispose
			// can stop it.
			_selectionChangedToken = SelectionManager.EventManager.Register(DrawingSelectionEvents.SelectionChanged, SelectionChangedActions);

			PropertyPanel = new PropertyMapViewModel(facade);
			// Removed again in OnDispose.
			facade.SPCManager.SPCContextChanged += OnSPCContextChanged;
        }

        /// <summary>
        /// The previous deletion registration is disposed first, even for a null toy; a null toy
        /// then leaves the drawing view model unchanged.
        /// </summary>
        public void LoadDrawing(DrawingToy toy)
        {
			_toyDeletedToken?.Dispose();

			if (toy != null)
			{
				DrawingViewModel.LoadFromToy(toy);
				// Registered on the view model that LoadFromToy set up, so the registration
				// follows the drawing just loaded.
				_toyDeletedToken = DrawingViewModel.ViewModel.EventManager.Register(ToyVmEvent.Deleted, OnToyDeleted);
				// Has no effect when IsSelectionEnabled is already true.
				SetSelectable(true);
			}
        }

		private void OnToyDeleted()
		{
            ForceClose();
        }

		private void OnSPCContextChanged(object sender, EventArgs e)
		{
			ForceClose();
		}

        /// <summary>
        /// Event unhooks come first, so no selection or item handler fires while the panels are
        /// torn down below.
        /// </summary>
        protected override void OnDispose()
        {
            base.Facade.SPCManager.SPCContextChanged -= OnSPCContextChanged;
            _drawingViewModel.ItemsChanged -= OnDrawingItemsChanged;
            _selectionChangedToken.Dispose();
            _lockChangedTokens.ForEach(t => t.Dispose());
            _toyDeletedToken?.Dispose();
            // Ends edit mode only if LockEditItem is false.
            DisableEditMode();
            PositionAndSize?.Dispose();
            // The SelectionChanged registration is already disposed at this point, so clearing
            // does not rebuild the panels.
            SelectionManager?.ClearSelection();
            SelectionManager?.Dispose();
            PropertyPanel?.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Like the other pane and alignment flags, it raises PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        public bool PropPaneShowing
        {
            get => _propPaneShowing;
            set
            {
                if (_propPaneShowing == value) return;
                _propPaneShowing = value;
                RaisePropertyChanged(nameof(PropPaneShowing));
            }
        }

        public bool LayerPaneShowing
        {
            get => _layerPaneShowing;
            set
            {
                if (_layerPaneShowing == value) return;
                _layerPaneShowing = value;
                RaisePropertyChanged(nameof(LayerPaneShowing));
            }
        }

        public bool AlignToDrawing
        {
            get => _alignToDrawing;
            set
            {
                if (_alignToDrawing == value) return;
                _alignToDrawing = value;
                RaisePropertyChanged(nameof(AlignToDrawing));
            }
        }

        /// <summary>
        /// Passed as the last argument to every AlignDrawingItemsCommand, so alignment can be to
        /// the selection rather than the drawing.
        /// </summary>
        public bool AlignToSelection
        {
            get => _alignToSelection;
            set
            {
                if (_alignToSelection == value) return;
                _alignToSelection = value;
                RaisePropertyChanged(nameof(AlignToSelection));
            }
        }


        /// <summary>
        /// Reads the selection manager live on each access, not a copy.
        /// </summary>
        public IEnumerable<IToyViewModel> GetSelectedItems => SelectionManager.SelectedItems;
        public DrawingSelectionManager SelectionManager
        {
            get => _selectionManager;
            set
            {
                if (ReferenceEquals(value, _selectionManager))
                    return;
                _selectionManager = value;
                RaisePropertyChanged(nameof(SelectionManager));
            }
        }

        /// <summary>
        /// No equality check: every assignment subscribes to the new instance's ItemsChanged and
        /// runs Init; OnDispose unsubscribes only from the instance held at that time.
        /// </summary>
        public DrawingViewModel DrawingViewModel
        {
            get => _drawingViewModel;
            set
            {
                _drawingViewModel = value;
                RaisePropertyChanged(nameof(DrawingViewModel));
                _drawingViewModel.ItemsChanged += OnDrawingItemsChanged;
                Init();
            }
        }

        /// <summary>
        /// These members depend on the drawing's items, and re-raising them makes bindings re-read
        /// the values and fetch fresh commands, whose CanExecute is evaluated again.
        /// </summary>
        private void OnDrawingItemsChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(ToolsShouldBeEnabled));
            RaisePropertyChanged(nameof(AddCalloutCommand));
            RaisePropertyChanged(nameof(AddRegionalCalloutCommand));
        }

        /// <summary>
        /// False without a loaded view model or when the toy is locked.
        /// </summary>
        public bool ToolsShouldBeEnabled => DrawingViewModel.ViewModel != null && !DrawingViewModel.Toy.Locked;

        /// <summary>
        /// Rebuilt on each selection change, and null when nothing is selected.
        /// </summary>
        public DrawingItemPositionAndSizeViewModel PositionAndSize { get; set; }
        public PropertyMapViewModel PropertyPanel
        {
            get => _propertyPanel;
            private set
            {
                if (ReferenceEquals(value, _propertyPanel))
                    return;
                _propertyPanel = value;
                RaisePropertyChanged(nameof(PropertyPanel));
            }
        }

        /// <summary>
        /// Builds a new list on every read from all DrawingToy descendants of the active SPC node;
        /// each view model is cast directly, so one of another type throws.
        /// </summary>
        public List<DrawingToyMenuItem> DrawingsInJob
        {
            get
            {
                var ret = new List<DrawingToyMenuItem>();
                var vms = Facade.SPCManager.ActiveNode.GetDescendentToysOfType<DrawingToy>().Select(dt => (DrawingToyViewModel)Facade.ViewModelManager.ViewModelForToy(dt)).ToList();
                foreach (DrawingToyViewModel vm in vms)
                {
                    ret.Add(new DrawingToyMenuItem {WindowVm = this, DrawingToyViewModel = vm});
                }

                return ret;
            }
        }

        /// <summary>
        /// Gates Cut and Paste.
        /// </summary>
        public bool IsControlContext => Facade.SPCManager.ControlNodeIsActive;
        public bool IsSelectionEnabled { get; private set; }
        /// <summary>
        /// Returns early when the flag already matches, so items are only updated on a transition;
        /// every current drawing item gets the new Selectable value before the flag is stored.
        /// </summary>
        public void SetSelectable(bool newState)
        {
            if (IsSelectionEnabled == newState)
                return;

            foreach (DrawingItemBaseToyViewModel t in DrawingViewModel.DrawingItems)
                t.Selectable = newState;
            
            IsSelectionEnabled = newState;
        }

        /// <summary>
        /// Null means no override; the tool modes set it and SelectionMode clears it.
        /// </summary>
        public Cursor OverrideCursor
        {
            get => _overrideCursor;
            set
            {
                if (ReferenceEquals(value, _overrideCursor))
                    return;
                _overrideCursor = value;
                RaisePropertyChanged(nameof(OverrideCursor));
            }
        }

        /// <summary>
        /// Turning on clears the cursor override and enables item selection; turning off disables
        /// selection but leaves the cursor as it is. The other tool flags are not changed here.
        /// </summary>
        public bool SelectionMode
        {
            get => _selectionMode;
            set
            {
                if (value == _selectionMode) return;
                _selectionMode = value;
                if (value)
                {
                    OverrideCursor = null;
                    SetSelectable(true);
                }
                else
                {
                    SetSelectable(false);
                }

                RaisePropertyChanged(nameof(SelectionMode));
            }
        }

        /// <summary>
        /// Setting true shows the I-beam cursor; setting false leaves the cursor unchanged.
        /// </summary>
        public bool TextMode
        {
            get => _textMode;
            set
            {
                if (value == _textMode) return;
                _textMode = value;
                if (value)
                    OverrideCursor = Cursors.IBeam;
                RaisePropertyChanged(nameof(TextMode));
            }
        }

        /// <summary>
        /// Ellipse, rectangle and line modes share the layout editor cursor, fetched from
        /// ICursorManager on each activation and cast to a WPF Cursor.
        /// </summary>
        public bool EllipseMode
        {
            get => _ellipseMode;
            set
            {
                if (_ellipseMode == value)
                    return;
                _ellipseMode = value;
                if (value)
                    OverrideCursor = (Cursor)Injector.GetInstance<ICursorManager>().GetCursor(SaCursors.LayoutEditor);
                RaisePropertyChanged(nameof(EllipseMode));
            }
        }

        public bool RectangleMode
        {
            get => _rectangleMode;

            set
            {
                if (_rectangleMode == value)
                    return;
                _rectangleMode = value;
                if (value)
                    OverrideCursor = (Cursor)Injector.GetInstance<ICursorManager>().GetCursor(SaCursors.LayoutEditor);
                RaisePropertyChanged(nameof(RectangleMode));
            }
        }

        public bool LineMode
        {
            get => _lineMode;
            set
            {
                if (_lineMode == value)
                    return;
                _lineMode = value;
                if (value)
                    OverrideCursor = (Cursor)Injector.GetInstance<ICursorManager>().GetCursor(SaCursors.LayoutEditor);
                RaisePropertyChanged(nameof(LineMode));
            }
        }

        /// <summary>
        /// Checks the modes in a fixed order, Ellipse, Text, Rectangle, Line, and adds only the
        /// first one that is on; for example, with Ellipse and Text both on, an ellipse is added.
        /// It does nothing without a toy or an active mode.
        /// </summary>
        public async void NewFeature()
        {
            if (DrawingViewModel.Toy != null)
            {
                if (EllipseMode == true)
                    await AddItemAndSetSelection(new AddDrawingAnnotationCommand(Facade, DrawingViewModel.Toy, AnnotationType.Ellipse));
                else if (TextMode == true)
                {
                    var cmd = new AddDrawingAnnotationCommand(Facade, DrawingViewModel.Toy, AnnotationType.Text);
                    await AddItemAndSetSelection(cmd);
                    // A new text annotation goes straight into edit mode; EnableEditMode throws
                    // InvalidOperationException if the wrapper is not a
                    // DrawingItemBaseToyViewModel.
                    EnableEditMode(Facade.ViewModelManager.WaitForToyToBeWrapped(cmd.FirstNewCubbyCreated.GetToy()) as DrawingItemBaseToyViewModel);
                }
                else if (RectangleMode == true)
                    await AddItemAndSetSelection(new AddDrawingAnnotationCommand(Facade, DrawingViewModel.Toy, AnnotationType.Rectangle));
                else if (LineMode == true)
                    await AddItemAndSetSelection(new AddDrawingAnnotationCommand(Facade, DrawingViewModel.Toy, AnnotationType.Line));
            }
        }


        /// <summary>
        /// After the command runs, it waits for the building change queue and refreshes so the new
        /// toys have view model wrappers. It then gives each new item the current selectability and
        /// makes the new items the selection.
        /// </summary>
        public async Task AddItemAndSetSelection(CommandWithCubbyResultsBase cmd)
        {
            await Facade.CommandRunner.Run(cmd);
            Facade.WaitForBuildingChangeQueueToCatchUp();
            Facade.WaitForRefreshesToComplete();
            var tVms = cmd.NewCubbiesCreated.Select(c => Facade.ViewModelManager.WaitForToyToBeWrapped(c.GetToy()) as DrawingItemBaseToyViewModel).ToList();
            tVms.ForEach(tVm => tVm.IsSelectable = IsSelectionEnabled);
            // The current selection is copied to a list before SetSelection runs, so the second
            // argument is the selection as it was before the change.
            SelectionManager.SetSelection(tVms, SelectionManager.SelectedItems.ToList());
        }

        public DrawingItemBaseToyViewModel EditItem { get; set; }
        public bool LockEditItem { get; set; }

        /// <summary>
        /// Throws for a non-drawing item. Asking again for the current EditItem only updates the
        /// lock flag, which is how the lock is released. An item LockedByUser is ignored unless
        /// bypassToyLock is set. While LockEditItem is true, a different item is ignored: with A
        /// locked, a call for B changes nothing.
        /// </summary>
        public void EnableEditMode(IToyViewModel itemToEdit,
            bool lockEditItem = false,
            bool bypassToyLock = false)
        {
            var dItem = itemToEdit as DrawingItemBaseToyViewModel;
            if (dItem == null)
                throw new InvalidOperationException();
            if (itemToEdit == EditItem)
            {
                LockEditItem = lockEditItem;
                return;
            }

            if (itemToEdit.LockedByUser && !bypassToyLock)
                return;

            if (!LockEditItem)
            {
                DisableEditMode();
                EditItem = dItem;
                LockEditItem = lockEditItem;
                EditItem.InEditMode = true;
                // The edit item becomes the selection, with the previous selection passed along.
                SelectionManager.SetSelection(EditItem.YieldList(), SelectionManager.SelectedItems.ToList());
            }
        }


        /// <summary>
        /// Forces selection mode so graphics can be picked during the prompt, and remembers the
        /// current edit item.
        /// </summary>
        public void PrepareForGraphicsPrompt()
        {
            SelectionMode = true;
            _savedEditItem = EditItem;
        }


        /// <summary>
        /// Always releases the edit lock. If the prompt changed EditItem, it ends that edit and
        /// re-enters the saved one, which EnableEditMode ignores if that item is now LockedByUser;
        /// with no saved item, edit mode just ends.
        /// </summary>
        public void CleanupAfterGraphicsPrompt()
        {
            LockEditItem = false;
            if (EditItem != _savedEditItem)
            {
                DisableEditMode();
                if (_savedEditItem != null)
                    EnableEditMode(_savedEditItem);
            }
        }


        /// <summary>
        /// Does nothing while the edit item is locked, which leaves both EditItem and its
        /// InEditMode flag set.
        /// </summary>
        public void DisableEditMode()
        {
            if (LockEditItem == false && EditItem != null)
            {
                EditItem.InEditMode = false;
                EditItem = null;
            }
        }
        
        
        
        /// <summary>
        /// Like every command property here, each read returns a new command instance; nothing
        /// happens when no drawing toy is loaded.
        /// </summary>
        public ICommand AddGraphicalView =>
            new AsyncDelegateCommand<object>(async _ =>
            {
                if (DrawingViewModel.Toy != null)
                {
                    await AddItemAndSetSelection(new AddDrawingGraphicalViewCommand(Facade, DrawingViewModel.Toy));
                }
            });
        
        /// <summary>
        /// Offers a multi-select image dialog, adds every chosen file in one command, selects the
        /// results and then returns keyboard focus to the view.
        /// </summary>
        public ICommand AddImage =>
            new AsyncDelegateCommand< object >(async _ =>
            {
                if (DrawingViewModel.Toy != null)
                {
                    var openFileService = Injector.GetInstance<IOpenFileService>();
                    openFileService.Filter = "Image Files (*.jpg, *.jpeg, *.gif, *.png) | *.jpg; *.jpeg; *.gif; *.png";
                    openFileService.RestoreDirectory = true;
                    openFileService.Multiselect = true;


                    if (openFileService.ShowDialog() == true)
                    {
                        var cmd = new AddDrawingImageFilesCommand(Facade, DrawingViewModel.Toy, openFileService.FileNames.ToList());
                        await AddItemAndSetSelection(cmd);

                        Keyboard.Focus((IInputElement)_view);
                    }
                }
            });



        public ICommand AddObjects =>
            new AsyncDelegateCommand<object>(async _ =>
            {
                if (DrawingViewModel.Toy != null)
                {
                    // Opens the add-objects dialog without waiting for it to close.
                    new DrawingAddObjectsViewModel(Facade, this).ShowAndForget();
                }
            });

        /// <summary>
        /// Enabled only when the drawing contains graphics and its toy is not locked.
        /// </summary>
        public ICommand AddCalloutCommand =>
            new AsyncDelegateCommand<object>(
                asyncExecute: async _ => AddCallout(false),
                canExecute: _ => (DrawingViewModel?.ContainsGraphics ?? false) && !DrawingViewModel.Toy.Locked
                );

        /// <summary>
        /// Unlike the plain callout, a locked toy is still allowed when the first ContextNode on
        /// its path to the root is an SPCSampleNode.
        /// </summary>
        public ICommand AddRegionalCalloutCommand =>
            new AsyncDelegateCommand<object>(
                asyncExecute: async _ => AddCallout(true),
                canExecute: _ => DrawingViewModel?.ContainsGraphics == true
                                       && (!DrawingViewModel.Toy.Locked || DrawingViewModel.Toy.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>() is SPCSampleNode)
            );

        /// <summary>
        /// Builds a three-step prompt. The first step picks graphics into graphicsHolder, the
        /// second creates a callouts group under the drawing's holder into node, and the third adds
        /// the callout from both holders. Selection mode and the edit item are saved first and
        /// restored when the workflow ends.
        /// </summary>
        private void AddCallout(bool regional)
        {
            PrepareForGraphicsPrompt();

            var node = new ToyHolder<Node>();
            var graphicsHolder = new ToyHolder<DrawingGraphicalBase>();

            var steps = new List<IPromptStep>();

            steps.Add(new SelectDrawingGraphicsStep(Facade, graphicsHolder, this));
            steps.Add(new AddToyStep<Node>(Facade,
                () => new CreateGroupCommand(Facade, DrawingViewModel.Toy.GetFirstHolderOfMe(), null, groupName: Strings.Callouts ?? ""), node));

			if (regional) steps.Add(new AddDrawingRegionalCalloutStep(Facade, node, graphicsHolder));
			else steps.Add(new AddDrawingCalloutStep(Facade, node, graphicsHolder));

            var pworkflow = new PromptWorkflow (Facade, steps, () => Strings.Create_Callouts) { CanRunCommand = cmd =>
            {
                var deleteCommand = cmd as DeleteCommand;
                // Blocks only delete commands whose cubbies include the holder of the picked
                // graphics; all other commands, and deletes before anything is picked, may run.
                return deleteCommand == null || !deleteCommand.CubbiesToDelete.Contains(graphicsHolder.Toy?.GetFirstHolderOfMe());
            }};
			
			pworkflow.DoWhenEnded(CleanupAfterGraphicsPrompt);

            Facade.PromptingManager.BeginPrompt(pworkflow);
        }
        /// <summary>
        /// Searches open application windows only while nothing is cached; afterwards it returns
        /// the cached window, or null when the target is gone or none was found.
        /// </summary>
        private IGarsaliaWindow GetDrawingWindow()
        {
            IGarsaliaWindow window = null;
            if (_drawingWindowRef == null)
            {
                IDrawingWindow windowVm = System.Windows.Application.Current?.Windows.OfType<IDrawingWindow>().FirstOrDefault();

                if (windowVm != null)
                    _drawingWindowRef = new WeakReference<IGarsaliaWindow>(windowVm);
            }

            _drawingWindowRef?.TryGetTarget(out window);
            return window;
        }
		
		/// <summary>
		/// The three New commands differ only in DrawingType; the owner window may be null.
		/// </summary>
		public ICommand NewDrawing =>
			new AsyncDelegateCommand<object>(async _ =>
			{
				DocumentSettingsViewModel viewmodel = new DocumentSettingsViewModel(new NewDrawingSettings() { DrawingType = DrawingType.Drawing, QuickDrawing = false }, GetDrawingWindow());
				await viewmodel.Show();
			});

		public ICommand NewTitlePage =>
			new AsyncDelegateCommand<object>(async _ =>
			{
				DocumentSettingsViewModel viewmodel = new DocumentSettingsViewModel(new NewDrawingSettings() { DrawingType = DrawingType.TitlePage, QuickDrawing = false }, GetDrawingWindow());
				await viewmodel.Show();
			});

		public ICommand NewPageLayout =>
			new AsyncDelegateCommand<object>(async _ =>
			{
				DocumentSettingsViewModel viewmodel = new DocumentSettingsViewModel(new NewDrawingSettings() { DrawingType = DrawingType.LayoutTemplate, QuickDrawing = false }, GetDrawingWindow());
				await viewmodel.Show();
			});

        /// <summary>
        /// A null serializer with operationCompleted set means the file could not be read, so a
        /// warning is shown; a null serializer without it is treated as a cancel and nothing
        /// happens.
        /// </summary>
        public ICommand LoadTemplate =>
            new AsyncDelegateCommand<object>(async _ =>
            {
                bool operationCompleted = false;
                var ser = LayoutTemplateSerializer.LoadTemplateUsingDialog(out operationCompleted, "", "*.*");
                if (ser != null)
                {
                    var cmd = new LoadLayoutTemplateCommand(Facade, ser.DrawingVm, ser.DrawingItems);
                    await cmd.Run();
					Facade.WaitForBuildingChangeQueueToCatchUp();

                    // Waits for the building change queue before loading, so the new drawing toy's
                    // changes have been processed when LoadDrawing runs.
                    LoadDrawing(cmd.NewDrawingToy);
                }
                else if (operationCompleted)
                {
                    // The message is formatted with an empty argument, and the resulting " ." is
                    // collapsed to ".".
                    Injector.GetInstance<IGarsaliaMessageBoxService>().ShowWarning(Strings.Unable_to_Load_File, Strings.Unable_to_Load_File, string.Format(Strings.CannotReadFileMustBeUpdated, string.Empty).Replace(" .", "."));
                }
            });

		/// <summary>
		/// The dialog filter depends on the drawing type, and an unlisted type keeps an empty
		/// filter. The command is enabled only when licensed.
		/// </summary>
		public ICommand SaveTemplate =>
			new DelegateCommand(() =>
				{
					LayoutTemplateSerializer serializer = new LayoutTemplateSerializer(DrawingViewModel.ViewModel);

					String filter = "";
					switch (DrawingViewModel.ViewModel.DrawingType)
					{
						case DrawingType.Drawing:
							filter = Strings.Drawing + " (*.ind)|*.ind";
							break;
						case DrawingType.TitlePage:
							filter = Strings.Title_Page + " (*.int)|*.int";
							break;
						case DrawingType.LayoutTemplate:
							filter = Strings.Page_Template + " (*.inp)|*.inp";
							break;
					}

					LayoutTemplateSerializer.SaveTemplateDialog(serializer, filter);
				},
				() => Inspire.IsLicensed);

		/// <summary>
		/// Clears Default on every drawing view model before marking the current one, so only one
		/// is flagged. A layout template is saved as the default page template; any other type is
		/// saved as the default title page.
		/// </summary>
		public ICommand SetAsDefault =>
            new DelegateCommand(() =>
                {
                    var serializer = new LayoutTemplateSerializer(DrawingViewModel.ViewModel);

                    Facade.ViewModelManager.AllToyViewModelsOfType<DrawingToyViewModel>().ForEach(dtvm => dtvm.Default = false);

                    DrawingViewModel.ViewModel.Default = true;

                    if (DrawingViewModel.ViewModel.DrawingType == DrawingType.LayoutTemplate)
                    {
                        LayoutTemplateSerializer.SaveAsDefaultPageTemplate(serializer);
                    }
                    else
                    {
                        LayoutTemplateSerializer.SaveAsDefaultTitlePage(serializer);
                    }
                });


        /// <summary>
        /// Both restore commands run GetOrAddDefaultDrawingCommand for their type and then load the
        /// resulting drawing into this window.
        /// </summary>
        public ICommand RestoreFactoryDefaultTitlePage =>
            new DelegateCommand(async () =>
            {
                var cmd = new GetOrAddDefaultDrawingCommand(Facade, DrawingType.TitlePage, true);
                await cmd.Run();
                LoadDrawing(cmd.ResultDrawingToy);
            });

        public ICommand RestoreFactoryDefaultPageTemplate =>
            new DelegateCommand(async () =>
            {
                var cmd = new GetOrAddDefaultDrawingCommand(Facade, DrawingType.LayoutTemplate, true);
                await cmd.Run();
                LoadDrawing(cmd.ResultDrawingToy);
            });

        /// <summary>
        /// False without a loaded drawing; with an empty selection, Any is false, so this returns
        /// true.
        /// </summary>
        public bool SelectionDependantButtonsEnabled
        {
            get
            {
                if (DrawingViewModel.ViewModel != null)
                    return !SelectionManager.SelectedItems.Any(t => t.LockedByUser);
                return false;
            }
        }


        /// <summary>
        /// Each align command passes the selected toys as DrawingItemBase (the as cast yields null
        /// for other toys), its alignment type and AlignToSelection. CanExecute is false when any
        /// selected item is LockedByUser.
        /// </summary>
        public ICommand AlignTop =>
            new DelegateCommand(async () =>
				{
					var cmd = new AlignDrawingItemsCommand(Facade, DrawingViewModel.Toy, SelectionManager.SelectedItems.Select(s => s.GetToy() as DrawingItemBase).ToList(), AlignmentType.Top, AlignToSelection);
					await Facade.CommandRunner.Run(cmd);
				},
				() => !SelectionManager.SelectedItems.Any(t => t.LockedByUser));

		public ICommand AlignLeft =>
            new DelegateCommand(async () =>
				{
					var cmd = new AlignDrawingItemsCommand(Facade, DrawingViewModel.Toy, SelectionManager.SelectedItems.Select(s => s.GetToy() as DrawingItemBase).ToList(), AlignmentType.Left, AlignToSelection);
					await Facade.CommandRunner.Run(cmd);
				},
				() => !SelectionManager.SelectedItems.Any(t => t.LockedByUser));

		public ICommand AlignMiddle =>
            new DelegateCommand(async () =>
				{
					var cmd = new AlignDrawingItemsCommand(Facade, DrawingViewModel.Toy, SelectionManager.SelectedItems.Select(s => s.GetToy() as DrawingItemBase).ToList(), AlignmentType.Middle, AlignToSelection);
					await Facade.CommandRunner.Run(cmd);
				},
				() => !SelectionManager.SelectedItems.Any(t => t.LockedByUser));

		public ICommand AlignCenter =>
            new DelegateCommand(async () =>
				{
					var cmd = new AlignDrawingItemsCommand(Facade, DrawingViewModel.Toy, SelectionManager.SelectedItems.Select(s => s.GetToy() as DrawingItemBase).ToList(), AlignmentType.Center, AlignToSelection);
					await Facade.CommandRunner.Run(cmd);
				},
				() => !SelectionManager.SelectedItems.Any(t => t.LockedByUser));

		public ICommand AlignBottom =>
            new DelegateCommand(async () =>
				{
					var cmd = new AlignDrawingItemsCommand(Facade, DrawingViewModel.Toy, SelectionManager.SelectedItems.Select(s => s.GetToy() as DrawingItemBase).ToList(), AlignmentType.Bottom, AlignToSelection);
					await Facade.CommandRunner.Run(cmd);
				},
				() => !SelectionManager.SelectedItems.Any(t => t.LockedByUser));

		public ICommand AlignRight =>
            new DelegateCommand(async () =>
				{
					var cmd = new AlignDrawingItemsCommand(Facade, DrawingViewModel.Toy, SelectionManager.SelectedItems.Select(s => s.GetToy() as DrawingItemBase).ToList(), AlignmentType.Right, AlignToSelection);
					await Facade.CommandRunner.Run(cmd);
				},
				() => !SelectionManager.SelectedItems.Any(t => t.LockedByUser));

		/// <summary>
		/// Old panels and lock registrations are released first. The property panel and lock
		/// tracking are reloaded only when no active prompt locks the property panel, but the
		/// position and size panel and the toolbar are always rebuilt from the selection.
		/// </summary>
		private void SelectionChangedActions()
        {
            PositionAndSize?.Dispose();
            _lockChangedTokens.ForEach(t => t.Dispose());
            _lockChangedTokens.Clear();
            if (!(Facade.PromptingManager.PromptingActive == true && Facade.PromptingManager.ActivePrompt.LockLayoutEditorPropertyPanel == true))
            {
                PropertyPanel?.LoadItems(SelectionManager.SelectedItems.Cast<IToyViewModel>().ToList());
                _lockChangedTokens.AddRange(SelectionManager.SelectedItems.Select(vm => 
                    (vm.EventManager.Register(ToyVmEvent.LockChanged, LockChangedConcerns))));
            }
            PositionAndSize = SelectionManager.SelectedItems.Any() ? new DrawingItemPositionAndSizeViewModel(PropertyPanel, SelectionManager.SelectedItems.ToList()) : null;
            RaisePropertyChanged(nameof(PositionAndSize));
            RefreshToolbarItems();
        }

        /// <summary>
        /// A lock change can alter which toolbar buttons and property edits are allowed.
        /// </summary>
        private void LockChangedConcerns()
        {
            RefreshToolbarItems();
            PropertyPanel.OnLockStateChanged();
        }

        /// <summary>
        /// Raising the command property names makes bindings fetch new command instances, so their
        /// CanExecute checks run against the current selection.
        /// </summary>
        private void RefreshToolbarItems()
        {
            RaisePropertyChanged(nameof(AlignBottom));
            RaisePropertyChanged(nameof(AlignCenter));
            RaisePropertyChanged(nameof(AlignLeft));
            RaisePropertyChanged(nameof(AlignMiddle));
            RaisePropertyChanged(nameof(AlignRight));
            RaisePropertyChanged(nameof(AlignTop));
            RaisePropertyChanged(nameof(SelectionDependantButtonsEnabled));
        }

        /// <summary>
        /// Called from the DrawingViewModel setter, so a pending toy is loaded once a drawing view
        /// model exists.
        /// </summary>
        private void Init()
        {
            if (_pendingDrawingToy != null)
            {
                LoadDrawing(_pendingDrawingToy);
                _pendingDrawingToy = null;
            }
        }

        public override string Title => Strings.Layout_Editor;


        /// <summary>
        /// Resolved from the injector on every access; the copy buffer lives on that instance, not
        /// on this view model.
        /// </summary>
        private DrawingManager DrawingManager
        {
            get { return Injector.GetInstance<DrawingManager>(); }
        }

		public ICommand Copy =>
				new DelegateCommand(() =>
				{
					CopyItems(SelectionManager.SelectedItems.ToList());
				});

		/// <summary>
		/// Refuses the whole cut if any selected item is LockedByUser. It copies the items, then
		/// deletes their holders in DeleteOnlyIfLastCopy mode. It is enabled only in a control
		/// context.
		/// </summary>
		public ICommand Cut =>
				new DelegateCommand(() =>
				{
					List<DrawingItemBaseToyViewModel> toCopyAndDelete = SelectionManager.SelectedItems.ToList();
					if (toCopyAndDelete.Any(t => t.LockedByUser))
					{
						return;
					}

					CopyItems(toCopyAndDelete);

					new DeleteCommand(Facade, toCopyAndDelete.Select(s => s.GetToy().GetFirstHolderOfMe()), DeletionMode.DeleteOnlyIfLastCopy).Run();
				}, () => IsControlContext);

		/// <summary>
		/// Pastes the buffer into the current drawing and waits for the change queue. It then
		/// replaces the selection with the view models referenced by the pasted containers.
		/// </summary>
		public ICommand Paste =>
			new DelegateCommand(async () =>
				{
					var copiedItems = DrawingManager.DrawingItemCopyBuffer;
					if (copiedItems?.Count() > 0)
					{
						await new PasteDrawingItemsCommand(Facade, DrawingViewModel.Toy, copiedItems).Run();
						Facade.WaitForBuildingChangeQueueToCatchUp();
						SelectionManager.ClearSelection();
						SelectionManager.SetSelection(copiedItems.Select(c => c.ViewModel).ToList());

						CopyItems(copiedItems.Select(c => c.ViewModel).ToList()); // so they can paste again!
					}
				}, () => IsControlContext);

        /// <summary>
        /// Items whose copy container is null are skipped, and the buffer is replaced as a whole,
        /// even with an empty list.
        /// </summary>
        private void CopyItems(List<DrawingItemBaseToyViewModel> toCopy)
        {
            var itemsToCopy = new List<DrawingItemCopyContainer>();
            foreach (DrawingItemBaseToyViewModel t in toCopy)
            {
                DrawingItemCopyContainer copyContainer = t.MakeCopyContainerForPaste();
                
                if (copyContainer != null)
                    itemsToCopy.Add(copyContainer);
            }

            DrawingManager.DrawingItemCopyBuffer = itemsToCopy;
        }

        /// <summary>
        /// The nudge step is 1 normally and 10 for a large nudge, shared by all instances.
        /// </summary>
        private static int NudgeAmount = 1;
        private static int LargeNudgeAmount = 10;
        /// <summary>
        /// Does nothing if any selected item is LockedByUser. Each item saves its position before
        /// moving, so a large Right nudge takes Left 100 to 110. The moved items are then handed to
        /// CommitDragToCommandStack.
        /// </summary>
        public void Nudge(NudgeDirection direction, bool largeNudge = false)
        {
            var items = SelectionManager.SelectedItems.ToList();

            if (items.Any(t => t.LockedByUser))
                return;

            items.ForEach(t =>
            {
                t.SavePositionForCommand();
                switch (direction)
                {
                    case NudgeDirection.Left:
                        t.Left -= largeNudge ? LargeNudgeAmount : NudgeAmount;
                        break;
                    case NudgeDirection.Right:
                        t.Left += largeNudge ? LargeNudgeAmount : NudgeAmount;
                        break;
                    case NudgeDirection.Up:
                        t.Top -= largeNudge ? LargeNudgeAmount : NudgeAmount;
                        break;
                    case NudgeDirection.Down:
                        t.Top += largeNudge ? LargeNudgeAmount : NudgeAmount;
                        break;
                }
            });
            DrawingViewModel.ViewModel.CommitDragToCommandStack(items);
        }

        /// <summary>
        /// The target is the toy passed in, not necessarily the loaded drawing; a null or empty
        /// drop list is ignored.
        /// </summary>
        public async void HandleToyDrop(DrawingToy toy, List<Toy> droppedToys)
        {
            if (droppedToys?.Any() == true)
            {
                await Facade.CommandRunner.Run(new AddDrawingItemCommand(Facade, toy, droppedToys));
            }
        }

        /// <summary>
        /// Follows the same path as AddImage, but without the dialog or the focus change.
        /// </summary>
        public async Task AddImageFilesToDrawing(List<string> embeddedFiles)
        {
            var cmd = new AddDrawingImageFilesCommand(Facade, DrawingViewModel.Toy, embeddedFiles);
            await AddItemAndSetSelection(cmd);
        }

		/// <summary>
		/// Edits the settings of the loaded drawing and uses GetWindow as the owner, unlike the New
		/// commands.
		/// </summary>
		public ICommand EditDocumentSettings =>
            new AsyncDelegateCommand(async _ =>
			{
                DocumentSettingsViewModel viewmodel = new DocumentSettingsViewModel(DrawingViewModel.ViewModel, GetWindow);
                await viewmodel.Show();
			});

		/// <summary>
		/// Selects every item of the current drawing.
		/// </summary>
		public ICommand SelectAll =>
			new DelegateCommand(() =>
				{
					SelectionManager.SetSelection(DrawingViewModel.DrawingItems.ToList());
				});

		public ICommand DeselectAll =>
			new DelegateCommand(() =>
				{
					SelectionManager.ClearSelection();
				});
	}
}
