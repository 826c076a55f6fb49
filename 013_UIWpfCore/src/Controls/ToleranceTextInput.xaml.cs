/*
 * Telerik masked input that tracks an in-progress edit. Escape restores the text from before
 * typing began. Tab, Enter or losing focus write Value to a TwoWay or Default-mode binding source.
 * Handlers are attached with handledEventsToo, so they run even after the base control has handled
 * the key or focus event. _oldValue and _inEdit are shared by the key and focus handlers: the
 * first editing keystroke snapshots the text and sets _inEdit, and a commit clears both. The
 * control also exposes focus and invalid flags and builds its clear button's style and command
 * from two dependency properties.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;

using Telerik.Windows.Controls;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Interaction logic for ToleranceTextInput.xaml
    /// </summary>
    public partial class ToleranceTextInput :RadMaskedTextInput
    {
        /// <summary>
        /// Text captured at the first editing keystroke, restored on Escape. Null means no snapshot
        /// exists.
        /// </summary>
        private string _oldValue;
        /// <summary>
        /// Set by the first editing keystroke. Cleared by a commit on Tab, Enter or focus loss, and
        /// also on focus gain.
        /// </summary>
        private bool _inEdit;

        private static IDispatcher _dispatcher;
        /// <summary>
        /// Resolved from the IoC container on first use and then shared by every instance, because
        /// the field is static.
        /// </summary>
        private static IDispatcher _dispatcherHelper => _dispatcher ?? (_dispatcher = IoC.Current.Container.GetInstance<IDispatcher>());

        public ToleranceTextInput()
        {
            InitializeComponent();
            this.AddHandler(PreviewKeyDownEvent, new RoutedEventHandler(EvaluateKeyStatus), true);

            this.AddHandler(GotFocusEvent, new RoutedEventHandler(FocusChanged), true);
            this.AddHandler(LostFocusEvent, new RoutedEventHandler(FocusChanged), true);
        }


        /// <summary>
        /// Escape restores the snapshot but leaves _inEdit set, so a later Tab, Enter or focus loss
        /// still writes the restored text to the source. Escape then also reaches the editing-key
        /// test below, because the name "Escape" matches it.
        /// </summary>
        private void EvaluateKeyStatus(object sender, RoutedEventArgs e)
        {
            Key key = ((KeyEventArgs)e).Key;
            if (key == Key.Escape)
            {
                if (_oldValue != null)
                {
                    (e.Source as ToleranceTextInput).Text = _oldValue;
                }
                _oldValue = null;
            }

            // The source is updated only while an edit is active. Tab is swallowed when the value
            // is invalid after the update, which keeps focus in the control. BindableText is
            // raised on every Tab or Enter so the displayed text is re-read.
            if (key == Key.Tab || key == Key.Enter)
            {
                var bindingExpression = (e.Source as ToleranceTextInput).GetBindingExpression(ValueProperty);

                if (bindingExpression != null)
                {
                    if (bindingExpression.ParentBinding.Mode == BindingMode.TwoWay || bindingExpression.ParentBinding.Mode == BindingMode.Default)
                       {
                           if (_inEdit)
                           {
                               bindingExpression.UpdateSource();
                                if (ControlValueIsInvalid && key == Key.Tab)
                                {
                                    e.Handled = true;
                                }

                                _inEdit = false;
                                _oldValue = null;
                           }

                          ((e.Source as ToleranceTextInput).DataContext as GarsaliaLightVmBase).RaisePropertyChanged("BindableText");
                            // A valid Enter moves keyboard focus to the MainShellBody element.
                            // This is queued on the dispatcher so it runs after the current key
                            // event has finished.
                            if (key == Key.Enter && !ControlValueIsInvalid)
                            {
                                _dispatcherHelper.BeginInvoke(() =>
                                {
                                    Keyboard.Focus(System.Windows.Application.Current.MainWindow.FindName("MainShellBody") as FrameworkElement);
                                });
                            }
                       }
                }                
            }
            else if (IsAlphaNumericCharacter(key) && !_inEdit)
            {
                if (((ToleranceTextInput)e.Source).IsReadOnly)
                    return;
                if (_oldValue == null)
                {
                    _oldValue = ((ToleranceTextInput)e.Source).Text;
                }
                _inEdit = true;
            }
        }

        /// <summary>
        /// Returns false for modifier keys, the six navigation keys and Tab. Every other key is
        /// tested by its Key enum name, not the character typed. Almost every name starts with a
        /// letter, so almost every key counts: Key.D5 gives "D5" and Key.Back gives "Back", and
        /// both match.
        /// </summary>
        private bool IsAlphaNumericCharacter(Key keyPressed)
        {
            if (DisallowCtrlKeys(keyPressed))
                return false;
            if (DisallowShiftKeys(keyPressed))
                return false;
            if (DisallowAltKeys(keyPressed))
                return false;
            if (DisallowNavigationKeys(keyPressed))
                return false;
            if (keyPressed == Key.LeftCtrl || keyPressed == Key.RightCtrl || keyPressed == Key.Tab)
                return false;

            var s = new System.Text.RegularExpressions.Regex(@"(?i)^[a-zA-Z0-9+\-*,]+");
            return s.IsMatch(keyPressed.ToString());
        }

        private bool DisallowCtrlKeys(Key keyPressed)
        {
            if (keyPressed == Key.LeftCtrl || keyPressed == Key.RightCtrl)
                return true;

            return false;
        }

        private bool DisallowShiftKeys(Key keyPressed)
        {
            if (keyPressed == Key.LeftShift || keyPressed == Key.RightShift)
                return true;

            return false;
        }

        private bool DisallowAltKeys(Key keyPressed)
        {
            if (keyPressed == Key.LeftAlt || keyPressed == Key.RightAlt)
                return true;

            return false;
        }

        /// <summary>
        /// Only these six keys count as navigation. Others, such as PageUp, fall through to the
        /// name test and start an edit.
        /// </summary>
        private bool DisallowNavigationKeys(Key keyPressed)
        {
            if (keyPressed == Key.Home || keyPressed == Key.End || keyPressed == Key.Left ||
                keyPressed == Key.Right || keyPressed == Key.Up || keyPressed == Key.Down)
                return true;

            return false;
        }

        /// <summary>
        /// Mirrors focus: FocusChanged sets it true on GotFocus and false on LostFocus.
        /// </summary>
        public bool ToleranceHasFocus
        {
            get => (bool)GetValue(ToleranceHasFocusProperty);
            set => SetValue(ToleranceHasFocusProperty, value);
        }

        public static readonly DependencyProperty ToleranceHasFocusProperty =
            DependencyProperty.Register(
                "ToleranceHasFocus",
                typeof(bool),
                typeof(ToleranceTextInput));

        /// <summary>
        /// Read after UpdateSource to decide whether Tab is blocked and whether Enter moves focus.
        /// This class never sets it.
        /// </summary>
        public bool ControlValueIsInvalid
        {
            get => (bool)GetValue(ControlValueIsInvalidProperty);
            set => SetValue(ControlValueIsInvalidProperty, value);
        }

        public static readonly DependencyProperty ControlValueIsInvalidProperty =
            DependencyProperty.Register(
                "ControlValueIsInvalid",
                typeof(bool),
                typeof(ToleranceTextInput));

        /// <summary>
        /// Treated as a resource key naming a ControlTemplate. Each change rebuilds the clear
        /// button style.
        /// </summary>
        public object ClearButtonContent
        {
            get => GetValue(ClearButtonContentProperty);
            set => SetValue(ClearButtonContentProperty, value);
        }

        public static readonly DependencyProperty ClearButtonContentProperty =
            DependencyProperty.Register(
                "ClearButtonContent",
                typeof(object),
                typeof(ToleranceTextInput),
                    new UIPropertyMetadata(SetClearButtonContent));

        /// <summary>
        /// Any ICommand value; the change callback wraps it into the control's ClearCommand.
        /// </summary>
        public object ClearButtonCommand
        {
            get => GetValue(ClearButtonCommandProperty);
            set => SetValue(ClearButtonCommandProperty, value);
        }

        public static readonly DependencyProperty ClearButtonCommandProperty =
            DependencyProperty.Register(
                "ClearButtonCommand",
                typeof(object),
                typeof(ToleranceTextInput),
                    new UIPropertyMetadata(ConnectClearCommand));

        /// <summary>
        /// The handler tells gaining focus from losing it by the routed event's name. Gaining focus
        /// drops _inEdit but keeps any _oldValue. Losing focus on an editable control commits a
        /// pending edit the same way Tab or Enter does, when the binding is TwoWay or Default.
        /// </summary>
        private void FocusChanged(object sender, RoutedEventArgs e)
        {
            var control = sender as ToleranceTextInput;

            var bindingExpression = control.GetBindingExpression(ValueProperty);

            if (e.RoutedEvent.Name.Equals("GotFocus"))
            {
                if (_inEdit)
                {
                    _inEdit = false;
                }
                ToleranceHasFocus = true;
            }
            else
            {
                ToleranceHasFocus = false;
                if (control.IsReadOnly)
                    return;

                if (_inEdit && bindingExpression != null)
                {
                    if (bindingExpression.ParentBinding.Mode == BindingMode.TwoWay || bindingExpression.ParentBinding.Mode == BindingMode.Default)
                    {
                        bindingExpression.UpdateSource();
                        _inEdit = false;
                        _oldValue = null;
                    }
                }
            }
        }


        /// <summary>
        /// Each change creates a new 16x16 RadButton style. Blank content leaves the button without
        /// a content setter. Otherwise the resource is looked up application-wide and wrapped in a
        /// ContentControl used as the button content.
        /// </summary>
        private static void SetClearButtonContent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as ToleranceTextInput;

            if (control == null)
                return;
            var style = new Style();
            style.TargetType = typeof(RadButton);
            style.Setters.Add(new Setter(HeightProperty, 16.0));
            style.Setters.Add(new Setter(WidthProperty, 16.0));

            string templatePath = control.ClearButtonContent?.ToString();
            if (!string.IsNullOrWhiteSpace(templatePath))
            {
                var temp = Application.Current.FindResource(templatePath) as ControlTemplate;
                var content = new ContentControl { Template = temp };
                style.Setters.Add(new Setter(ContentControl.ContentProperty, content));
            }

            control.ClearButtonStyle = style;
        }
        /// <summary>
        /// Execute is called with a null parameter whatever the clear button passes. A value that
        /// is not an ICommand makes the wrapper do nothing. Setting the property to null leaves the
        /// previous ClearCommand in place.
        /// </summary>
        private static void ConnectClearCommand(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as ToleranceTextInput;
            if (control?.ClearButtonCommand != null)
            {
                control.ClearCommand = new DelegateCommand(arg => (control.ClearButtonCommand as ICommand)?.Execute(null));
            }
            
        }


    }
}
