namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Text box used as a grid cell editor whose text the grid validates before committing it.
    /// </summary>
    public class NValidationTextBox : NTextBox
    {
    }
}
