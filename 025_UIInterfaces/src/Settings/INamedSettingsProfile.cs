/*
 * Declares a bindable pairing of a settings profile with an editable name, active and
 * managed-object-equality flags, and a command that makes it active.
 */
using GARSALIA.Core.Interfaces;
using System.ComponentModel;
using System.Windows.Input;

namespace UI.Interfaces.Settings;

public interface INamedSettingsProfile : INotifyPropertyChanged
{
    ISettingsProfile Profile { get; }
    ICommand MakeActiveProfile { get; }
    string Name { get; set; }
    bool IsActive { get; set; }
    bool IsEqualToManagedObject { get; set; }
}
