/*
 * The facade's run-time mode flags; each one can be set and is observable through property change
 * notification.
 */
namespace UI.Interfaces.Data;

using System.ComponentModel;

public interface IFacadeRunTimeState : INotifyPropertyChanged{
    bool RemeasureOutOfToleranceMode { get; set; }
    bool IterativeRpsAlignmentMode { get; set; }
    bool QuickComparisonMode { get; set; }
    bool AllowCreationOfNewPlayToys { get; set; }
}
