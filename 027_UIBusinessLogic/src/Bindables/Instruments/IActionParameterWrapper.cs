using System;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Instruments;

/// <summary>
/// Wraps one instrument action parameter for editing, tracking pending edits separately from the
/// committed value.
/// </summary>
public interface IActionParameterWrapper : IRefreshable, IHaveUnitsLabel
{
    /// <summary>
    /// Called so the owning view model can react after this wrapper changes.
    /// </summary>
    Action? UpdateParent { get; set; }
    string  Label        { get; }
    bool    PendingChanges { get; }
    bool    OtherThanDefault { get; }

    /// <summary>
    /// Reverting and defaulting both act on the pending value.
    /// </summary>
    void   SetToDefault();
    void   CancelChanges();
    
    bool IsValid { get; }
    bool IsReadOnly { get; }
    bool IsVisible  { get; }

    /// <summary>
    /// the generic type parameter will vary based on the type of actionparameter being wrapped
    /// returns the PendingActionParamValue if PendingChanges is true;
    /// defaults to current value;
    /// </summary>
    object ExposedParameterValue { get;  }

    GARSALIA.Core.IActionParameter InstrumentActionParameter { get; }
    
}
