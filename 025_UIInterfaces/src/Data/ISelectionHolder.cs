namespace UI.Interfaces.Data
{
    /// <summary>
    /// A class to hold selected stuff so it can be saved or restored or something.
    /// </summary>
    public interface ISelectionHolder
    {
        /// <summary>
        /// Each list holds one kind of selection, so a snapshot keeps tree nodes and graphical
        /// component selections apart.
        /// </summary>
        List<ICubbyViewModel> SelectedTreeNodes { get; }
        List<IComponentSelection> SelectedComponents { get; }
        List<ICloudSelection> SelectedCloudPoints { get; }
        List<IVectorSelection> SelectedVectors { get; }
        List<ICadComponentSelection> SelectedCadComponents { get; }
    }
}
