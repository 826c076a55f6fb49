namespace UI.BusinessLogic.DispProps2.Abstract;

/// <summary>
/// Triggers re-evaluation so bound controls refresh their validation state.
/// </summary>
public interface IValidator
{
    /// <summary>
    /// Calls <see cref="IDisplayProperty.OnValidationMessageChanging"/>, which then calls <see cref="IDisplayProperty.ComponentBinding.RunPatch"/>
    /// </summary>
    void Revalidate();
}
