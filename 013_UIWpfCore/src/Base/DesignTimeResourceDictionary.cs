using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Reflection;

namespace UI.WpfCore.Base;

/// <summary>
/// This class forces ResourceDictionary to allow its content to be
/// added at design-time. It uses reflection to set the value of an
/// internal field to an observable collection of dictionaries in the
/// constructor. The values of this collection is then allowed to be
/// modified.
/// </summary>
public class DesignTimeResourceDictionary : ResourceDictionary
{
    private readonly ObservableCollection<ResourceDictionary> _noopMergedDictionaries =
        new NoopObservableCollection<ResourceDictionary>();

    public DesignTimeResourceDictionary()
    {
        FieldInfo? mergedDictionariesField = typeof(ResourceDictionary)
            .GetField("_mergedDictionaries", BindingFlags.Instance | BindingFlags.NonPublic);

        // If the field isn't found, the value is left unset and the normal merged dictionaries
        // stay in place.
        mergedDictionariesField?.SetValue(this, _noopMergedDictionaries);
    }

    /// <summary>
    /// ObservableCollection which doesn't modify itself at design-time.
    /// </summary>
    /// <typeparam name="T">Type of items.</typeparam>
    private class NoopObservableCollection<T> : ObservableCollection<T>
    {
        protected override void InsertItem(int index, T item)
        {
            // Inserts are kept only in design mode, so at run time this dictionary's merged list
            // stays empty. A new DependencyObject gives the design-mode check something to read.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                base.InsertItem(index, item);
            }
        }
    }
}
