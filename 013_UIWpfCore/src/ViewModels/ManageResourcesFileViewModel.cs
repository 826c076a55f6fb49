/*
 * Finds Strings.resx keys that no source file references and removes the ones the user selects.
 * FindFiles runs on a background task: it gathers .cs and .xaml files four directories above the
 * working directory, counts the resx entries and loads instrument names from Instruments.xml. It
 * then searches the files for each key as "Strings.Key" or "lex:Localizer Key" and adds unmatched
 * keys that are not instrument names to UnusedStrings, updating progress as it goes. The select
 * commands rebuild that collection with new flags, and RemoveSelectedResources rewrites
 * Strings.resx without the selected keys. PageViews exposes this view model and a duplicate-values
 * view that reads the same list.
 */
using System.Resources;
using UI.BusinessLogic.ViewModels.Base;
using Telerik.Windows.Documents.Spreadsheet.Model;
using UI.Settings;
using System;
using GARSALIA.CAD;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections;
using System.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using Prism.Commands;
using Directory = System.IO.Directory;

namespace UI.WpfCore.ViewModels;

[Export, Shared]
public class ManageResourcesFileViewModel : ViewBoss
{
    /// <summary>
    /// The select commands replace this instance rather than changing it in place, so other code
    /// must read it through the property each time, as the duplicate view's delegate does.
    /// </summary>
    public SafeObservableCollection<ResXStatus> UnusedStrings { get; set; } = new() { NeverOnUiThread = false };

    /// <summary>
    /// Replaced by the number of entries in Strings.resx once FindFiles has read it.
    /// </summary>
    public double HowManyKeys { get; private set; } = 100;

    /// <summary>
    /// Holds UnusedStrings.Count as text and is refreshed once per key checked.
    /// </summary>
    public string TotalFound { get; private set;} = "0";

    



    private ObservableCollection<object> _pageViews;

    /// <summary>
    /// Caches file contents by path, so each source file is read from disk once; it is never
    /// cleared, so later searches reuse text read earlier.
    /// </summary>
    private Dictionary<string, string> _readFiles = new();

    /// <summary>
    /// Each entry is one instrument's Name split on spaces; entries are appended on every search
    /// and never cleared.
    /// </summary>
    private List<string[]> instrumentnames = [];

    /// <summary>
    /// Fills the tab list with this view first and the duplicate-values view second; the lambda
    /// lets the second tab read UnusedStrings at call time.
    /// </summary>
    public ManageResourcesFileViewModel() : base(new WindowParameters(null, false, null, true, true), null)
    {
       
        PageViews.Add(this);
        PageViews.Add(new DuplicateResourceValuesViewModel(()=>UnusedStrings));
    }

    public ObservableCollection<object> PageViews
    {
        // Created on first access.
        get { return _pageViews ??= []; }
    }

    public override string Title
    {
        get { return "Manage Localized Resources"; }
    }

    public string TabTitle
    {
        get { return "Orphaned Resx Strings"; }
    }




    public bool Searching { get; set; } = false;

    public double CurrentProgress { get; private set; } = 0;

    public void FindFiles()
    {
        // All work runs on the thread pool; because Searching is reset in finally, an exception is
        // only written to the console and the flag still returns to false.
        Task.Run(() =>
        {
            Searching = true;
            RaisePropertyChanged(nameof(Searching));
            try
            {
            UnusedStrings.Clear();
            // Relative paths resolve against the process's current directory.
            var _resourcefilePath = "..\\..\\..\\..\\User Interface\\UI.Localization\\Strings.resx";
            // Keeps .cs and .xaml files, which covers .xaml.cs, and leaves out the generated
            // Strings.Designer.cs.
            var allFiles = Directory
                .EnumerateFiles("..\\..\\..\\..", ".", SearchOption.AllDirectories)
                .Where(f => (f.EndsWith(".cs") || f.EndsWith(".xaml") || f.EndsWith(".xaml.cs")) && !f.Contains("Strings.Designer.cs"))
                .ToList();

            var count = 0.0;
            using var reader = new ResXResourceReader(_resourcefilePath);
            // Enumerating the reader once gives the key count; the same reader is enumerated again
            // below for the search.
            count = reader.Cast<DictionaryEntry>().ToList().Count;
            var progress = 0.0;
            HowManyKeys = count;
            RaisePropertyChanged(nameof(HowManyKeys));

            using (var r = XmlReader.Create("..\\..\\..\\..\\Instruments\\InstrumentModels\\Instruments.xml"))
            {
                r.MoveToContent();
                while (r.Read())
                {
                    if (r.NodeType == XmlNodeType.Element && r.Name == "Instrument")
                    {
                        var el = XNode.ReadFrom(r) as XElement;
                        if (el.HasElements)
                        {
                            var nameElement = el.Elements().FirstOrDefault(e => e.Name == "Name");
                            if (nameElement != null)
                            {
                                // For example, a Name of "Alpha Beta" is stored as ["Alpha",
                                // "Beta"].
                                var names = nameElement.Value.Split(' ');
                                instrumentnames.Add(names);
                            }
                        }
                    }
                }
            }

            using (var outputFile = new StreamWriter("UnusedResxStrings.txt"))
            {
                foreach (DictionaryEntry resource in reader)

                {
                    var resourceString = (string)resource.Key;

                    var found = false;
                    // Stops at the first file that contains either reference pattern.
                    foreach (var file in allFiles)
                    {
                        if (ResourceIsInFile(file, resourceString))
                        {
                            found = true;
                            break;
                        }
                    }

                    // Progress is computed before the increment, so with 200 keys the first key
                    // reports 0 and the last 99.5. TotalFound is read before the current key can
                    // be added, so it shows one fewer until the next pass.
                    CurrentProgress = (progress/count)*100;
                    TotalFound = UnusedStrings.Count.ToString();
                    RaisePropertyChanged(nameof(TotalFound));
                    RaisePropertyChanged(nameof(CurrentProgress));
                    ++progress;
                    // Keys that match an instrument name stay off the list even when no file
                    // references them.
                    if (!found && !IsInstrumentName(resourceString))
                    {
                    
                            UnusedStrings.Add(new ResXStatus()
                            {
                                ResourceName = resourceString,
                                IsSelected = false,
                            });

                    }

                }
            }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                Searching = false;
                RaisePropertyChanged(nameof(Searching));
            }
        });
    }

    public ICommand SelectAllResources
    {
        get
        {
            // Each read of the property creates a new command.
            return new DelegateCommand(() =>
            {
               
                // Copies each entry with IsSelected set to true, then swaps in a new collection
                // and raises the change so bindings pick up the new instance.
                var temp = new List<ResXStatus>();
                foreach (var value in UnusedStrings)
                {
                    temp.Add(new ResXStatus()
                    {
                        ResourceName = value.ResourceName,
                        IsSelected = true,
                    });
                }
                UnusedStrings = new SafeObservableCollection<ResXStatus>(temp);
                RaisePropertyChanged(nameof(UnusedStrings));
            });
        }
    }

    public ICommand SelectNoResources
    {
        get
        {
            return new DelegateCommand(() =>
            {
                
                var temp = new List<ResXStatus>();
                foreach (var value in UnusedStrings)
                {
                    temp.Add(new ResXStatus()
                    {
                        ResourceName = value.ResourceName,
                        IsSelected = false,
                    });
                }
                UnusedStrings = new SafeObservableCollection<ResXStatus>(temp);
                RaisePropertyChanged(nameof(UnusedStrings));
            });
        }
    }

    public ICommand RemoveSelectedResources
    {
        get
        {
            return new DelegateCommand(() =>
            {
                // With nothing listed, nothing is rewritten; otherwise the resx file is rewritten
                // without the selected keys.
                if (UnusedStrings.Count == 0)
                {
                    return;
                }

                var resourceFilePath = "..\\..\\..\\..\\User Interface\\UI.Localization";
                AddOrUpdateResource(resourceFilePath);
            });
        }
    }

    /// <summary>
    /// A key counts as used when its reference text occurs anywhere in the file, by plain substring
    /// match, first from the cache and otherwise from disk.
    /// </summary>
    bool ResourceIsInFile(string filePath, string resourceString)
    {
        if (_readFiles.TryGetValue(filePath, out var sourceCode))
        {
            if (sourceCode.Contains($"Strings.{resourceString}"))
            {
                return true;
            }
            if (sourceCode.Contains($"lex:Localizer {resourceString}"))
            {
                return true;
            }

            return false;
        }

        using (var f = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None)))
        {
            var sourceCode1 = f.ReadToEnd();
            // Added to the cache only here, on a file's first visit.
            _readFiles.Add(filePath, sourceCode1);

            if (sourceCode1.Contains($"Strings.{resourceString}"))
            {
                return true;
            }

            if (sourceCode1.Contains($"lex:Localizer {resourceString}"))
            {
                return true;
            }

            
        }
        return false;
    }

    /// <summary>
    /// The key is split on underscores and compared element by element with each space-split
    /// instrument name, so Alpha_Beta matches "Alpha Beta" but not "Alpha Beta Gamma".
    /// </summary>
    bool IsInstrumentName(string resourceString)
    {
        var resourceNames = resourceString.Split('_');
        foreach (var instrumentname in instrumentnames)
        {
            if (instrumentname.SequenceEqual(resourceNames))
            {
                return true;
            }
        }
        return false;
    }

    void AddOrUpdateResource(string resourceFilepath)
    {
        var entryToRemove = new List<DictionaryEntry>();
        using (var reader = new ResXResourceReader($"{resourceFilepath}\\Strings.resx"))
        {
            // With ResXDataNodes the values keep their resx node data, so the writer below can
            // write the nodes back as they were.
            reader.UseResXDataNodes = true;
            // The list starts with every entry and selected keys are taken out, so it ends holding
            // the entries to write back.
            entryToRemove = reader
                .Cast<DictionaryEntry>()
                .ToList();

            foreach (var entry in UnusedStrings)
            {
                if (entry.IsSelected)
                {
                    var entryCopy = entryToRemove
                        .FirstOrDefault(r => r.Key.ToString() == entry.ResourceName);
                    // DictionaryEntry is a struct, so FirstOrDefault returns one with a null Key
                    // when no entry matches, and nothing is removed in that case.
                    if (entryCopy.Key != null)
                    {
                        entryToRemove.Remove(entryCopy);
                    }
                }
            }
        }

        // The kept entries go to Strings_dup.resx next to the original, which is then copied over
        // Strings.resx with overwrite; a failed copy is logged and rethrown to the command.
        using (var writer = new ResXResourceWriter($"{resourceFilepath}\\Strings_dup.resx"))

        {
            entryToRemove.ForEach(r =>
            {
                var data = (ResXDataNode)r.Value;
                writer.AddResource(r.Key.ToString(), data);
            });

            writer.Generate();
        }

        try
        {
            System.IO.File.Copy($"{resourceFilepath}\\Strings_dup.resx", $"{resourceFilepath}\\Strings.resx", true);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            throw;
        }
    }


}
/// <summary>
/// One row of the orphaned-key list: the key name and whether its checkbox is ticked.
/// </summary>
public class ResXStatus
{
    public string ResourceName { get; set; }
    public bool IsSelected { get; set; }
}
