/*
 * TextBox subclass with two bindable dependency properties, a validation message (default null)
 * and an invalid-content flag (default false), for styles and bindings to display. The class never
 * sets either property itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WpfCore.Controls
{
    public class TextBoxWithValidation: TextBox
    {
        public string ValidationMessage
        {
            get => (string)GetValue(ValidationMessageProperty);
            set => SetValue(ValidationMessageProperty, value);
        }

        /// <summary>
        /// The registered name matches the CLR wrapper, which XAML bindings rely on to resolve the
        /// property.
        /// </summary>
        public static readonly DependencyProperty ValidationMessageProperty =  DependencyProperty.Register(
            "ValidationMessage",
            typeof(string),
            typeof(TextBoxWithValidation), new PropertyMetadata(default(string)));

        public bool IsContentInvalid
        {
            get => (bool)GetValue(IsContentInvalidProperty);
            set => SetValue(IsContentInvalidProperty, value);
        }

        public static readonly DependencyProperty IsContentInvalidProperty = DependencyProperty.Register(
            "IsContentInvalid",
            typeof(bool),
            typeof(TextBoxWithValidation), new PropertyMetadata(false));
    }
}
