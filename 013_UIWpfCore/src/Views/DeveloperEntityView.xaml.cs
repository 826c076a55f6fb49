/*
 * Window exported for composition; it passes null to the GarsaliaWindow base and loads its markup.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.WpfCore.Views;

[Export]
public sealed partial class DeveloperEntityView : GarsaliaWindow
{
    public DeveloperEntityView () : base(null)
    {
        InitializeComponent();
    }
}
