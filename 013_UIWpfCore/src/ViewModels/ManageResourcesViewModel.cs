/*
 * Builds a map from each key of the Strings resource to the .cs and .xaml files that reference it,
 * keeps that map as XML files, and moves groups of keys into separate .resx files. LoadData drives
 * the main path: it reads a cached usage map, or scans the source tree with GenerateResXData,
 * serializes the result, sorts keys into categories with SplitKeys, and writes one XML file per
 * non-empty category before reporting entry counts per .resx file. SerializeData and
 * LoadDataInResXList write and read the same XML shape, so any file one produces the other can
 * load. ResolvePropertyStringReferences rewrites source references from Strings to PropertyStrings
 * and then calls LoadResources, which writes the target .resx and rewrites Strings.resx without
 * the moved keys. Most .resx locations are found by going four directories up from the folder of
 * the assembly that holds Strings.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using Attribute = System.Attribute;
using MessageBox = System.Windows.MessageBox;

namespace UI.WpfCore.ViewModels;

/// <summary>
/// View model whose methods read and write files outside the application; it keeps no state in
/// fields, and each call passes its lists as arguments.
/// </summary>
public class ManageResourcesViewModel : RefreshableVmBase
{
    public ManageResourcesViewModel()
    {
    }

    /// <summary>
    /// Fills one list per category, either from a fresh scan or from XML files of an earlier run,
    /// then shows entry counts per .resx file.
    /// </summary>
    public void LoadData()
    {
        List<ResXKeyUsage> usageData = new ();
        List<ResXKeyUsage> unusedData = new ();
        List<ResXKeyUsage> commandData = new ();
        List<ResXKeyUsage> propData = new ();
        List<ResXKeyUsage> tooltipData = new ();
        List<ResXKeyUsage> xamlData = new ();
        List<ResXKeyUsage> sharedData = new ();
        Assembly _ = typeof(BuildingStrings).Assembly;

        // If the usage file exists and has at least one entry, the whole scan is skipped; deleting
        // it forces a new scan of the source tree.
        LoadDataInResXList(@"C:\Docs\GARSALIA\ResXml.xml", usageData);
        if (!usageData.Any())
        {
            // Fills usageData with keys found in source and unusedData with keys found nowhere.
            GenerateResXData(usageData, unusedData);
            if (!usageData.Any())
            {
                // An empty result after the scan means no key matched any file, so nothing is
                // written.
                MessageBox.Show("Data not retrieved!");
            }
            else
            {
                SerializeData(usageData, "C:\\Docs\\GARSALIA\\ResXml.xml");
                if (unusedData.Any())
                {
                    SerializeData(unusedData, "C:\\Docs\\GARSALIA\\UnusedResXml.xml");
                }
                // The out parameters replace the empty lists made above with new ones, and the
                // order of the checks in SplitKeys decides where each key lands.
                SplitKeys(usageData, out commandData, out xamlData, out tooltipData, out sharedData, out propData);
                // Category files are written only when they hold entries, so a file from an
                // earlier run stays on disk when its category is empty now.
                if (commandData.Any())
                {
                    SerializeData(commandData, "C:\\Docs\\GARSALIA\\CommandResXml.xml");
                }
                if (tooltipData.Any())
                {
                    SerializeData(tooltipData, "C:\\Docs\\GARSALIA\\TooltipResXml.xml");
                }
                if (xamlData.Any())
                {
                    SerializeData(xamlData, "C:\\Docs\\GARSALIA\\XamlResXml.xml");
                }
                if (sharedData.Any())
                {
                    SerializeData(sharedData, "C:\\Docs\\GARSALIA\\SharedResXml.xml");
                }
                if (propData.Any())
                {
                    SerializeData(propData, "C:\\Docs\\GARSALIA\\PropsResXml.xml");
                }
            }
        }

        // These loads run on both paths, so category files from an earlier run are read even when
        // the cache file was found; a missing file leaves its list as it is.
        LoadDataInResXList(@"C:\Docs\GARSALIA\UnusedResXml.xml", unusedData);
        LoadDataInResXList(@"C:\Docs\GARSALIA\CommandResXml.xml", commandData);
        LoadDataInResXList(@"C:\Docs\GARSALIA\TooltipResXml.xml", tooltipData);
        LoadDataInResXList(@"C:\Docs\GARSALIA\XamlResXml.xml", xamlData);
        LoadDataInResXList(@"C:\Docs\GARSALIA\PropsResXml.xml", propData);
        LoadDataInResXList(@"C:\Docs\GARSALIA\SharedResXml.xml", sharedData);

        Dictionary<string, int> totals = GetResxTotals();
        string totalsInfo = "Totals: \r\n";
        for (int i = 0; i < totals.Count; i++)
        {
            totalsInfo += $"{totals.ElementAt(i).Key}: {totals.ElementAt(i).Value}\r\n";
        }
        MessageBox.Show(totalsInfo);
        MessageBox.Show("Finished!");
    }

    /// <summary>
    /// Copies only those entries of an earlier translated Strings file for the culture whose key
    /// matches a public static readable string property of resourceType, into {type
    /// name}.{culture}.resx. Example: culture de and a type named CommandStrings write
    /// CommandStrings.de.resx holding the subset of old entries that the type exposes.
    /// </summary>
    public void MakeTranslatedVersionOfResource(string culture, Type resourceType)
    {
        string resourceName = resourceType.Name;
        string curDir = Path.GetDirectoryName(Assembly.GetAssembly(typeof (Strings)).Location);
        // Path.Combine returns its second argument unchanged when that argument is rooted, so
        // curDir plays no part here and the old file is read from the fixed folder.
        string oldResxPath = Path.Combine(curDir, @$"C:\Docs\GARSALIA\Old Translated Files\Strings.{culture}.resx");
        // Four levels up from the assembly folder, then into the localization project; an existing
        // file at this path is replaced.
        string newResxPath = Path.Combine(curDir, @$"..\..\..\..", $@"User Interface\UI.Localization\{resourceName}.{culture}.resx");
        // Deferred query, evaluated again for each entry in the loop below; only string-typed
        // properties count, so keys of other types are dropped.
        IEnumerable<PropertyInfo> props = resourceType.GetProperties(BindingFlags.Static | BindingFlags.Public).Where(p => p.CanRead && p.PropertyType == typeof(string));

        using ResXResourceWriter newResourceWriter = new(newResxPath);
        using ResXResourceReader oldResourceReader = new(oldResxPath);
        // Values arrive as ResXDataNode objects, which keep each entry's comment and type data, so
        // AddResource copies the node unchanged.
        oldResourceReader.UseResXDataNodes = true;
        foreach (DictionaryEntry entry in oldResourceReader)
        {
            // Exact, case-sensitive comparison of the property name with the entry key.
            if (props.FirstOrDefault(k => k.Name.Equals(entry.Key)) != null)
            {
                ResXDataNode dataNode = (ResXDataNode)entry.Value;
                newResourceWriter.AddResource(dataNode);
            }
        }

        // The writer was declared before the reader, so the reader is disposed first when the
        // method ends.
        newResourceWriter.Generate();
        newResourceWriter.Close();
    }

    /// <summary>
    /// Writes a root ResXKeyWithPaths element with one ResXEntry per item, each holding a key
    /// attribute and a FilePaths element with one FilePath child per file. LoadDataInResXList reads
    /// exactly this shape back. ResXValue is not written, and any file already at filePath is
    /// replaced.
    /// </summary>
    private void SerializeData(List<ResXKeyUsage>? data, string filePath)
    {
        XmlDocument nodeDoc = new();
        XmlNode result = nodeDoc.CreateElement("ResXKeyWithPaths");
        nodeDoc.AppendChild(result);
        // make the data into an xml tree

        foreach (ResXKeyUsage key in data)
        {
            XmlNode container = nodeDoc.CreateElement("ResXEntry");
            var keyAttr = nodeDoc.CreateAttribute("key");
            keyAttr.Value = key.ResXKey;
            container.Attributes.Append(keyAttr);

            var filePathsNode = nodeDoc.CreateElement("FilePaths");
            // A key with no usage has an empty FilesList, so its entry gets an empty FilePaths
            // element.
            foreach (string file in key.FilesList)
            {
                XmlNode pathNode = nodeDoc.CreateElement("FilePath");
                pathNode.InnerText = file;
                filePathsNode.AppendChild(pathNode);
            }
            container.AppendChild(filePathsNode);
            result.AppendChild(container);
        }
        nodeDoc.Save(filePath);
    }

    /// <summary>
    /// Scans source files for each key of the Strings resource and records, per key, every file
    /// that references it; keys with no reference go to unused with an empty file list. Both lists
    /// are appended to, not cleared.
    /// </summary>
    private void GenerateResXData(List<ResXKeyUsage>? holder, List<ResXKeyUsage>? unused)
    {
        Dictionary<string, List<string>?> textDict = new();
        // Reads the neutral resource set, creating it if needed and allowing fallback to parents,
        // and turns it into key-to-text pairs; only the keys are used below.
        Dictionary<string, string> resources = Strings.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true).Cast<DictionaryEntry>()
                                                      .ToDictionary(r => r.Key.ToString(), r => r.Value.ToString());
        // GetDirectoryName drops the last segment, so the scan starts at the parent of the named
        // folder and takes in all of its subfolders.
        string sln = Path.GetDirectoryName(@"C:\Users\alex.sample\source\repos\Inspire\User Interface");
        List<string> files = [];
        // Inside the filter the ".Designer", ".resx", obj and UI./GARSALIA. rules bind only to the
        // .xaml branch, so every .cs file passes it. The loop below applies those rules to both
        // kinds of file.
        foreach (string file in Directory.GetFiles(sln, "*.*", SearchOption.AllDirectories)
                     .Where(file => (file.ToLower().EndsWith(".cs") || (file.ToLower().EndsWith(".xaml") && !file.Contains(".Designer") && !file.Contains(".resx") && !file.Contains("\\obj\\Debug") && (file.Contains("UI.") || file.Contains("GARSALIA."))))))
        {
            files.Add(file);
        }
        foreach (string file in files)
        {
            // Second filter: skips designer and .resx files and keeps only paths containing one of
            // the two project prefixes. Each kept file is read whole into memory once, so the key
            // loop does no further disk reads.
            if (!file.Contains(".Designer.") && !file.EndsWith(".resx") && (file.Contains("UI.") || file.Contains("GARSALIA.")))
            {
                using StreamReader reader = new(file);
                textDict[file] = [];
                while (!reader.EndOfStream)
                {
                    textDict[file].Add(reader.ReadLine());
                }
            }
        }

        // The cost is keys times files times lines, since every key is tested against every line
        // it reaches.
        foreach (var key in resources.Keys)
        {
            var resUsed = false;
            foreach (var file in textDict.Keys)
            {
                var lines = textDict[file];
                foreach (var line in lines)
                {
                    // Matches a C# style access. Example: key Save matches Strings.Save( but not
                    // Strings.SaveAs, because of the trailing word boundary, and not
                    // PropertyStrings.Save, because no boundary sits between y and S.
                    if (Regex.IsMatch(line.Trim(), @"\bStrings." + key + @"\b"))
                    {
                        // holder keeps one entry per key; a later file for the same key is added
                        // to that entry's list once.
                        if (holder.Any(k => k.ResXKey.Equals(key)))
                        {
                            var entry = holder.FirstOrDefault(k => k.ResXKey.Equals(key));
                            if (!entry.FilesList.Contains(file))
                            {
                                entry.FilesList.Add(file);
                            }
                        }
                        else
                        {
                            holder.Add(new ResXKeyUsage() { ResXKey = key, FilesList = [file] });
                        }
                        resUsed = true;
                        // Leaves only the line loop, so the search goes on with the next file and
                        // a key collects every file it appears in.
                        break;
                    }
                    else if (file.EndsWith(".xaml"))
                    {
                        // Searches the whole file, not just the current line, for {lex:Localizer
                        // followed by the key; the key is escaped, so characters such as dots in
                        // it are taken literally.
                        if (!string.IsNullOrWhiteSpace(lines.FirstOrDefault(l => Regex.IsMatch(l, @"\{lex:Localizer " + Regex.Escape(key) + @"\b"))))
                        {
                            if (holder.Any(k => k.ResXKey.Equals(key)))
                            {
                                var entry = holder.FirstOrDefault(k => k.ResXKey.Equals(key));
                                if (!entry.FilesList.Contains(file))
                                {
                                    entry.FilesList.Add(file);
                                }
                            }
                            else
                            {
                                holder.Add(new ResXKeyUsage() { ResXKey = key, FilesList = [file] });
                            }
                            resUsed = true;
                            break;
                        }
                    }
                }
            }
            // A key matched by no file in either form counts as unused.
            if (!resUsed)
            {
                unused.Add(new ResXKeyUsage() { ResXKey = key });
            }
        }
    }

    /// <summary>
    /// Puts each key into exactly one of five lists. The first rule that matches wins, in this
    /// order: command file, tooltip in the key name, XAML file, several files, then propStrings for
    /// the rest. The out lists are always new, so no list passed in is changed.
    /// </summary>
    private void SplitKeys(List<ResXKeyUsage>? data, 
        out List<ResXKeyUsage>? commandStrings,
        out List<ResXKeyUsage>? xamlStrings,
        out List<ResXKeyUsage>? tooltipStrings,
        out List<ResXKeyUsage>? sharedStrings,
        out List<ResXKeyUsage>? propStrings)
    {
        commandStrings = new();
        xamlStrings = new();
        tooltipStrings = new();
        sharedStrings = new();
        propStrings = new();
        foreach (ResXKeyUsage key in data)
        {
            if (key.FilesList.Define(fl => fl.ToLower().Contains("command"), false))
            {
                commandStrings.Add(key);
            }
            else if (key.ResXKey.ToLower().IndexOf("tooltip") >= 0)
            {
                tooltipStrings.Add(key);
            }
            else if (key.FilesList.Define(fl => fl.ToLower().EndsWith(".xaml"), false))
            {
                xamlStrings.Add(key);
            }
            else if (key.FilesList.Count > 1)
            {
                List<string> extensions = new();
                bool containsCommandLocation = false;
                foreach (string path in key.FilesList)
                {
                    // The last part of pathFile is the file name; the last part of pathFileExt is
                    // the text after the final dot of the whole path, which is the extension when
                    // the file name has one.
                    string[] pathFile = path.Split('\\');
                    string[] pathFileExt = path.Split('.');
                    if (pathFile[^1].ToLower().Contains("command") && !containsCommandLocation)
                    {
                        containsCommandLocation = true;
                    }
                    extensions.Add(pathFileExt[^1]);
                }
                // Example: two .cs files give extensions cs and cs, so the key goes to propStrings
                // unless a file name contains command; a .cs and a .xaml file differ and send it
                // to sharedStrings. The single | evaluates both sides and gives the same result as
                // ||.
                if (extensions.Any(o => o != extensions[0]) | containsCommandLocation)
                {
                    sharedStrings.Add(key);
                }
                else
                {
                    propStrings.Add(key);
                }
            }
            else
            {
                // A key used in one file, or in none, ends up here.
                propStrings.Add(key);
            }
        }
    }

    /// <summary>
    /// Appends entries read from a file in the shape SerializeData writes; a missing file, an empty
    /// document or no ResXEntry elements leave data unchanged, and existing contents of data are
    /// kept.
    /// </summary>
    private void LoadDataInResXList(string filePath, List<ResXKeyUsage> data)
    {
        if (File.Exists(filePath))
        {
            XmlDocument document = new ();
            document.Load(filePath);
            if (document.DocumentElement == null)
            {
                return;
            }
            XmlNodeList? nodes = document.DocumentElement.SelectNodes("ResXEntry");
            if (nodes == null)
            {
                return;
            }
            foreach (XmlNode node in nodes)
            {
                var filePaths = node.SelectNodes("FilePaths");
                var usage = new ResXKeyUsage();
                usage.ResXKey = node.Attributes["key"]?.InnerText;
                usage.FilesList = new List<string>();
                // Every FilePaths element of the entry is read, and the text of each child becomes
                // one path.
                for (var i = 0; i < filePaths!.Count; i++)
                {
                    if (filePaths.Item(i) != null)
                    {
                        foreach (XmlNode pathNode in filePaths.Item(i)!.ChildNodes)
                        {
                            usage.FilesList.Add(pathNode.InnerText);
                        }
                    }
                }

                data.Add(usage);
            }
        }
    }

    /// <summary>
    /// Writes {resFileName}.resx from the current values of the requested Strings properties,
    /// optionally adding existing key/value pairs, then rewrites Strings.resx with only the
    /// properties that neither list holds, so the keys move from one file to the other. Both files
    /// are replaced whole, and AddResource with a name and value writes no comment.
    /// </summary>
    private void LoadResources(string resFileName, List<ResXKeyUsage>? resourcesToLoad, bool mergeExisting = false, List<ResXKeyUsage>? existingKeys = null)
    {
        var curDir = Path.GetDirectoryName(Assembly.GetAssembly(typeof(Strings)).Location);
        string resPath = Path.Combine(curDir, @"..\..\..\..", @$"User Interface\UI.Localization\{resFileName}.resx");
        var resourceProps = typeof (Strings).GetProperties(BindingFlags.Static | BindingFlags.Public).Where(p => p.CanRead && p.PropertyType == typeof(string)).ToList();
        // Keys with no matching static string property on Strings are skipped without notice.
        IEnumerable<string> needed = resourcesToLoad.Select(r => r.ResXKey);
        using (ResXResourceWriter resourceWriter = new (resPath))
        {
            foreach (var key in needed)
            {
                PropertyInfo? prop = resourceProps.FirstOrDefault(k => k.Name.Equals(key));
                if (prop != null)
                {
                    resourceWriter.AddResource(key, prop.GetValue(null, null));
                }
            }

            if (mergeExisting)
            {
                // existingKeys must not be null when mergeExisting is true; each stored ResXValue
                // is written as it is.
                foreach (var key in existingKeys)
                {
                    {
                        resourceWriter.AddResource(key.ResXKey, key.ResXValue);
                    }
                }
            }

            resourceWriter.Generate();
            resourceWriter.Close();
        }

        string resPath2 = Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\Strings.resx");
        using ResXResourceWriter resourceWriter2 = new (resPath2);
        // Strings.resx is rebuilt from property values, not from the old file. Example: with
        // properties A, B and C, A requested and B in existingKeys under merge, only C is written.
        foreach (var key in resourceProps)
        {
            if (resourcesToLoad.FirstOrDefault(r => r.ResXKey.Equals(key.Name)) == null)
            {
                // Without a merge, existingKeys is not looked at, so it may be null.
                if (!mergeExisting || existingKeys.FirstOrDefault(e => e.ResXKey.Equals(key.Name)) == null)
                {
                    resourceWriter2.AddResource(key.Name, key.GetValue(null, null));
                }
            }
        }

        resourceWriter2.Generate();
        resourceWriter2.Close();
    }

    /// <summary>
    /// Splits the keys, in list order, into chunks of at most resLimit and writes them to
    /// PropsResXml1.xml, PropsResXml2.xml and so on; keyCounter carries over between chunks, so no
    /// key is written twice.
    /// </summary>
    private void DividePropertyResources(int resLimit, List<ResXKeyUsage> propResourcesToLoad)
    {
        // The count is rounded up, so a remainder goes into one last, smaller file. With 250 keys
        // and a limit of 100, files of 100, 100 and 50 are written. A resLimit of 0
        // throws DivideByZeroException.
        var numOfFiles = Convert.ToInt64((propResourcesToLoad.Count + resLimit - 1) / resLimit);
        var keyCounter = 0;
        for (var k = 0; k < numOfFiles; k++)
        {
            var usage = new List<ResXKeyUsage>();
            for (var i = 0; i < resLimit; i++)
            {
                if (keyCounter >= propResourcesToLoad.Count)
                {
                    break;
                }

                usage.Add(propResourcesToLoad[keyCounter]);
                keyCounter++;
            }
            SerializeData(usage, $@"C:\Docs\GARSALIA\PropsResXml{(k + 1)}.xml");
        }
    }

    /// <summary>
    /// Moves keys into PropertyStrings: rewrites every listed source file to refer to
    /// PropertyStrings instead of Strings, then writes the resource files through LoadResources.
    /// </summary>
    private void ResolvePropertyStringReferences(List<ResXKeyUsage>? propResourcesToLoad, bool mergeWithExisting = true)
    {
        var curDir = Path.GetDirectoryName(Assembly.GetAssembly(typeof (Strings)).Location);
        List<ResXKeyUsage> existingResources = new ();
        string propPath = Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\PropertyStrings.resx");
        // Existing PropertyStrings entries are read first and passed on, so LoadResources keeps
        // them when it rewrites the file; the reader is disposed at the end of this block, before
        // the same file is written.
        if (mergeWithExisting)
        {
            using ResXResourceReader resourceReader = new (propPath);
            foreach (DictionaryEntry entry in resourceReader)
            {
                // Key and value are cast to string, so a non-string entry throws
                // InvalidCastException.
                existingResources.Add(new ResXKeyUsage { ResXKey = (string)entry.Key, FilesList = new List<string>(), ResXValue = (string)entry.Value});
            }
        }
        foreach (ResXKeyUsage keyUsage in propResourcesToLoad)
        {
            string key = keyUsage.ResXKey;
            // A file listed under several keys is read and rewritten once per key, and each pass
            // starts from the output of the previous one.
            foreach (string fileToChange in keyUsage.FilesList)
            {
                List<string> fileContents = File.ReadAllLines(fileToChange).ToList();
                List<string>? tempContents = new();
                foreach (string line in fileContents)
                {
                    if (line.IndexOf("using Strings = UI.Localization.Strings;", StringComparison.InvariantCulture) >= 0)
                    {
                        tempContents.Add(line);
                        // Exact whole-line check, so the alias is added only once even when a file
                        // is rewritten several times; it is inserted only after the Strings alias
                        // line, and a file without that line gets none.
                        if (!fileContents.Contains("using PropertyStrings = UI.Localization.PropertyStrings;"))
                        {
                            tempContents.Add("using PropertyStrings = UI.Localization.PropertyStrings;");
                        }
                    }
                    else if (Regex.IsMatch(line, @"\bStrings\." + Regex.Escape(key) + @"\b"))
                    {
                        var replaced = Regex.Replace(line, @"\bStrings\." + Regex.Escape(key) + @"\b", "PropertyStrings." + key);
                        tempContents.Add(replaced);
                    }
                    else
                    {
                        tempContents.Add(line);
                    }
                }
                File.WriteAllLines(fileToChange, tempContents);
            }
        }

        // Always merges; the merge list is empty when mergeWithExisting was false, so the merge
        // then adds nothing.
        LoadResources("PropertyStrings", propResourcesToLoad, true, existingResources);
    }

    /// <summary>
    /// Copies each key's comment from a saved Strings.resx onto the same key in {resFileName}.resx,
    /// keeping that file's keys and values. The target is read fully before the writer opens it,
    /// because the writer replaces the file.
    /// </summary>
    private void RestoreComments(string resFileName)
    {
        Dictionary<string, string?> actualComments = new();
        Dictionary<string, string?> newTextWithoutComments = new();
        var curDir = Path.GetDirectoryName(Assembly.GetAssembly(typeof(Strings)).Location);
        string resPath = Path.Combine(curDir, @"..\..\..\..", @$"User Interface\UI.Localization\{resFileName}.resx");
        using (ResXResourceReader oldReader = new (@"C:\Docs\GARSALIA\Strings.resx"))
        {
            oldReader.UseResXDataNodes = true;
            var oldKeys = oldReader.Cast<DictionaryEntry>().ToList();
            foreach (DictionaryEntry entry in oldKeys)
            {
                ResXDataNode node = (ResXDataNode)entry.Value;
                // A later node with the same name overwrites the earlier comment.
                actualComments[node.Name] = node.Comment;
            }
        }
        using (ResXResourceReader newReader = new (resPath))
        {
            newReader.UseResXDataNodes = true;
            IDictionaryEnumerator enumerator = newReader.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // GetValue with no type resolver returns the stored object; the cast to string
                // throws for non-string resources.
                newTextWithoutComments[(string)enumerator.Key] = (string)((ResXDataNode)enumerator.Value).GetValue((ITypeResolutionService?)null);
            }
        }
        using ResXResourceWriter resourceWriter = new (resPath);
        foreach (var keyText in newTextWithoutComments)
        {
            ResXDataNode newEntry = new ResXDataNode(keyText.Key, keyText.Value);
            // A key in the new file that is not in the old Strings.resx gets no comment.
            newEntry.Comment = actualComments.GetValueOrDefault(keyText.Key);
            resourceWriter.AddResource(newEntry);
        }
        resourceWriter.Generate();
        resourceWriter.Close();
    }

    /// <summary>
    /// Counts the entries in eight fixed .resx files under the localization folder, keyed by file
    /// name; a missing file throws.
    /// </summary>
    private Dictionary<string, int> GetResxTotals()
    {
        Dictionary<string, int> result = new ();
        var curDir = Path.GetDirectoryName(Assembly.GetAssembly(typeof(Strings)).Location);
        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\BuildingStrings.resx")))
        {
            result["BuildingStrings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\PrizMetrikStrings.resx")))
        {
            result["PrizMetrikStrings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\CommandStrings.resx")))
        {
            result["CommandStrings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\PromptingStrings.resx")))
        {
            result["PromptingStrings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\PropertyStrings.resx")))
        {
            result["PropertyStrings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\Strings.resx")))
        {
            result["Strings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\TooltipStrings.resx")))
        {
            result["TooltipStrings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        using (ResXResourceReader newReader = new (Path.Combine(curDir, @"..\..\..\..", @"User Interface\UI.Localization\XamlStrings.resx")))
        {
            result["XamlStrings"] = newReader.Cast<DictionaryEntry>().ToList().Count;
        }

        return result;
    }
}

/// <summary>
/// Holds one resource key, the files that reference it and, optionally, its text. FilesList starts
/// empty; ResXValue is filled only from an existing .resx and is not part of the XML that
/// SerializeData writes.
/// </summary>
public class ResXKeyUsage
{ 
    public List<string> FilesList { get; set; } = new List<string>();
    public string? ResXKey { get; set; }
    public string? ResXValue { get; set; }
}
