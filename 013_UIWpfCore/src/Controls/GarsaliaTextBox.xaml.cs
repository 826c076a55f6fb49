/*
 * Shows a watermark text block in place of its content host whenever the box is unfocused and its
 * text is empty, whitespace or DisplayTypeBase.NullText. Both template parts are found on Loaded,
 * and every visibility switch is skipped until both exist. Focus changes keep HasFocus in step,
 * and Tab or Enter commit or reload the binding, then hand focus to a focusable visual ancestor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.WpfCore.Services;

namespace UI.WpfCore.Controls
{
	/// <summary>
	/// Interaction logic for GarsaliaTextBox.
	/// </summary>
	public partial class GarsaliaTextBox : TextBoxWithValidation
	{
        public static readonly DependencyProperty HasFocusProperty =
            DependencyProperty.Register(nameof(HasFocus), typeof(bool), typeof(GarsaliaTextBox), new PropertyMetadata(false));

		public static readonly DependencyProperty WatermarkContentProperty =
			DependencyProperty.Register(nameof(WatermarkContent), typeof(string), typeof(GarsaliaTextBox), new PropertyMetadata(null));

        private ScrollViewer? _content;

        private TextBlock? _watermarkTextBlock;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GarsaliaTextBox.xaml");

		public GarsaliaTextBox()
		{
			InitializeComponent();
			this.Loaded += this.OnLoaded;
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
            _content = Template.FindName("PART_ContentHost", this) as ScrollViewer;
            _watermarkTextBlock = Template.FindName("PART_Watermark", this) as TextBlock;

            if (_content == null || _watermarkTextBlock == null)
			{
				return;
			}

            if (Text == DisplayTypeBase.NullText || string.IsNullOrWhiteSpace(Text))
			{
				_watermarkTextBlock.Visibility = Visibility.Visible;
				_content.Visibility = Visibility.Collapsed;
			}
			else
			{
				_content.Visibility = Visibility.Visible;
				_watermarkTextBlock.Visibility = Visibility.Collapsed;
			}
		}

		public bool HasFocus
		{
			get { return (bool)GetValue(HasFocusProperty); }
			set { SetValue(HasFocusProperty, value); }
		}

		public string WatermarkContent
        {
            get { return (string)GetValue(WatermarkContentProperty); }
			set { SetValue(WatermarkContentProperty, value); }
        }

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// The first click only focuses the box and is marked handled; gaining focus runs
			// OnGotKeyboardFocus, which selects all the text.
			if (IsKeyboardFocusWithin == false)
			{
				Focus();
				e.Handled = true;
			}
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			logger.Debug("GarsaliaTextBox got keyboard focus");
			base.OnGotKeyboardFocus(e);
			SetValue(HasFocusProperty, true);

			// While focused, the content host is always shown, even for empty text, so the user
			// has somewhere to type.
			if (_content != null && _watermarkTextBlock != null)
			{
				_content.Visibility = Visibility.Visible;
				_watermarkTextBlock.Visibility = Visibility.Collapsed;
			}

			SelectAll();
		}

		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnPreviewLostKeyboardFocus(e);
		}

		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			logger.Debug("GarsaliaTextBox lost keyboard focus");
			base.OnLostKeyboardFocus(e);
			SetValue(HasFocusProperty, false);

			SwapVisibility();
		}

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			// While focused the content stays visible, so only text changes made without keyboard
			// focus, such as binding updates, re-evaluate the watermark.
			if (!IsKeyboardFocused)
			{
				SwapVisibility();
			}
		}

		private void SwapVisibility()
		{
			if (_watermarkTextBlock == null || _content == null)
			{
				return;
			}

			if (Text == DisplayTypeBase.NullText || string.IsNullOrWhiteSpace(Text))
			{
				_watermarkTextBlock.Visibility = Visibility.Visible;
				_content.Visibility = Visibility.Collapsed;
			}
			else
			{
				_content.Visibility = Visibility.Visible;
				_watermarkTextBlock.Visibility = Visibility.Collapsed;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// A read-only box swallows every key, Tab and Enter included.
			if (IsReadOnly)
			{
				e.Handled = true;
				return;
			}

			switch (e.Key)
			{
				case Key.Tab:
					// Tab pushes the text to the source first; if the box then reports invalid
					// content, the text is selected and the Tab is swallowed so focus stays put.
					var bindingExpression = GetBindingExpression(TextProperty);
					bindingExpression?.UpdateSource();

					if (IsContentInvalid)
					{
						SelectAll();
						e.Handled = true;
					}
					else
						MoveFocusToNextEligibleAncestor();
					break;
				case Key.Enter:
					// Enter leaves the box even when its content is invalid, since marking the key
					// handled only stops further routing; UpdateTarget replaces the typed text
					// with the bound source value.
					if (IsContentInvalid)
						e.Handled = true;
					var expression = GetBindingExpression(TextProperty);
					expression?.UpdateTarget();
					MoveFocusToNextEligibleAncestor();
					break;
			}
		}

		private void MoveFocusToNextEligibleAncestor()
		{
			// The loop stops at the first ancestor whose Focusable is not false, or at null, and
			// the null case falls back to the main window.
			var elementToFocus = this.FindVisualAncestorOfType<UIElement>();
			while (elementToFocus?.Focusable == false)
				elementToFocus = elementToFocus.FindVisualAncestorOfType<UIElement>();

			var focusScope = FocusManager.GetFocusScope(this);
			// Clearing keyboard focus first makes this box lose focus, which runs
			// OnLostKeyboardFocus and the watermark swap, before logical focus moves within the
			// focus scope.
			Keyboard.ClearFocus();
			FocusManager.SetFocusedElement(focusScope, elementToFocus ?? Application.Current.MainWindow);
		}
	}
}
