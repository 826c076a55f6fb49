/*
 * Rotates points with a WPF RotateTransform. It also provides extension methods that search a
 * dependency object's visual tree for the nearest ancestor of a type or for all descendants of a
 * type.
 */
using System.Composition;
using System.Windows;
using System.Windows.Media;
using GARSALIA.Core;
using UI.Interfaces.UI;

namespace UI.WpfCore.Services
{
    /// <summary>
    /// Performs matrix transformations on geometric primitives (i.e. points, shapes).
    /// </summary>
    /// <seealso cref="UI.Interfaces.UI.ITransformer" />
    [Export(typeof(ITransformer))]
    [Shared]
    public class Transformer : ITransformer
    {
        /// <summary>
        /// The angle is in degrees and turns clockwise on screen, where y grows downward. For
        /// example, (1, 0) rotated by 90 about (0, 0) comes out at about (0, 1).
        /// </summary>
        public NVector2D TransformPoint(NVector2D point, double angle, double centerX, double centerY)
        {
            var transform = new RotateTransform(angle, centerX, centerY);
            Point transformed = transform.Transform(new Point(point.x, point.y));
            return new NVector2D(transformed.X, transformed.Y);
        }
    }

    public static class UiHelper
    {
        /// <summary>
        /// The walk starts at the parent, so Elt itself never matches. At each FrameworkElement it
        /// also tests the logical Parent, which catches ancestors outside the visual chain. Null is
        /// returned once the root is passed without a match.
        /// </summary>
        public static T FindVisualAncestorOfType<T>(this DependencyObject Elt) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(Elt);
            while (parent != null)
            {
                if (parent is T tp)
                    return tp;
                FrameworkElement fe = parent as FrameworkElement;
                if (fe != null && fe.Parent != null && fe.Parent is T) return fe.Parent as T;
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// Yields lazily in depth-first pre-order: a matching child comes before its own
        /// descendants, and the search still goes below children that do not match. A null start
        /// yields nothing.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
