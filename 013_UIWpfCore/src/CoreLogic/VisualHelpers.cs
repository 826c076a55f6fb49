/*
 * Static helpers for walking WPF trees and for handling bytes and bits. FindVisualChild searches
 * down the visual tree. FindAncestor and FindInterfacedAncestor climb up it, giving logical and
 * visual parents opposite priority, and GetLogicalChildCollection gathers matches down the logical
 * tree. RemoveChild detaches an element from common container kinds. The byte helpers map each
 * char to one byte and back.
 */
namespace UI.WpfCore.CoreLogic
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;




    public static class VisualHelpers
    {

        /// <summary>
        /// Depth-first pre-order search: each child is tested before its own descendants, so a
        /// match deep under an earlier child wins over a later direct child. Null input or no match
        /// gives null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }

                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }


        /// <summary>
        /// Only Panel, Decorator, ContentPresenter and ContentControl parents are handled. For the
        /// single-child kinds, content is cleared only when it is this exact child, and any other
        /// parent is left untouched.
        /// </summary>
        public static void RemoveChild(DependencyObject parent, UIElement child)
        {
            var panel = parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(child);
                return;
            }

            var decorator = parent as Decorator;
            if (decorator != null)
            {
                if (decorator.Child == child)
                {
                    decorator.Child = null;
                }
                return;
            }

            var contentPresenter = parent as ContentPresenter;
            if (contentPresenter != null)
            {
                if (contentPresenter.Content == child)
                {
                    contentPresenter.Content = null;
                }
                return;
            }

            var contentControl = parent as ContentControl;
            if (contentControl != null)
            {
                if (contentControl.Content == child)
                {
                    contentControl.Content = null;
                }
                return;
            }
        }

        public static T FindAncestor<T>(this FrameworkElement dependencyObject) where T : FrameworkElement
        {

            if (dependencyObject == null)
            {
                return null;
            }
            // The logical Parent is preferred, and the visual parent is used only when there is
            // none. When neither exists, calling the extension on null hits the null check and
            // ends the climb with null.
            var parent = (dependencyObject.Parent as FrameworkElement) ?? (VisualTreeHelper.GetParent(dependencyObject) as FrameworkElement);
            return parent as T ?? parent.FindAncestor<T>();
        }

        /// <summary>
        /// Walks up the visual tree (logical parent where there is no visual one) to the first ancestor that
        /// implements T; null when there is none.
        /// </summary>
        public static T FindInterfacedAncestor<T>(this DependencyObject dependencyObject) where T : class
        {
            if (dependencyObject == null)
            {
                return null;
            }
            var parent = (dependencyObject is Visual visual ? VisualTreeHelper.GetParent(visual) : null) ?? LogicalTreeHelper.GetParent(dependencyObject);
            return parent == null ? null : parent as T ?? parent.FindInterfacedAncestor<T>();
        }

        public static List<T> GetLogicalChildCollection<T>(object parent) where T : DependencyObject
        {
            List<T> logicalCollection = new List<T>();
            GetLogicalChildCollection<T>(parent as DependencyObject, logicalCollection);
            return logicalCollection;
        }

        /// <summary>
        /// Matches are added in pre-order, and the walk continues below a match, so nested matches
        /// are collected too. Logical children that are not DependencyObjects, such as plain
        /// strings, are skipped.
        /// </summary>
        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is DependencyObject)
                {
                    DependencyObject depChild = child as DependencyObject;
                    if (child is T)
                    {
                        logicalCollection.Add(child as T);
                    }
                    GetLogicalChildCollection(depChild, logicalCollection);
                }
            }
        }

        public static byte[] stringToByteArray(String input)
        {
            List<byte> byHead = new List<byte>(0);
            foreach (char c in input.ToCharArray())
            {

                // Convert.ToByte throws OverflowException for any char above 255, so only chars
                // with codes 0 to 255 convert; 'A' becomes 65.
                byHead.Add(Convert.ToByte(c));

            }
            return byHead.ToArray();
        }

        public static string byteArrayToString(byte[] input)
        {
            string p = "";
            foreach (byte c in input)
            {

                // Each byte becomes the char with the same code, reversing stringToByteArray for
                // such text.
                p += Convert.ToChar(c);

            }
            return p;
        }

        public static bool getBit(byte b, int bNum)
        {
            // bNum is 1-based: getBit(0x04, 3) tests mask 1 << 2 and returns true.
            return (b & (1 << (bNum - 1))) != 0;
        }

        /// <summary>
        /// pos is 0-based: setBit(ref b, 2, false) on 0x04 clears mask 1 &lt;&lt; 2 and leaves 0.
        /// </summary>
        public static void setBit(ref byte aByte, int pos, bool value)
        {
            if (value)
            {
                aByte |= (byte)(1 << pos);
            }
            else
            {
                aByte &= (byte)~(1 << pos);
            }
        }
    }
}
