/*
 * Two style selectors choose a style for TopicAttributes items. An item whose Description equals
 * its default value gets the header style, and any other item gets the entry or declaration style.
 * Items of any other type throw from the cast.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Scripting.ViewModels;

namespace UI.Scripting.Wpf.Views
{
    public class CellStyleSelector : StyleSelector
    {
        public Style? SubHeaderStyle { get; set; }
        public Style? EntryStyle { get; set; }

        /// <summary>
        /// Returns null when the matching style property was never set.
        /// </summary>
        public override Style? SelectStyle(object item, DependencyObject container)
        {
            if (((TopicAttributes)item).Description == default)
            {
                return SubHeaderStyle;
            }
            return EntryStyle;
        }
    }

    public class TopicAttributeStyleSelector : StyleSelector
    {
        public Style Declaration { get; set; }
        public Style AttributeHeader { get; set; }
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (((TopicAttributes)item).Description == default)
            {
                return AttributeHeader;
            }
            return Declaration;
        }
    }
}
