/*
 * Code-behind for the RadTreeStyles resource dictionary, holding event handlers wired from its
 * XAML.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Forms;
using UI.Interfaces.Data;
using System.Dynamic;
using Telerik.Windows.Controls;
using UI.BusinessLogic;
using UI.WpfCore.Controls;
using Application = System.Windows.Forms.Application;
using UI.BusinessLogic.Bindables;
using UI.WpfCore.Converters;

namespace UI.WpfCore.UIElements.Styles
{
    public partial class RadTreeStyles : ResourceDictionary
    {
        public RadTreeStyles()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Re-reads the bound tooltip just before it shows, so it reflects the source's current
        /// value; elements without a tooltip binding are skipped.
        /// </summary>
        void OnToolTipOpening(System.Object sender, ToolTipEventArgs e)
        {
            (sender as FrameworkElement).GetBindingExpression(FrameworkElement.ToolTipProperty)?.UpdateTarget();
        }

        /// <summary>
        /// Focus plus select-all means the first keystroke replaces the existing text.
        /// </summary>
        private void EditTextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is NTextBox tb)
            {
                tb.Focus();
                tb.SelectAll();
            }
        }
    }
}
