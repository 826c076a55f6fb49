using System.Composition;
using UI.BusinessLogic.ViewModels;
using UI.WpfCore.WindowSupport;

namespace SA.Views
{
    /// <summary>
    /// Interaction logic for GettingStartedView.xaml
    /// </summary>
    [Export]
    [Shared]
    public partial class GettingStartedView : GarsaliaWindow
    {
        /// <summary>
        /// The null argument goes to GarsaliaWindow; its meaning is not defined here.
        /// </summary>
        public GettingStartedView() : base(null)
        {
            InitializeComponent();
        }
    }
}
