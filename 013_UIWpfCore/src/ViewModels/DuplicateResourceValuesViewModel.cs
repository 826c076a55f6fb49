/*
 * Nothing is listed until FindDuplicateValues runs, and each run asks the unused-strings callback
 * again and rebuilds the list.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Resources;
using UI.Settings;
using Prism.Mvvm;

namespace UI.WpfCore.ViewModels;

/// <summary>
/// Second page of the resource manager: lists the resx keys whose text is also held by another key,
/// pre-selecting those that are already known to be unused.
/// </summary>
public class DuplicateResourceValuesViewModel : BindableBase
{
    /// <summary>
    /// The path is relative to the process's working directory, so it resolves only when started
    /// four levels below the folder holding User Interface.
    /// </summary>
    private const string ResourceFilePath = "..\\..\\..\\..\\User Interface\\UI.Localization\\Strings.resx";
    private readonly Func<SafeObservableCollection<ResXStatus>> _unusedStrings;

    public DuplicateResourceValuesViewModel(Func<SafeObservableCollection<ResXStatus>> unusedStrings)
    {
        _unusedStrings = unusedStrings;
    }

    public string TabTitle => "Duplicate Resx Values";

    public ObservableCollection<ResXStatus> DuplicateValues { get; } = [];

    public void FindDuplicateValues()
    {
        // A null result from the callback gives an empty set, so no key is pre-selected.
        var unused = _unusedStrings()?.Select(s => s.ResourceName).ToHashSet() ?? [];
        using var reader = new ResXResourceReader(ResourceFilePath);
        // Non-string entries are skipped and values are grouped by exact text: keys A and B both
        // holding "OK" are both listed, while a key with a text of its own is not.
        var duplicates = reader.Cast<DictionaryEntry>()
                               .Where(e => e.Value is string)
                               .GroupBy(e => (string)e.Value)
                               .Where(g => g.Count() > 1)
                               .SelectMany(g => g.Select(e => (string)e.Key));
        // Clearing first stops a second run from adding the keys again.
        DuplicateValues.Clear();
        foreach (var key in duplicates)
        {
            DuplicateValues.Add(new ResXStatus { ResourceName = key, IsSelected = unused.Contains(key) });
        }
    }
}
