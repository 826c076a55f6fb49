namespace UI.Navigation.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for UnitsProfileOptions.xaml
    /// </summary>
    public partial class UnitsProfileOptions
    {
        /// <summary>
        /// Has no logic beyond loading its markup.
        /// </summary>
        public UnitsProfileOptions()
        {
            InitializeComponent();
        }
    }
}
