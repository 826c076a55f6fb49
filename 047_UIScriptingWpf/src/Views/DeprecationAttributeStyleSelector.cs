/*
 * Chooses row styles for deprecation entries: items whose IsHeader is true get DeprecatedHeader
 * and all others get DeprecatedItem; an item that is not a DeprecationDetails fails the cast.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Scripting.ViewModels;

namespace UI.Scripting.Wpf.Views
{
    public class DeprecationAttributeStyleSelector: StyleSelector
    {
        public Style DeprecatedItem { get; set; }
        public Style DeprecatedHeader { get; set; }
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (((DeprecationDetails)item).IsHeader== true)
            {
                return DeprecatedHeader;
            }
            else
            {
                return DeprecatedItem;
            }
          
        }
    }
}
