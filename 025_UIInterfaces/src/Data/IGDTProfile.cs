/*
 * An observable GD&T profile that holds the chosen evaluation method and can be reset to defaults.
 */
namespace UI.Interfaces.Data;

using GARSALIA.GDT;
using System.ComponentModel;

public interface IGDTProfile : INotifyPropertyChanged
{
    GDTEvaluationMethods GDTEvaluationMethod { get; set; }
    void RestoreDefaults();
}
