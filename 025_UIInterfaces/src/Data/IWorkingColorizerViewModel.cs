/*
 * A colorizer view model with a color-bar instruction set, a command to edit custom styles, and a
 * boolean query that returns a WorkingColorizer through an out parameter.
 */
using System.ComponentModel;
using System.Windows.Input;
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Data
{
    public interface IWorkingColorizerViewModel : INotifyPropertyChanged, IRefreshable
    {
        bool NotRepresentingMultipleColorizers(out WorkingColorizer wc);
        IColorBarInstructionSet ColorBarInstructionSet { get; }
        ICommand EditCustomStyles { get; }
    }
}
