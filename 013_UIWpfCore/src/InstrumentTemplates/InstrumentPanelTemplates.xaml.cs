/*
 * Loads the XAML-defined instrument panel templates and holds no logic beyond InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Interfaces.Data;

namespace UI.WpfCore.InstrumentTemplates
{
    public partial class InstrumentPanelTemplates
    {
        public InstrumentPanelTemplates() => InitializeComponent();
    }
}
