using System;
using System.Windows;
using System.Windows.Controls;

namespace UI.WpfCore
{
    /// <summary>
    /// Detaches an element from its parent and puts it back, e.g. to rebuild it without layout passes in between.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Removes the element from its panel, content control or decorator; parent is null when it had none
        /// of those, and index is set only for a panel.
        /// </summary>
        public static void RemoveFromParent(this FrameworkElement element, out DependencyObject parent, out int? index)
        {
            parent = element.Parent;
            index = null;
            switch (parent)
            {
                case Panel panel:
                    index = panel.Children.IndexOf(element);
                    panel.Children.Remove(element);
                    break;
                case ContentControl contentControl when ReferenceEquals(contentControl.Content, element):
                    contentControl.Content = null;
                    break;
                case Decorator decorator when ReferenceEquals(decorator.Child, element):
                    decorator.Child = null;
                    break;
                default:
                    parent = null;
                    break;
            }
        }

        /// <summary>
        /// Puts the element back into a parent returned by <see cref="RemoveFromParent"/> (a panel at the index,
        /// clamped to its children); a null parent does nothing.
        /// </summary>
        public static void AddToParent(this FrameworkElement element, DependencyObject parent, int? index)
        {
            switch (parent)
            {
                case Panel panel:
                    panel.Children.Insert(Math.Min(index ?? panel.Children.Count, panel.Children.Count), element);
                    break;
                case ContentControl contentControl:
                    contentControl.Content = element;
                    break;
                case Decorator decorator:
                    decorator.Child = element;
                    break;
            }
        }
    }
}
