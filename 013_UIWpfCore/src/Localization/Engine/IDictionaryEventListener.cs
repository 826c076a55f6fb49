/*
 * Declares a callback for dictionary resource changes and the single event kind, CultureChanged.
 */
using System.Windows;

namespace UI.WpfCore.Localization.Engine;

public interface IDictionaryEventListener
{
    void ResourceChanged(DependencyObject sender, DictionaryEventArgs e);
}
public enum DictionaryEventType
{
    CultureChanged
}
