/*
 * Combo box that applies the SetWidthFromItems extension to itself when constructed.
 */
using System.Windows.Controls;
using UI.WpfCore.Behaviors;

namespace UI.WpfCore.Controls
{
    public class GarsaliaComboBox : ComboBox
    {
        public GarsaliaComboBox()
        {
            this.SetWidthFromItems();
        }


    }
}
