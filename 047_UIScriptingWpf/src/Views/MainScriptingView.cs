/*
 * Hosts an AvalonEdit text editor for scripts: it loads a syntax-highlighting definition from an
 * embedded XSHD resource and wires cut, copy, paste, undo and redo to the editor. When the
 * DataContext is set, it hands the editor and its document to the view model's breakpoint and
 * text-handler services. It also subscribes to execution events that move keyboard focus to the
 * application's main window, and it disposes those subscriptions on unload. During a debug run,
 * hovering over the editor shows a variable's value in a tooltip.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Composition;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using UI.Interfaces.Commands;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.ViewModels;
using UI.Scripting.Wpf.Services;
using UI.WpfCore.Services;
using UI.WpfCore.WindowSupport;
using Application = System.Windows.Application;

namespace UI.Scripting.Wpf.Views
{
    /// <summary>
    ///     Interaction logic for MainScriptingView.xaml
    /// </summary>
    [Export]
    public partial class MainScriptingView : GarsaliaWindow
    {
        /// <summary>
        /// Looked up once in application resources on the first debug hover that has text to show,
        /// then reused.
        /// </summary>
        private Style                  debugToolTipResource;
        /// <summary>
        /// Tokens returned by the execution event manager; disposing them in the Unloaded handler
        /// ends the subscriptions.
        /// </summary>
        private IDisposable            _executionStartedToken;
        private IDisposable            _executionCancelledToken;
        private IDisposable            _setFocusToMainToken;
        /// <summary>
        /// One tooltip instance is reused for every hover; the hover-stopped handler closes it.
        /// </summary>
        private ToolTip                toolTip = new();

        [ImportingConstructor]
        public MainScriptingView() : base(null)
        {
            InitializeComponent();
            using var s      = Assembly
                               .GetAssembly(typeof(MainScriptingView))
                               .GetManifestResourceStream("UI.Scripting.Wpf.Resources.ICSharpCode.PythonBinding.Resources.Python.xshd");
            using XmlReader reader = new XmlTextReader(s);
            textEditor.SyntaxHighlighting
                = HighlightingLoader.Load(reader,
                                          HighlightingManager.Instance);
            DataContextChanged += MainScriptingView_DataContextChanged;
            // A fresh document has nothing to undo or redo, so both items start disabled until the
            // undo stack reports a change.
            UndoMenuItem.IsEnabled = false;
            RedoMenuItem.IsEnabled = false;
            textEditor.Document.UndoStack.PropertyChanged += OnUndoStackPropertyChanged;
            textEditor.MouseHover += TextEditor_MouseHover;
            textEditor.MouseHoverStopped += TextEditor_MouseHoverStopped;
        }

        /// <summary>
        /// Only CanUndo and CanRedo changes matter here, and the enabled state is read back from
        /// the editor rather than from the event.
        /// </summary>
        private void OnUndoStackPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            { 
                case "CanUndo":
                    UndoMenuItem.IsEnabled = textEditor.CanUndo;
                    break;
                case "CanRedo":
                    RedoMenuItem.IsEnabled = textEditor.CanRedo;
                    break;

            }
        }

        /// <summary>
        /// Cut and copy need a selection; a SelectionLength of 0 disables both.
        /// </summary>
        private void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = textEditor.SelectionLength > 0;
        }

        private void Cut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            textEditor.Cut();
        }

        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            textEditor.Copy();
        }

        /// <summary>
        /// Paste is enabled only while the clipboard holds text.
        /// </summary>
        private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Clipboard.ContainsText();
        }

        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            textEditor.Paste();
        }

        /// <summary>
        /// The early return covers a missing service as well as a DebugExecution of false or null,
        /// because the comparison is with != true.
        /// </summary>
        void TextEditor_MouseHover(object sender, MouseEventArgs e)
        {
            IBreakpointMarkerService? bp = ((MainScriptingViewModel)DataContext).BreakpointService;
            if (bp?.ExecutionService?.DebugExecution != true)
            {
                return;
            }

            // A point outside any text position gives null, and no tooltip is shown.
            var pos = textEditor.GetPositionFromPoint(e.GetPosition(textEditor));
            if (pos != null)
            {
                // The value text comes from the execution service for this mouse event; blank or
                // whitespace text leaves the tooltip closed.
                string? toolTipText = bp.ExecutionService.GetVariableValue(e);
                if (!string.IsNullOrWhiteSpace(toolTipText))
                {
                    debugToolTipResource ??= (Style)Application.Current.TryFindResource("DebugToolTipStyle");
                    toolTip.Style = debugToolTipResource;
                    toolTip.PlacementTarget = this;
                    toolTip.Content = toolTipText;
                    toolTip.IsOpen = true;
                    e.Handled = true;
                }
            }
        }
        private void TextEditor_MouseHoverStopped(object sender, MouseEventArgs e)
        {
            toolTip.IsOpen = false;
        }
        /// <summary>
        /// Runs on each DataContext change and casts the new context to MainScriptingViewModel. It
        /// registers the three execution-event subscriptions, then attaches the editor and its
        /// document to the breakpoint and text-handler services.
        /// </summary>
        void MainScriptingView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var _vm = (MainScriptingViewModel)DataContext;

            // The concrete BreakpointMarkerService type is needed to set its Editor and Document
            // properties.
            var breakpointService = _vm.BreakpointService as BreakpointMarkerService;
            _executionStartedToken = _vm.Helper.ExecutionService.EventManager.Register(ExecutionState.ExecutionStarted, SetFocusToMainWindow);
            // The cancel handler adds another Dispatcher.BeginInvoke, so the focus change is
            // queued twice before it runs on the UI thread.
            _executionCancelledToken = _vm.Helper.ExecutionService.EventManager.Register(ExecutionState.ExecutionCanceled, () => Dispatcher.BeginInvoke(async () => { SetFocusToMainWindow(); }));
            _setFocusToMainToken = _vm.Helper.ExecutionService.EventManager.Register(ExecutionState.SetFocusToMainWindow, SetFocusToMainWindow);
            IEditorTextHandlerService provider = _vm.TextHandlerService;

            breakpointService.Editor = textEditor;
            breakpointService.Document = textEditor.Document;
            
            provider.SetEditor(textEditor);
            provider.SetDocument(textEditor.Document);
        }

        /// <summary>
        /// Queues the focus change on the dispatcher, so it can be called from any thread; if there
        /// is no main window, nothing happens.
        /// </summary>
        private void SetFocusToMainWindow()
        {
            Dispatcher.BeginInvoke(async () =>
            {
                Window? w = Application.Current.MainWindow;
                if (w is null)
                {
                    return;
                }

                Keyboard.Focus(w);
            });
        }

        /// <summary>
        /// The null-conditional calls cover an unload that happens before any DataContext was set.
        /// </summary>
        private void MainScriptingView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _executionStartedToken?.Dispose();
            _executionCancelledToken?.Dispose();
            _setFocusToMainToken?.Dispose();
        }

        /// <summary>
        /// The menu items are not updated here; the undo stack's property-change handler does that
        /// after Undo or Redo changes its state.
        /// </summary>
        private void OnUndo(object sender, RoutedEventArgs e)
        {
            textEditor.Undo();   
        }

        private void OnRedo(object sender, RoutedEventArgs e)
        {
            textEditor.Redo();
        }
    }
}
