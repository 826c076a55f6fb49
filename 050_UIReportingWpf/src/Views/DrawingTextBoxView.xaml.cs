using System;
using System.Collections.Generic;
using Telerik.Windows.Documents.RichTextBoxCommands;
using Telerik.Windows.Documents.UI;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using System.Linq;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.WpfCore.Services;
using GARSALIA.Data.Metrology;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.Model;
using UI.Reporting.Wpf.Helpers;
using UI.Reporting.Wpf.ViewModels;
using Brush = System.Windows.Media.Brush;
using FontFamily = System.Windows.Media.FontFamily;
using LineBreak = System.Windows.Documents.LineBreak;
using MessageBox = System.Windows.MessageBox;
using Run = System.Windows.Documents.Run;
using Section = System.Windows.Documents.Section;
using Span = Telerik.Windows.Documents.Model.Span;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Size = System.Windows.Size;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingTextBoxView.xaml
    /// </summary>
    public partial class DrawingTextBoxView : UserControl
    {
        /// <summary>
        /// Contains the Rich Text to be used for undo
        /// </summary>
        private string _initialTextState;

        //Buffer room around the text
        private const int Buffer = 15;

        /// <summary>
        /// Keeps this control's edits recorded as undoable commands: the document text is
        /// snapshotted as RTF before each editor command and compared after it.
        /// </summary>
        public DrawingTextBoxView()
        {
            InitializeComponent();
            this.TextBox.UILayersBuilder = new Telerik.Windows.Documents.UI.Layers.UILayersBuilder();
            this.TextBox.IsSpellCheckingEnabled = false;
            this.MouseLeftButtonDown += OnMouseLeftButtonDown;
            // Executing and Executed are a pair: the snapshot taken in Executing is the "before"
            // state that Executed compares against.
            this.TextBox.CommandExecuting += TextBox_CommandExecuting;
            this.TextBox.CommandExecuted += TextBox_CommandExecuted;
            this.TextBox.CaretFactory = new GARSALIACaretFactory();
        }

        private void TextBox_CommandExecuting(object sender, CommandExecutingEventArgs e)
        {
            // In edit mode the snapshot from EngageEditMode must survive until DisengageEditMode,
            // so it is not overwritten per command. Commands implementing
            // IGarsaliaRadRichTextCommand are skipped here and in the Executed handler.
            if ((this.DataContext as TextBoxAnnotationViewModel).InEditMode || e.Command is IGarsaliaRadRichTextCommand)
            {
                return;
            }

            _initialTextState = MultiRadRichTextCommand.RtfFormatter.Export(TextBox.Document);
        }

        private void TextBox_CommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            TextBoxAnnotationViewModel viewModel = this.DataContext as TextBoxAnnotationViewModel;

            if (viewModel.InEditMode || e.Command is IGarsaliaRadRichTextCommand)
            {
                return;
            }

            var newTextState = MultiRadRichTextCommand.RtfFormatter.Export(TextBox.Document);

            // A command that leaves the RTF unchanged, such as a caret move, records no undo step.
            if (newTextState.Equals(_initialTextState))
            {
                return;
            }

            var nextState = new Dictionary<DrawingAnnotation, string>
            {
                { viewModel.Toy, newTextState }
            };

            var previousState = new Dictionary<DrawingAnnotation, string>
            {
                { viewModel.Toy, _initialTextState }
            };

            // Each map holds one entry keyed by this annotation; the command gets the RTF after
            // the edit and the RTF before it, so it can apply either one.
            var command = new SetDrawingTextBoxTextCommand(viewModel.Facade, nextState, previousState);
            command.Run();
        }

        /// <summary>
        /// Ends an edit session by pushing the whole session as one text command, measured from the
        /// snapshot taken when editing began.
        /// </summary>
        private void DisengageEditMode()
        {
            var newTextState = MultiRadRichTextCommand.RtfFormatter.Export(TextBox.Document);

            // Nothing changed, so no command is issued; fields still go back to showing results
            // and focus still leaves the box.
            if (newTextState == _initialTextState)
            {
                TextBox.ChangeAllFieldsDisplayMode(FieldDisplayMode.Result);

                TextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                return;
            }

            var viewModel = this.DataContext as TextBoxAnnotationViewModel;

            var nextState = new Dictionary<DrawingAnnotation, string>
            {
                { viewModel.Toy, newTextState }
            };

            var previousState = new Dictionary<DrawingAnnotation, string>
            {
                { viewModel.Toy, _initialTextState }
            };

            var command = new SetDrawingTextBoxTextCommand(viewModel.Facade, nextState,previousState);
            command.Run();

            //Clear history as the command will affect it at this point
            TextBox.Document.History.Clear();

            TextBox.ChangeAllFieldsDisplayMode(FieldDisplayMode.Result);

            TextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void EngageEditMode()
        {
            // Fields show their codes while editing; the snapshot is taken after the switch so the
            // comparison on exit uses the same display mode.
            TextBox.ChangeAllFieldsDisplayMode(FieldDisplayMode.Code);

            _initialTextState = MultiRadRichTextCommand.RtfFormatter.Export(TextBox.Document);

            Keyboard.Focus(TextBox);
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only double clicks matter here; they are swallowed when the wrapper is already in
            // edit mode, so they do not reach further handlers.
            if (e.ClickCount != 2)
            {
                return;
            }

            //Determine if it is in design mode by looking at the parent DrawingItemWrapper
            var drawingItemWrapper = this.Parent as DrawingItemWrapper;
            if (drawingItemWrapper?.InEditMode == true)
            {
                e.Handled = true;
            }
        }

        private void TextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = (TextBoxAnnotationViewModel)this.DataContext;
            // Hands the view model delegates so it can start and end editing in this view without
            // holding the control.
            viewModel.EngageEditMode = EngageEditMode;
            viewModel.DisengageEditMode = DisengageEditMode;

            // If the item loads already in edit mode, the same setup as EngageEditMode is
            // repeated, because the delegates above were not yet in place to be called.
            if (viewModel.InEditMode)
            {
                TextBox.ChangeAllFieldsDisplayMode(FieldDisplayMode.Code);
                _initialTextState = MultiRadRichTextCommand.RtfFormatter.Export(TextBox.Document);

                Keyboard.Focus(TextBox);
            }

            TextBox.Document.ParagraphDefaultSpacingAfter = 0;
            TextBox.Document.ParagraphDefaultSpacingBefore = 0;

            //Check for fields
            foreach (var fieldRangeStart in TextBox.Document.EnumerateChildrenOfType<FieldRangeStart>())
            {
                // Only RtbField instances are refreshed; other field types are left unchanged.
                if (!(fieldRangeStart.Field is RtbField rtbField))
                {
                    continue;
                }

                //Skip setting custom user field - they form text independently from actual user
                if (rtbField is RtbCustomUserField)
                {
                    continue;
                }

                switch (rtbField)
                {
                    // Page number and page total have no value on a drawing, so they show "#"
                    // placeholders.
                    case RtbPageField _:
                    case RtbPageTotalField _:
                        rtbField.Refresh(TextBox, () => "#");
                        break;
                    case RtbUsernameField _:
                        rtbField.Refresh(TextBox, viewModel.UserNameString);
                        break;
                    case RtbJobNameField _:
                        rtbField.Refresh(TextBox, viewModel.JobNameString);
                        break;
                    case RtbPartNumberField _:
                        rtbField.Refresh(TextBox, viewModel.PartNumberString);
                        break;
                    case RtbSerialNumberField _:
                        rtbField.Refresh(TextBox, viewModel.SerialNumberString);
                        break;
                    case RtbLengthUnitsField _:
                        rtbField.Refresh(TextBox, viewModel.LengthUnitsString);
                        break;
                    case RtbAngleUnitsField _:
                        rtbField.Refresh(TextBox, viewModel.AngleUnitsString);
                        break;
                    default:
                        rtbField.Refresh(TextBox);
                        break;
                }
            }
        }

        private void TextBox_OnDocumentContentChanged(object sender, EventArgs e)
        {
            if (!(this.DataContext is TextBoxAnnotationViewModel viewModel) ||
                !(UiHelper.FindVisualAncestorOfType<DrawingItemWrapper>(this) is DrawingItemWrapper drawingItemWrapper))
            {
                return;
            }

            var stringSize = MeasureString();
            // Widens only while the wrapper is below twice the text height. Example: text 80x20
            // needs width 95; a wrapper 60 wide and 30 high grows to 95, but one 60 wide and 45
            // high keeps its width and lets the text wrap.
            if (drawingItemWrapper.ActualWidth < stringSize.Width + Buffer &&
                drawingItemWrapper.ActualHeight < stringSize.Height * 2)
            {
                drawingItemWrapper.Width = stringSize.Width + Buffer;
            }

            // Grows the height only when the text is taller than the wrapper, adding the same
            // Buffer.
            if (drawingItemWrapper.ActualHeight < stringSize.Height)
            {
                drawingItemWrapper.Height = stringSize.Height + Buffer;
            }
        }

        /// <summary>
        /// This method mirrors the Telerik Rich Text Box xaml layout as well as relies on the underlying WPF rendering
        /// to measure the size of the current text.<br/>
        /// NOTE: This is brittle as Telerik could change their structure in a subsequent release, potentially
        /// breaking this estimate.
        /// </summary>
        private Size MeasureString()
        {
            //Get the raw text from the Telerik Rich Text Box
            TxtFormatProvider txp = new TxtFormatProvider();
            // Plain text with the font of the current span is only an estimate; mixed fonts in one
            // document are measured as if they all used that font.
            var rawText = txp.Export(TextBox.Document);

            Span span = MultiRadRichTextCommand.GetCurrentSpanStyle(TextBox);

            double fontSize = span.FontSize;
            FontFamily fontFamily = span.FontFamily;
            System.Windows.FontWeight fontWeight = span.FontWeight;
            FontStyle fontStyle = span.FontStyle;

            TextBlock textBlock = new TextBlock
            {
                Text = rawText,
                TextWrapping = System.Windows.TextWrapping.Wrap,
                FontSize = fontSize,
                FontFamily = fontFamily,
                FontWeight = fontWeight,
                FontStyle = fontStyle
            };

            //Calculate the text size using the Windows WPF architecture
            var size = new Size(TextBox.ActualWidth, double.PositiveInfinity);
            textBlock.Measure(size);
            // ActualWidth and ActualHeight stay zero until the TextBlock has been arranged as well
            // as measured.
            textBlock.Arrange(new Rect(textBlock.DesiredSize));

            return new Size(textBlock.ActualWidth, textBlock.ActualHeight);
        }

        private void TextBox_OnUnloaded(object sender, RoutedEventArgs e)
        {
            //Since the fields in this control get updated as it is typed in, it doesn't retain the original state after escaping
            //To handle this, we save off the current style of the fields before being unloaded
            foreach (var fieldRangeStart in TextBox.Document.EnumerateChildrenOfType<FieldRangeStart>())
            {
                if (!(fieldRangeStart.Field is RtbField rtbField))
                {
                    continue;
                }

                // The style is read from the field's range start, so it has to be taken while the
                // document still holds that field.
                rtbField.PreUpdateStyle = RtbField.GetCurrentStyle(fieldRangeStart);
            }
        }
    }

    public class GARSALIACaret : Telerik.Windows.Documents.UI.Caret
    {
        /// <summary>
        /// Left empty on purpose so composition start and update events insert nothing; text only
        /// arrives through OnTextInput.
        /// </summary>
        protected override void OnTextInputStart(object sender, TextCompositionEventArgs e)
        {
            //Need to prevent RAW input from using tab characters as they break the Projection
        }

        protected override void OnTextInputUpdate(object sender, TextCompositionEventArgs e)
        {
            //Need to prevent RAW input from using tab characters as they break the Projection
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            // Sends the composed text straight to insertion as one piece.
            OnTextInserted(e.Source, new TextInsertedEventArgs(e.Text, true, false));
        }
    }

    public class GARSALIACaretFactory : ICaretFactory
    {
        public Telerik.Windows.Documents.UI.Caret CreateCaret()
        {
            return new GARSALIACaret();
        }
    }
}
