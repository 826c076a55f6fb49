/*
 * Counts binding validation errors that carry an exception anywhere in an element's subtree and
 * reports the running count to a DataContext implementing IValidationExceptionHandler after each
 * change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using UI.Interfaces;

namespace UI.WpfCore.Behaviors
{
    public class ValidationExceptionBehavior : Behavior<FrameworkElement>
    {
        private int validationExceptionCount;

        protected override void OnAttached()
        {
            AssociatedObject.AddHandler(Validation.ErrorEvent, new EventHandler<ValidationErrorEventArgs>(OnValidationError));
        }

        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Errors without an exception are ignored on both add and remove, which keeps
            // increments and decrements paired.
            if (e.Error.Exception == null) return;
            if (e.Action == ValidationErrorEventAction.Added)
                validationExceptionCount++;
            else
                validationExceptionCount--;
            if (AssociatedObject.DataContext is IValidationExceptionHandler handler)
                handler.ValidationExceptionsChanged(validationExceptionCount);
        }
    }
}
